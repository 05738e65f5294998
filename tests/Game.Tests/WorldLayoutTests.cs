using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    // World objects laid out as a scene holds them (the files of src/Data/Scenes), each in its own place
    // with its own collider, reached by the player's ray: the mouse over the object, the primary button pressed.
    public class WorldLayoutTests
    {
        /// <summary>
        /// The line on screen, read from the text typer's "activeText" member.
        /// </summary>
        internal static string Line(GameRun run) => (string)Game.Member(Game.FindNamed("ScTextTyper[textTyper]", out _), "activeText");

        internal static void ClickAway(GameRun run)
        {
            // Stops once no window is current, and after four clicks even if one stays open, so a
            // stuck window fails the caller's next check instead of looping forever.
            for (int i = 0; i < 4 && ScUIManager.Instance.currentWnd != null; i++)
            {
                run.Call("ScBtnSelectAnywhere.ClickAction");
                run.Wait(0.6f);
            }
        }

        // the buried shellship at base camp; three pieces in already; the fourth and the fifth placed by the player, each relic
        // cinematic's end raising the index
        [Fact]
        public void TheLastTwoPlacedPiecesOpenTheRelicsPortal()
        {
            var run = ExplorationTests.AtBaseCamp();
            WorldJobsTests.Click(run, "Shellship"); // Hermy's quest not taken yet
            Assert.Equal(ScLocalizationManager.Instance.GetText("shellship_buried").TextSet[0].Text, Line(run));
            ClickAway(run);
            // Brings the relic index to 3, the three pieces already in; the two placed below make
            // 3 + 2 = 5.
            for (int i = 0; i < 3; i++) run.Call("ScContentUnlocker.IncreaseRelicIndex");
            // Two of item_520, one for each pass of the loop below.
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(SocialTests.Asset<ScItemData>(run, "item_520"), 2, TrackAction.Found, true));
            run.Call("ScPlayerEquippedManager.EquipSlot", "0");
            foreach (string cine in new[] { "Cine_Relic", "Cine_RelicFinal" })
            {
                WorldJobsTests.Click(run, "Relic");
                Assert.Equal("Place the relic piece?", Line(run));
                run.Call("ScTextTyper.ChooseOption", "2");
                // First the cinematic's own scene loads; only after it ends and the camp reloads,
                // with loading finished, can the next click reach the relic.
                Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == cine, 10f));
                Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "LocationUtopiaCenter"
                    && !ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading), 20f));
            }
            Assert.Equal(5, ScGameManager.Instance.GetLocationManager().GetNavigationSave().GetRelicPiecesIndex());
            WorldJobsTests.Click(run, "Relic");
            // At index 5 the relic no longer asks for a piece.
            Assert.Equal("The relic glows. Step through to the past?", Line(run));
        }

        // the crew quarters at 7:00: Hermy at work, the ship's cat (petted or played with: its action ends and the player has
        // control again), the television, the water cooler, the notice, and Hermy's museum register and Bin Bot answer a click
        [Fact]
        public void TheCrewAndTheCrewRoomsThingsAnswerAClick()
        {
            var run = SocialTests.InCrewQuarters(7f);
            WorldJobsTests.Click(run, "Hermy(Clone)");
            // The day's first talk gives 10 points, so a second click today would not change this
            // value.
            Assert.Equal(10f, SocialTests.Save("npc_0").GetFriendshipPts()); // the day's first talk
            ClickAway(run);
            WorldJobsTests.Click(run, "Kitty(Clone)");
            Assert.Equal(SocialTests.NpcLine("npc_2", "Acquaintance"), Line(run)); // Pet or Play?
            run.Call("ScTextTyper.ChooseOption", "2");
            // Gives the chosen action time to start the mini sequence.
            run.Wait(0.5f);
            Assert.True(ScGameManager.Instance.GetGameControllerStat(GameControllers.MiniSequence));
            Assert.Equal(2, SocialTests.Npc("Kitty").GetComponent<Animator>().GetInteger("npcAction")); // its play action
            run.Wait(1f); // the action clip's end
            Assert.False(ScGameManager.Instance.GetGameControllerStat(GameControllers.MiniSequence));
            foreach (var (thing, line) in new[] { ("Television", "tv_show"), ("WaterCooler", "water_cooler_info"), ("CrewNotice", "crew_notice") })
            {
                WorldJobsTests.Click(run, thing);
                Assert.Equal(ScLocalizationManager.Instance.GetText(line).TextSet[0].Text, Line(run));
                ClickAway(run);
            }
            WorldJobsTests.Click(run, "MuseumRegister");
            Assert.Equal("Welcome to the museum! Do you have something to donate?", Line(run));
            // Two clicks move past the greeting and open the collections window.
            for (int i = 0; i < 2; i++) { run.Call("ScBtnSelectAnywhere.ClickAction"); run.Wait(1f); }
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(Window.collections), ScUIManager.Instance.currentWnd);
            run.Call("ScUIManager.CloseWindow");
            // Closing the window brings back the register's farewell line.
            run.Wait(1f);
            Assert.Equal("Come back soon!", Line(run));
            ClickAway(run);
            SocialTests.Hold(run, "item_004");
            WorldJobsTests.Click(run, "BinBot"); // the stack in hand goes into the sell bin
            // Single also asserts that the bin holds exactly one entry.
            Assert.Equal("item_004", ScGameManager.Instance.GetBuildablesManager().GetSellBinList().Single().ItemID());
            Assert.Null(ScPlayerEquippedManager.Instance.GetEquipItem().item);
        }
    }
}
