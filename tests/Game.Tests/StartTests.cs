/*
 * Drives the game from boot through the main menu: each test builds a fresh GameRun, calls menu
 * and manager methods by name, and waits on scene names and the scene-loading flag. FirstDaySaved
 * starts a new game, ends day one and closes the window that opens, after which one save file must
 * exist; the load test reuses it, returns to the menu and loads that file back.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    // From the host's start: boot to the main menu, a new game, the end-of-day save, loading a save.
    public class StartTests
    {
        /// <summary>
        /// Lists only .json files directly in the run's Saves folder, so the counts and names
        /// checked below see nothing else there.
        /// </summary>
        static string[] SaveFiles(GameRun run) => Directory.GetFiles(Path.Combine(run.dataDir, "Saves"), "*.json");

        // a new game played to the end of its first day, which saves it
        static GameRun FirstDaySaved()
        {
            var run = new GameRun();
            run.Call("ScWndMainMenu.StartNewGame");
            // Both the scene name and a cleared loading flag must hold; after 60 seconds the wait
            // gives up and the assert fails.
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "RoomYourRoom" && !Loading(), 60f));
            run.Call("ScEndOfDayManager.EndCurrentDay", "1");
            // Ending the day opens a window; closing it lets the next day begin back in the
            // player's room.
            Assert.True(run.game.WaitUntil(() => ScUIManager.Instance.currentWnd != null, 30f));
            run.Call("ScUIManager.CloseWindow");
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "RoomYourRoom" && !Loading(), 60f));
            return run;
        }

        static bool Loading() => ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading);

        [Fact]
        public void BootOpensTheMainMenuOverThePersistantScene()
        {
            var run = new GameRun();
            Assert.True(SceneManager.GetSceneByName("PersistantScene").isLoaded);
            Assert.Equal("MenuMain", SceneManager.GetActiveScene().name);
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(Window.mainMenu), ScUIManager.Instance.currentWnd);
            Assert.Empty(ScGameManager.Instance.GetAllSaves());

            run.Call("ScWndMainMenuLegalOverlay.AgreeToLegal");
            // Agreeing to the legal overlay stores 1 under this PlayerPrefs key.
            Assert.Equal(1, PlayerPrefs.GetInt("beta_key"));
            run.Call("ScWndMainMenu.QuitApplication");
            Assert.True(EngineLoop.QuitRequested);
        }

        [Fact]
        public void NewGamePlaysTheFirstCinematic()
        {
            var run = new GameRun();
            run.Call("ScWndMainMenu.StartNewGame");
            // The cinematic flag is checked right after the call, before any wait; the switch to
            // Cine_Intro must follow within 30 seconds, and no save file exists yet.
            Assert.True(ScGameManager.Instance.GetGameControllerStat(GameControllers.CinematicPlaying));
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "Cine_Intro", 30f));
            Assert.Empty(SaveFiles(run));
        }

        [Fact]
        public void NewGameIsRefusedWhenTenSavesExist()
        {
            var run = new GameRun();
            // Ten entries with null values fill the save dictionary directly, with no files on
            // disk; with ten saves StartNewGame must leave the menu in place and start no
            // cinematic.
            for (int i = 0; i < 10; i++) ScGameManager.Instance.GetAllSaves().Add("save" + i, null);
            run.Call("ScWndMainMenu.StartNewGame");
            run.Wait(2f);
            Assert.False(ScGameManager.Instance.GetGameControllerStat(GameControllers.CinematicPlaying));
            Assert.Equal("MenuMain", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void EndOfTheFirstDayWritesTheSaveAndStartsTheNext()
        {
            var run = FirstDaySaved();
            string file = Assert.Single(SaveFiles(run));
            // The file name is Captain_, then twelve digits, then _000.json.
            Assert.Matches(@"^Captain_\d{12}_000\.json$", Path.GetFileName(file));
            Assert.Contains(Path.GetFileName(file), ScGameManager.Instance.GetAllSaves().Keys);
            // After ending the first day the calendar reads 2.
            Assert.Equal(2, ScGameManager.Instance.GetCalendarManager().GetDate());
        }

        // (the first quest is made available and listed once, and loads in the state it was saved in)
        static ScQuestSave FirstQuestListedOnce(GameRun run)
        {
            // Exactly one main quest box and one commentary entry: a quest listed twice after a
            // load fails here.
            Assert.Single((System.Collections.IList)GameHost.Game.Member(run.Get<ScWndQuestTabList>(), "mainQuestBoxes"));
            Assert.Single((System.Collections.IList)GameHost.Game.Member(ScGameManager.Instance.GetQuestManager(), "questsActiveForCommentary"));
            return ScGameManager.Instance.GetQuestManager().GetQuestSaveDict()["quest_001"];
        }

        [Fact]
        public void ASavedGameLoadsFromTheMainMenu()
        {
            var run = FirstDaySaved();
            string saved = Path.GetFileName(SaveFiles(run).Single());
            // This JSON is cut off mid-object; the good save must still load, and the menu later
            // reports this file with a message starting with its name.
            File.WriteAllText(Path.Combine(run.dataDir, "Saves", "Broken_000.json"), "{\"playerStatsSave\": {"); // a save cut off mid-write: the others still load
            Assert.Equal(QuestState.Active, FirstQuestListedOnce(run).GetQuestState());
            run.Call("ScSceneManager.ReturnToMainMenu");
            Assert.True(run.game.WaitUntil(run.game.MainMenuReady, 60f));
            // Back at the menu the calendar reads 1 again, so reading 2 after the load shows the
            // save's date was restored.
            Assert.Equal(1, ScGameManager.Instance.GetCalendarManager().GetDate());
            run.Wait(2f); // the menu's intro plays to its end before the player chooses
            Assert.StartsWith("Could not load Broken_000.json: ", Day.Text());
            Day.Click(run);

            run.Call("ScWndMainMenu.OpenLoadSaveOverlay");
            run.Wait(1f);
            // The assertions after the load require this box to be the first day's save.
            run.Call("ScWndMainMenuSaveBox.LoadSaveFile");
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "RoomYourRoom" && !Loading(), 60f));
            Assert.Equal(2, ScGameManager.Instance.GetCalendarManager().GetDate());
            Assert.Equal(saved, ScGameManager.Instance.GetActiveSaveName());
            Assert.Equal(QuestState.Active, FirstQuestListedOnce(run).GetQuestState());
        }
    }
}
