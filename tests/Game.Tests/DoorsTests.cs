using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    // From src/Data/Scenes/doors.json: doors walked into, the recharge pod's trigger, the timed crew
    // quarters door and the captain's log on the deck; in the crew quarters the store table, the museum's sign and item, Hermy's
    // bunk door (opens as she passes, refuses the player below Friend) and Vera's bunk plate. The player walks and clicks.
    public class DoorsTests
    {
        /// <summary>
        /// The first text of the key's set, which is what a one-line message shows.
        /// </summary>
        static string Text(string key) => ScLocalizationManager.Instance.GetText(key).TextSet[0].Text;

        /// <summary>
        /// The player clicks the thing, the line must match, and the click away leaves nothing open
        /// for the next step.
        /// </summary>
        static void Read(GameRun run, string thing, string text)
        {
            WorldJobsTests.Click(run, thing);
            Assert.Equal(text, WorldLayoutTests.Line(run));
            WorldLayoutTests.ClickAway(run);
        }

        [Fact]
        public void WalkingIntoThePodAndTheDoorwayThenTheDecksLogAndTheCrewQuartersHours()
        {
            var run = new GameRun();
            run.Call("ScWndMainMenu.StartNewGame");
            Assert.True(run.game.WaitUntil(() => Day.In("RoomYourRoom"), 60f));
            run.Wait(1f);
            WorldJobsTests.Walk(run, "0,1", 0.5f); // up into the recharge pod
            run.Wait(1f);
            Assert.Equal(Text("confirm_recharge_enter"), WorldLayoutTests.Line(run));
            run.Call("ScTextTyper.ChooseOption", "1");
            run.Wait(1f);
            // The walk's length is what lines the player up with the doorway, so a change in speed
            // or layout breaks this step.
            WorldJobsTests.Walk(run, "1,0", 0.78f); // over to the doorway, and down into it
            WorldJobsTests.Walk(run, "0,-1", 1f);
            Assert.True(run.game.WaitUntil(() => Day.In("DeckYourDeck"), 30f));
            // The door the player came through becomes the scene's entry door.
            Assert.Equal("DoorYourRoom", ScGameManager.Instance.GetSceneManager().GetDoor());

            Read(run, "CaptainsLog", Text("captain_log_0"));
            // The captain's level decides which log entry is shown.
            ScPlayerStats.Instance.AdjustStat(PlayerStat.CaptainXP, 40); // level 1
            Read(run, "CaptainsLog", Text("captain_log_1"));

            // 30 minutes past midnight.
            run.Call("ScTime.SetClock", "30"); // 0:30, lights out
            WorldJobsTests.Click(run, "DoorCryogen");
            Assert.Equal(Text("crew_quarters_closed"), WorldLayoutTests.Line(run));
            WorldLayoutTests.ClickAway(run);
            // The closed door leaves the player on the deck.
            Assert.Equal("DeckYourDeck", SceneManager.GetActiveScene().name);
            // 420 is 7:00 AM.
            run.Call("ScTime.SetClock", "420");
            WorldJobsTests.Click(run, "DoorCryogen");
            Assert.True(run.game.WaitUntil(() => Day.In("RoomCryogen"), 30f));
        }

        [Fact]
        public void TheCrewQuartersTableMuseumAndBunksAnswerThePlayer()
        {
            var run = SocialTests.InCrewQuarters(6f);
            var bunkDoor = (ScDoorInteriorRoom)Game.FindNamed("ScDoorInteriorRoom[HermyBunkDoor]", out _);
            // A private field, read by reflection.
            bool Open() => (bool)Game.Member(bunkDoor, "doorOpen");
            Read(run, "HermyBunkDoor", Text("hermy_bunk_private")); // an acquaintance
            Assert.False(Open());
            Read(run, "VeraBunkPlate", Text("vera_bunk"));
            Read(run, "MuseumSign", "Shiny Rocks: 0/1 donated.");

            run.Call("ScTime.SetClock", "420"); // Hermy goes to work through her door, which closes behind her
            Assert.True(run.game.WaitUntil(Open, 5f));
            // It must close again within 5 s of her passing through.
            Assert.True(run.game.WaitUntil(() => !Open(), 5f));
            run.Wait(1f);

            // the register is open: the table's flowers are bought on their own, and are then sold out
            float credits = ScPlayerStats.Instance.GetStatValue(PlayerStat.Credits);
            WorldJobsTests.Click(run, "StoreTableItem");
            // Clicking the table opens the store-buy window by itself.
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(Window.storeBuy), ScUIManager.Instance.currentWnd);
            run.Call("ScWndStoreBuyTabItem.ConfirmPurchase");
            run.Wait(1f);
            run.Call("ScTextTyper.ChooseOption", "2");
            run.Wait(1f);
            WorldLayoutTests.ClickAway(run);
            // The flowers cost 40 credits.
            Assert.Equal(credits - 40, ScPlayerStats.Instance.GetStatValue(PlayerStat.Credits));
            // The flowers sit in slot 0, which only holds if the inventory was empty.
            Assert.Equal("item_007", ScInventoryManager.Instance.GetInventorySave()[0].ItemID());
            Read(run, "StoreTableItem", Text("store_sold_out"));

            SocialTests.Npcs.GiveFriendPtsBonusInEvent(SocialTests.Asset<ScNPCData>(run, "npc_0"), SocialTests.Asset<ScItemData>(run, "item_friendcard"));
            WorldJobsTests.Click(run, "HermyBunkDoor"); // a friend now
            // The same door that refused an acquaintance opens for a friend.
            Assert.True(Open());

            // a donated piece shows in its place, with its text, and the sign counts it
            ScCollectionMiniSave mini = ScGameManager.Instance.GetCollectionManager().GetMiniCollectionSave("miniCollection_001");
            mini.ItemDonated(SocialTests.Asset<ScItemData>(run, "item_004"));
            // The room is entered again, so its museum is laid out with the donation.
            run.Call("ScSceneManager.SetNewScene", "RoomCryogen", "DoorCryogen");
            Assert.True(run.game.WaitUntil(() => Day.In("RoomCryogen"), 30f));
            Read(run, "MuseumItem", "Scrap metal from an old hull. It still shines.");
            Read(run, "MuseumSign", "Shiny Rocks: 1/1 donated.");
        }
    }
}
