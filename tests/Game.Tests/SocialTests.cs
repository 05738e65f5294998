using System.Collections;
using System.Linq;
using GameHost;
using UnityEngine;
using Xunit;

namespace GameTests
{
    // The crew (npc_0 Hermy, npc_1 Vera) in the crew quarters (RoomCryogen), their day schedules, gifts, dates,
    // the proposal and the wedding, quests and the bulletin board, emails, Friendship Day and the cinematics.
    // Hermy sleeps in the crew quarters until 6:30, works there until noon and is on the deck in the afternoon; Vera comes
    // at 7:00. Friendship: Acquaintance -> Friend at 100 points, Good Friend at 300, Best Friend at 600 (of 1000).
    public class SocialTests
    {
        // ---------- helpers ----------

        // a new game, the player in the crew quarters at the given hour (the day starts at 6:00)
        internal static GameRun InCrewQuarters(float hour)
        {
            var run = new GameRun();
            run.Call("ScWndMainMenu.StartNewGame");
            run.Wait(20);
            run.Call("ScSceneManager.SetNewScene", "RoomCryogen", "DoorCryogen");
            run.Wait(8);
            Assert.Equal("RoomCryogen", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            // Before 6:30 the clock keeps the new game's 6:00 start, so any hour up to 6.5 gives
            // the same early morning.
            if (hour > 6.5f)
            {
                // SetClock takes minutes since midnight as text: 7f gives "420" and 12f gives
                // "720". The cast drops part minutes, so 7.51f gives "450".
                run.Call("ScTime.SetClock", ((int)(hour * 60)).ToString());
                run.Wait(3);
            }
            return run;
        }

        /// <summary>
        /// Single fails the test when no asset, or more than one, has this name, rather than
        /// picking one.
        /// </summary>
        internal static T Asset<T>(GameRun run, string name) where T : ScriptableObject => run.game.data.All<T>().Single(a => a.name == name);
        /// <summary>
        /// Runs a coroutine to its end in one call and steps into each nested IEnumerator it
        /// yields. Any other yielded value, such as a wait, is passed over, so no frames or game
        /// time go by.
        /// </summary>
        internal static void Run(IEnumerator routine) { while (routine.MoveNext()) { if (routine.Current is IEnumerator inner) Run(inner); } }
        internal static ScNPCManager Npcs => ScGameManager.Instance.GetNPCManager();
        internal static ScNPCSave Save(string id) => Npcs.GetNPCSaveDict()[id];
        /// <summary>
        /// Spawned crew carry the "(Clone)" suffix Unity adds on Instantiate, so the lookup name
        /// includes it.
        /// </summary>
        internal static ScNPCController Npc(string name) => (ScNPCController)Game.FindNamed("ScNPCController[" + name + "(Clone)]", out _);
        internal static string Text(GameRun run) => (string)Game.Member(run.Get<ScWndText>(), "textTyper.textUI.text");
        internal static string Window() => ScUIManager.Instance.currentWnd == null ? null : ScUIManager.Instance.currentWnd.name;
        /// <summary>
        /// Only the first text of the dialogue's set is compared with what the box shows.
        /// </summary>
        internal static string NpcLine(string npc, string key) => Npcs.GetNPCDataRef(npc).GetDialogue(key).TextSet[0].Text;

        // the text box has typed its line; the player clicks it away
        internal static void Click(GameRun run)
        {
            run.Wait(2);
            run.Call("ScBtnSelectAnywhere.ClickAction");
            run.Wait(1);
        }

        // puts the item in the backpack and in the player's hands
        internal static void Hold(GameRun run, string item)
        {
            ScItemData data = Asset<ScItemData>(run, item);
            // The test stops here if the backpack refuses the item.
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(data, 1, TrackAction.Found));
            // The first slot holding this item is the one equipped. The Same check below shows it
            // reached the player's hands.
            int slot = ScInventoryManager.Instance.GetInventorySave().FindIndex(s => s.item == data);
            ScPlayerEquippedManager.Instance.EquipSlot(slot);
            Assert.Same(data, ScPlayerEquippedManager.Instance.GetEquipItem().item);
        }

        internal static int Amount(GameRun run, string item) => ScInventoryManager.Instance.AmountOfAnItemInInv(Asset<ScItemData>(run, item), false, null);

        // ---------- talk, gifts, friendship window ----------

