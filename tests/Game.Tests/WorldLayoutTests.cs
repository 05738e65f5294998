using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    // Issue 18: world objects laid out as a scene holds them (src/Data/Scenes/jobs9-13.json), each in its own place with its
    // own collider, reached by the player's ray: the mouse over the object, the primary button pressed.
    public class WorldLayoutTests
    {
        static string Line(GameRun run) => (string)Game.Member(Game.FindNamed("ScTextTyper[textTyper]", out _), "activeText");

        static void ClickAway(GameRun run)
        {
            for (int i = 0; i < 4 && ScUIManager.Instance.currentWnd != null; i++)
            {
                run.Call("ScBtnSelectAnywhere.ClickAction");
                run.Wait(0.6f);
            }
        }

        [Fact]
        public void ThePlayersRayMeetsTheRegisterInItsPlaceNotItsDetector()
        {
            var run = new GameRun();
            run.Call("ScWndMainMenu.StartNewGame");
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "RoomYourRoom", 60f));
            run.Wait(3f);
            run.game.Execute("press Player/Movement 1,1"); // up to the counters
            run.Wait(1f);
            run.game.Execute("release Player/Movement");
            WorldJobsTests.Click(run, "StoreRegister");
            Assert.Equal("The register is closed.", Line(run)); // Hermy is not at the counter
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
            for (int i = 0; i < 3; i++) run.Call("ScContentUnlocker.IncreaseRelicIndex");
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(SocialTests.Asset<ScItemData>(run, "item_520"), 2, TrackAction.Found, true));
            run.Call("ScPlayerEquippedManager.EquipSlot", "0");
            foreach (string cine in new[] { "Cine_Relic", "Cine_RelicFinal" })
            {
                WorldJobsTests.Click(run, "Relic");
                Assert.Equal("Place the relic piece?", Line(run));
                run.Call("ScTextTyper.ChooseOption", "2");
                Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == cine, 10f));
                Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "LocationUtopiaCenter"
                    && !ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading), 20f));
            }
            Assert.Equal(5, ScGameManager.Instance.GetLocationManager().GetNavigationSave().GetRelicPiecesIndex());
            WorldJobsTests.Click(run, "Relic");
            Assert.Equal("The relic glows. Step through to the past?", Line(run));
        }

        // the crew quarters at 7:00: Hermy at work, the ship's cat, the television, the water cooler and the notice answer a click
        [Fact]
        public void TheCrewAndTheCrewRoomsThingsAnswerAClick()
        {
            var run = SocialTests.InCrewQuarters(7f);
            WorldJobsTests.Click(run, "Hermy(Clone)");
            Assert.Equal(10f, SocialTests.Save("npc_0").GetFriendshipPts()); // the day's first talk
            ClickAway(run);
            WorldJobsTests.Click(run, "Kitty(Clone)");
            Assert.Equal(SocialTests.NpcLine("npc_2", "Acquaintance"), Line(run));
            ClickAway(run);
            foreach (var (thing, line) in new[] { ("Television", "tv_show"), ("WaterCooler", "water_cooler_info"), ("CrewNotice", "crew_notice") })
            {
                WorldJobsTests.Click(run, thing);
                Assert.Equal(ScLocalizationManager.Instance.GetText(line).TextSet[0].Text, Line(run));
                ClickAway(run);
            }
            run.Call("ScBtnOpenWindow[HoloSimConsole].ClickAction");
            run.Wait(1f);
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(Window.holoSim), ScUIManager.Instance.currentWnd);
        }
    }
}