        [Fact]
        public void TalkingToAnAwakeCrewMemberGivesTheCasualPointsOncePerDay()
        {
            var run = InCrewQuarters(6f);
            Npc("Hermy").InteractPrimary(); // asleep until 6:30: she only snores
            Assert.Equal(NpcLine("npc_0", "Resting"), Text(run));
            Click(run);
            // Talking to a sleeping crew member gives no points.
            Assert.Equal(0f, Save("npc_0").GetFriendshipPts());

            // 420 minutes is 7:00, past her 6:30 wake-up.
            run.Call("ScTime.SetClock", "420");
            run.Wait(3);
            Npc("Hermy").InteractPrimary();
            Assert.NotEqual(NpcLine("npc_0", "Resting"), Text(run));
            Click(run);
            Assert.Equal(10f, Save("npc_0").GetFriendshipPts()); // first casual talk of the day
            Npc("Hermy").InteractPrimary();
            Click(run);
            Assert.Equal(10f, Save("npc_0").GetFriendshipPts()); // not twice the same day
        }

        [Fact]
        public void AFavouriteGiftIsTakenAndScoredAndASecondGiftThatDayIsRefused()
        {
            var run = InCrewQuarters(7f);
            Hold(run, "item_003"); // Vera loves crops
            Npc("Vera").InteractSecondary();
            run.Wait(4); // put-into animation, the gift icon, then her answer
            Assert.Equal(NpcLine("npc_1", "GiftLove"), Text(run));
            Click(run);
            ScNPCSave vera = Save("npc_1");
            Assert.Equal(50f, vera.GetFriendshipPts()); // 20 for its value + 30 for a loved gift
            Assert.Contains("item_group_003", vera.GetUnlockedFavorites());
            Assert.Equal(1, vera.GetGiftWkCount());
            // The accepted gift leaves the backpack.
            Assert.Equal(0, Amount(run, "item_003"));

            Hold(run, "item_003");
            Npc("Vera").InteractSecondary(); // one gift a day: refused with a notification
            run.Wait(2);
            Assert.Equal(50f, vera.GetFriendshipPts());
            Assert.Equal(1, vera.GetGiftWkCount());
            // The refused gift stays in the backpack, and neither the points nor the weekly gift
            // count move.
            Assert.Equal(1, Amount(run, "item_003"));
        }

        [Fact]
        public void TheFriendshipWindowShowsACrewMemberAndLocatesThem()
        {
            var run = InCrewQuarters(7f);
            // Press and release are separate inputs with a wait between them, as a key pressed and
            // let go.
            run.game.Execute("press HotKeys/BtnFriendships");
            run.Wait(1);
            run.game.Execute("release HotKeys/BtnFriendships");
            Assert.Equal("friendshipWindow", Window());
            run.Call("ScWndFriendshipBox[0].ClickAction");
            run.Wait(1);
            var detail = run.Get<ScWndFriendshipTabDetail>();
            var shown = (ScNPCSave)Game.Member(detail, "npcSave");
            Assert.Equal(shown.npcData.GetName(), (string)Game.Member(detail, "npcName.text"));

            run.Call("ScWndFriendshipTabDetail.OpenCrewLocator");
            run.Wait(1);
            var locator = run.Get<ScWndFriendshipLocOverlay>();
            // The text names whoever the detail tab shows, so box 0 may hold either crew member.
            Assert.Equal(shown.npcData.GetName() + " is on deck.", (string)Game.Member(locator, "locatorDescription.text"));
            var decks = (GameObject[])Game.Member(locator, "deckLocatorObjs");
            Assert.True(decks[2].activeSelf); // both are in the crew quarters, deck 2 of the locator
        }

        // ---------- courtship, proposal, wedding ----------

        [Fact]
        public void ADateInvitationIsRefusedBelowFriendThenLeadsToTheDateCinematic()
        {
            var run = InCrewQuarters(7f);
            Hold(run, "item_911");
            Npc("Vera").InteractSecondary();
            Assert.Equal(NpcLine("npc_1", "CourtRejectFriend"), Text(run)); // still an acquaintance
            Click(run);
            Assert.Null(Window());
            // A refused invitation is kept.
            Assert.Equal(1, Amount(run, "item_911"));

            // One card is 150 points, past the Friend mark at 100.
            Npcs.GiveFriendPtsBonusInEvent(Asset<ScNPCData>(run, "npc_1"), Asset<ScItemData>(run, "item_friendcard")); // 150 points
            Assert.Equal("friendLv_2", Save("npc_1").GetFriendLvID());
            ScPlayerEquippedManager.Instance.EquipSlot(ScInventoryManager.Instance.GetInventorySave().FindIndex(s => s.item != null && s.item.saveID == "item_911"));
            Npc("Vera").InteractSecondary();
            Assert.Equal(NpcLine("npc_1", "CourtAccept"), Text(run));
            Click(run);
            Assert.Equal("courtshipSelectWindow", Window());
            run.Call("ScWndCourtshipBox[0].ClickAction");
            run.Wait(4);
            Assert.Equal("Cine_Courtship", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            Assert.Equal(GameState.Cinematic, ScGameManager.Instance.GetGameState());
            run.Wait(10);

            Assert.Equal("RoomCryogen", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            ScNPCSave vera = Save("npc_1");
            Assert.Equal(1, vera.GetCourtshipCount());
            // 150 from the card plus 20 for the date gives 170.
            Assert.Equal(170f, vera.GetFriendshipPts()); // + the courtship points
            Assert.Equal(0, Amount(run, "item_911")); // the invitation is used up
            Assert.True(Npcs.AlreadyCourtedToday());
        }

        [Fact]
        public void AProposalNeedsABestFriendTwoDatesAndTheMasterBedroom()
        {
            var run = InCrewQuarters(7f);
            ScNPCSave vera = Save("npc_1");
            ScNPCData veraData = vera.npcData;
            // Offers the ring, answers yes and returns her reply.
            string Propose()
            {
                Hold(run, "item_178");
                Npc("Vera").InteractSecondary();
                run.Wait(2);
                run.Call("ScTextTyper.ChooseOption", "2"); // "Propose?" yes: her answer replaces the question
                run.Wait(2);
                // (the answer's box re-opens in the frame the question's closed: the host misses that opening, the engine would end it)
                if (!(bool)Game.Member(run.Get<ScTextTyper>(), "boxOpen")) run.Call("ScTextTyper.BoxNowOpen");
                string answer = Text(run);
                Click(run);
                return answer;
            }

            // The refusals come in a fixed order: friendship, then the number of dates, then the
            // bedroom. Each later step passes only the earlier checks.
            Assert.Equal(NpcLine("npc_1", "ProposeRejectFriend"), Propose());
            // Four cards are 4 × 150 = 600 points, the Best Friend mark.
            for (int i = 0; i < 4; i++) Npcs.GiveFriendPtsBonusInEvent(veraData, Asset<ScItemData>(run, "item_friendcard"));
            Assert.Equal("friendLv_4", vera.GetFriendLvID()); // best friend
            Assert.Equal(NpcLine("npc_1", "ProposeRejectCourtship"), Propose());
            vera.SaveCourtshipRecord(); // two dates, as the date cinematic records them
            vera.SaveCourtshipRecord();
            Assert.Equal(NpcLine("npc_1", "ProposeRejectHouse"), Propose());
            // None of the refusals engages the player.
            Assert.True(ScPlayerStats.Instance.IsPlayerSingle());

            ScUpgradeManager upgrades = ScGameManager.Instance.GetUpgradeManager();
            upgrades.PurchaseUpgrade(Asset<ScUpgradeData>(run, "masterBedroomUpgrade"));
            // Advancing one day builds the bought upgrade, and Run drives this without waiting for
            // frames.
            Run(upgrades.AdvanceDayUpgrades(1));
            Assert.True(upgrades.HasMasterBedroom());
            Hold(run, "item_178");
            Npc("Vera").InteractSecondary();
            run.Wait(2);
            run.Call("ScTextTyper.ChooseOption", "2");
            // Only the state is read here, so her answer is neither typed out nor clicked away.
            run.Wait(1);
            ScPlayerStatsSave stats = ScPlayerStats.Instance.GetPlayerStatsSave();
            Assert.True(stats.IsEngaged());
            Assert.Equal("npc_1", stats.GetSpouseID());
            var cines = ScGameManager.Instance.GetCinematicManager().GetCineSaveList();
            Assert.Equal(0, (int)Game.Member(cines["Cine_Engagement"], "daysLeftToWait")); // at the end of this day
            // The wedding comes two days after the engagement.
            Assert.Equal(2, (int)Game.Member(cines["Cine_Wedding"], "daysLeftToWait"));
        }

        [Fact]
        public void TheEngagementAndWeddingCinematicsMarryTheCouple()
        {
            var run = InCrewQuarters(7f);
            ScNPCSave vera = Save("npc_1");
            for (int i = 0; i < 4; i++) Npcs.GiveFriendPtsBonusInEvent(vera.npcData, Asset<ScItemData>(run, "item_friendcard"));
            // The ring is only put in the backpack, and the engagement cinematic takes it from
            // there.
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(Asset<ScItemData>(run, "item_178"), 1, TrackAction.Found));
            ScPlayerStats.Instance.GetEngaged(vera.npcData); // what an accepted proposal does

            run.Call("ScEndOfDayManager.EndCurrentDay", "1"); // the engagement plays at the end of the day
            run.Wait(2);
            Assert.Equal("Cine_Engagement", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            run.Wait(18);
            Assert.Equal("friendLv_5", vera.GetFriendLvID()); // engaged
            Assert.Equal(0, Amount(run, "item_178")); // the ring is given
            Assert.Equal("SummaryEndOfDay", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name); // then the day ends
            run.Call("ScUIManager.CloseWindow");
            run.Wait(20);
            Assert.Equal("RoomYourRoom", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            var cines = ScGameManager.Instance.GetCinematicManager();
            // The end of the night took the wait from 2 to 1.
            Assert.Equal(1, (int)Game.Member(cines.GetCineSaveList()["Cine_Wedding"], "daysLeftToWait")); // one more day to wait
            // No cinematic waits in the player's room on the day in between.
            Assert.Null(cines.CheckForCinematic("RoomYourRoom"));

            ScGameManager.Instance.GetSceneManager().SetNewScene("Cine_Wedding", "Cine"); // as on its day
            run.Wait(14);
            ScPlayerStatsSave stats = ScPlayerStats.Instance.GetPlayerStatsSave();
            Assert.True(stats.IsMarried());
            Assert.Equal("friendLv_6", vera.GetFriendLvID());
            Assert.Equal("aiPath_npc_1_family", (string)Game.Member(vera, "currentWalkID")); // she moves in with the player
            Assert.True(ScGameManager.Instance.GetCinematicManager().IsCineAlreadyInList("Cine_Credits"));
        }

        // ---------- day schedules and shop hours ----------

        [Fact]
        public void TheCrewComeAndGoByTheirDaySchedules()
        {
            var run = InCrewQuarters(6f);
            Assert.NotNull(Npcs.GetNPCInScene(Save("npc_0").npcData));
            Assert.Null(Npcs.GetNPCInScene(Save("npc_1").npcData));
            Assert.Equal(1, (int)Game.Member(Npc("Hermy").GetComponent<ScNPCMovement>(), "curNPCState")); // resting

            // 420 is 7:00.
            run.Call("ScTime.SetClock", "420");
            run.Wait(3);
            Assert.NotNull(Npcs.GetNPCInScene(Save("npc_1").npcData)); // Vera comes in at 7:00
            Assert.Equal(0, (int)Game.Member(Npc("Hermy").GetComponent<ScNPCMovement>(), "curNPCState")); // Hermy is up

            // at 8:00 the ship's cat goes through its pet door, which opens only for it (src/Data/Scenes/crew.json)
            var petDoor = run.Get<ScDoorInteriorPet>();
            bool PetDoorOpen() => (bool)Game.Member(petDoor, "doorOpen");
            Assert.False(PetDoorOpen());
            // 480 is 8:00. The door is awaited rather than timed, because the cat has to walk to
            // it.
            run.Call("ScTime.SetClock", "480");
            Assert.True(run.game.WaitUntil(PetDoorOpen, 10f));
            // The door must be shut again with the cat standing at x = -2.
            Assert.True(run.game.WaitUntil(() => !PetDoorOpen() && Npc("Kitty").transform.position.x == -2f, 10f)); // closed behind it

            // 720 is noon.
            run.Call("ScTime.SetClock", "720");
            run.Wait(3);
            Assert.Null(Npcs.GetNPCInScene(Save("npc_0").npcData)); // Hermy leaves at noon
            // Once she is out of the scene, her place is still found on the ship.
            Assert.Equal("DeckYourDeck", Npcs.FindNPCOnShip(Save("npc_0").npcData, false));
        }

        // her store's register, the museum's register and the Bin Bot beside it (src/Data/Scenes/crew.json)
        [Fact]
        public void TheRegisterOpensOnlyWhileItsOwnerIsAtIt()
        {
            var run = InCrewQuarters(6f);
            // The store register is picked out by its object name.
            var register = (ScStoreRegister)Game.FindNamed("ScStoreRegister[Register]", out _);
            var museum = run.Get<ScMuseumRegister>();
            var binBot = run.Get<ScBinBotObj>();
            bool MuseumOpen() => (bool)Game.Member(museum, "registerOpen");
            bool BinBotOpen() => (bool)Game.Member(binBot, "npcPresent");

            register.InteractPrimary();
            Assert.Equal("The register is closed.", Text(run));
            Click(run);
            // Before 7:00 the museum register and the Bin Bot are closed along with the store.
            Assert.False(MuseumOpen() || BinBotOpen());
            run.Call("ScTime.SetClock", "420");
            run.Wait(3); // the stand-in's physics: Hermy walks up to her register
            Assert.True(register.IsRegisterOpen());
            Assert.True(MuseumOpen() && BinBotOpen());
            register.InteractPrimary();
            Click(run);
            Assert.Equal("storeBuyWindow", Window());
            run.Call("ScUIManager.CloseWindow");
            run.Wait(1);
            run.Call("ScTime.SetClock", "720");
            run.Wait(3); // she leaves at noon
            Assert.False(register.IsRegisterOpen());
            Assert.False(MuseumOpen() || BinBotOpen());
            // A crew member other than the owner, standing at the register, does not open it.
            Npc("Vera").transform.position = new Vector3(2, 0); // not the owner
            run.Wait(0.1f);
            Assert.False(register.IsRegisterOpen());
        }
    }
}
