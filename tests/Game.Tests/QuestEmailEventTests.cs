/*
 * Drives the booted game through quests, the bulletin board, emails, Friendship Day and
 * cinematics, and asserts each state change as it happens. Most tests start through helpers
 * imported statically from SocialTests. They then mix direct manager calls with host calls by name
 * (run.Call), and use waits that let the game run its frames. The end of a day is stood in for by
 * draining a manager's AdvanceDay coroutine with Run, or by the host's EndCurrentDay when the save
 * or the next morning matters.
 */
using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static GameTests.SocialTests;

namespace GameTests
{
    // Quests and the bulletin board, emails, Friendship Day and cinematics. Data: email_001
    // (from Hermy: adds quest_002, two scrap attached), quest_002 (Vera: collect 3 scrap, turned in to her: a Star Flower,
    // friendship points, email_002 a day later), the bulletin's crop request (quest_tertiary_item, 3 days to expire), the
    // Friendship Day event (day 20, 10:00-22:00, in the crew quarters).
    public class QuestEmailEventTests
    {
        /// <summary>
        /// These properties read ScGameManager.Instance at each access rather than caching it, so
        /// they always follow the game booted by the current test's run.
        /// </summary>
        static ScQuestManager Quests => ScGameManager.Instance.GetQuestManager();
        static ScEmailManager Emails => ScGameManager.Instance.GetEmailManager();
        static string Active => SceneManager.GetActiveScene().name;

        // ---------- quests ----------

        [Fact]
        public void AQuestIsTakenFromItsNpcProgressedAndTurnedIn()
        {
            var run = InCrewQuarters(7f);
            Quests.AddQuest(Asset<ScQuestData>(run, "quest_002")); // as an email or a quest adds it
            ScQuestSave quest = Quests.GetQuestSaveDict()["quest_002"];
            Assert.Equal(QuestState.Available, quest.GetQuestState()); // offered by Vera, not taken yet

            Npc("Vera").InteractPrimary();
            // The first talk with Vera shows the quest's Available dialogue; Click moves past it,
            // and that takes the quest, which becomes Active.
            Assert.Equal(quest.questData.GetQuestDialogue(QuestState.Available).TextSet[0].Text, Text(run));
            Click(run);
            Assert.Equal(QuestState.Active, quest.GetQuestState());
            // item_004 is the scrap the goal counts, as the email test shows: two leave the quest
            // Active and the third makes it Completed.
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(Asset<ScItemData>(run, "item_004"), 2, TrackAction.Found));
            Assert.Equal(QuestState.Active, quest.GetQuestState()); // 2 of 3
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(Asset<ScItemData>(run, "item_004"), 1, TrackAction.Found));
            Assert.Equal(QuestState.Completed, quest.GetQuestState());

            Npc("Vera").InteractPrimary(); // turned in to her
            Click(run);
            // Turning in removes the quest from the save dictionary, gives one item_007 and 50
            // friendship points to npc_1, and queues email_002.
            Assert.False(Quests.GetQuestSaveDict().ContainsKey("quest_002"));
            Assert.Equal(1, Amount(run, "item_007"));
            Assert.Equal(50f, Save("npc_1").GetFriendshipPts()); // the quest's friendship points
            // Single also checks that email_002 is the only saved email at this point; it is saved
            // but not yet active.
            ScEmailSave thanks = Emails.GetEmailsSave().Single();
            Assert.Equal("email_002", thanks.GetEmailID());
            Assert.False(thanks.IsEmailActive()); // comes the next day
        }

        [Fact]
        public void ABulletinQuestIsPostedAcceptedAndExpires()
        {
            var run = InCrewQuarters(7f);
            ScQuestGenerator generator = Quests.GetQuestGenerator();
            var board = run.Get<ScBulletinBoard>();
            // The board's notification icon is read by its field name so that its activeSelf can
            // be checked before and after each roll.
            var icon = (GameObject)Game.Member(board, "bulletinNotifyIcon");
            Assert.False(icon.activeSelf);
            generator.RollNewTertiaryQuest(); // as every day's end does
            ScQuestSaveTertiary posted = generator.GetAvailableTertiaryQuest();
            Assert.NotNull(posted);
            Assert.True(icon.activeSelf);

            board.InteractPrimary();
            // The wait gives the game frames to open the bulletin window before its name and text
            // are read.
            run.Wait(1);
            Assert.Equal("bulletinWindow", Window());
            Assert.Equal("Bring 2 crops", (string)Game.Member(run.Get<ScWndBulletin>(), "goalDescription.text"));
            run.Call("ScWndBulletin.AcceptTertiaryQuest");
            run.Wait(1);
            Assert.Same(posted, Quests.GetActiveTertiaryQuest());
            Assert.Equal(QuestState.Active, posted.GetQuestState());
            Assert.Null(generator.GetAvailableTertiaryQuest());
            Assert.False(icon.activeSelf);

            generator.RollNewTertiaryQuest(); // no second request while one is taken
            Assert.Null(generator.GetAvailableTertiaryQuest());
            // Two days leave one of the three days the request has before it expires (3 - 2 = 1);
            // one more day removes it and empties the active tertiary slot.
            Run(Quests.AdvanceDayQuests(2));
            Assert.Equal(1, posted.GetDaysUntilExpire());
            Run(Quests.AdvanceDayQuests(1));
            Assert.False(Quests.GetQuestSaveDict().ContainsKey("quest_tertiary_item")); // expired
            Assert.Null(Quests.GetActiveTertiaryQuest());
        }

        // ---------- emails ----------

        [Fact]
        public void OpeningAnEmailAddsItsQuestAndClosingItGivesTheAttachments()
        {
            var run = InCrewQuarters(7f);
            var desk = run.Get<ScEmailDesk>();
            // The desk's notification object is read by field name; it stays off until an active
            // email is saved.
            var deskIcon = (GameObject)Game.Member(desk, "emailNotificationObj");
            Assert.False(deskIcon.activeSelf);
            Emails.AddEmail(Asset<ScEmailData>(run, "email_001"));
            Assert.True(deskIcon.activeSelf);

            desk.InteractPrimary();
            run.Wait(1);
            Assert.Equal("emailWindow", Window());
            run.Call("ScWndEmailBox[0].ClickAction");
            run.Wait(1);
            var overlay = run.Get<ScWndEmailOverlay>();
            Assert.Equal("Scrap run", (string)Game.Member(overlay, "subjectText.text"));
            Assert.Equal("Hermy", (string)Game.Member(overlay, "emailerNameText.text"));
            Assert.True(Quests.GetQuestSaveDict().ContainsKey("quest_002")); // opening it adds its quest
            // Opening the email has not yet given the attached scrap; closing it grants both
            // pieces, empties the saved emails and turns the desk icon off.
            Assert.Equal(0, Amount(run, "item_004"));

            run.Call("ScWndEmailOverlay.CloseEmail");
            run.Wait(1);
            Assert.Equal(2, Amount(run, "item_004")); // the attachments
            Assert.Empty(Emails.GetEmailsSave());
            Assert.False(deskIcon.activeSelf);
        }

        [Fact]
        public void ADelayedEmailArrivesAfterItsDays()
        {
            var run = InCrewQuarters(7f);
            var deskIcon = (GameObject)Game.Member(run.Get<ScEmailDesk>(), "emailNotificationObj");
            Emails.AddEmail(Asset<ScEmailData>(run, "email_002")); // one day's delay
            // email_002 is saved but waits out its one-day delay, so there is no active email and
            // the icon stays off until one AdvanceDayEmails(1).
            Assert.Empty(Emails.GetActiveEmails());
            Assert.False(deskIcon.activeSelf);
            Run(Emails.AdvanceDayEmails(1));
            Assert.Equal("email_002", Emails.GetActiveEmails().Single().saveID);
            Assert.True(deskIcon.activeSelf);
        }

        // ---------- Friendship Day ----------

        [Fact]
        public void FriendshipDayOpensAtItsHourAndItsStandsGiveBonusKissAndGift()
        {
            var run = new GameRun();
            run.Call("ScWndMainMenu.StartNewGame");
            // The 20 seconds let the new game's first scene load before any day is ended.
            run.Wait(20);
            ScEventManager events = ScGameManager.Instance.GetEventManager();
            Assert.False(events.IsEventDay());
            // The argument is the number of days to end, given as text: 19 after the first day
            // lands on day 20, the event's day.
            run.Call("ScEndOfDayManager.EndCurrentDay", "19"); // to day 20
            run.Wait(10);
            // Closing the end-of-day window and waiting lets the next morning load before its
            // reminder is clicked away.
            run.Call("ScUIManager.CloseWindow");
            run.Wait(20);
            Click(run); // the morning's reminder
            Assert.Equal(EventState.Pre, events.GetEventState());
            // Before 10:00, IsSceneLocked returns a non-null result for the event's room.
            Assert.NotNull(ScGameManager.Instance.GetSceneManager().IsSceneLocked("RoomCryogen")); // closed until 10:00

            // The clock value counts minutes from midnight: 600 / 60 = 10, so 10:00, the event's
            // opening hour.
            run.Call("ScTime.SetClock", "600"); // 10:00
            run.Wait(2);
            Assert.Equal(EventState.Available, events.GetEventState());
            Assert.Equal(GameState.Event, ScGameManager.Instance.GetGameState());
            run.Call("ScSceneManager.SetNewScene", "RoomCryogen", "DoorCryogen"); // entering gives the event instead
            run.Wait(10);
            Assert.Equal("Event_FriendshipDay", Active);
            Assert.Equal(EventState.Active, events.GetEventState());

            // With the friendship card in hand, clicking the player's own box is refused with the
            // line checked below, and Click closes that line.
            Hold(run, "item_friendcard");
            WorldJobsTests.Click(run, "PlayerFriendBox"); // the player's own box takes no card
            Assert.Equal("You can't leave a card in your own box.", Text(run));
            Click(run);
            // The next friend box does take the card: option 2 accepts, the card leaves the
            // inventory and npc_1 reaches 150 points.
            run.Call("ScEventFriendBox.InteractPrimary");
            run.Wait(2);
            run.Call("ScTextTyper.ChooseOption", "2");
            run.Wait(4);
            Assert.Equal(150f, Save("npc_1").GetFriendshipPts()); // the card's bonus
            Assert.Equal(0, Amount(run, "item_friendcard"));

            // Adding 50 minus the current credits sets them to exactly 50, too few for a
            // 100-credit kiss, so the booth answers with npc_1's KissFail line and takes nothing.
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, 50f - ScPlayerStats.Instance.GetStatValue(PlayerStat.Credits));
            run.Call("ScKissingBooth.InteractPrimary"); // a kiss costs 100 credits
            run.Wait(2);
            run.Call("ScTextTyper.ChooseOption", "2");
            run.Wait(2);
            // (her answer's box re-opens in the frame the question's closed: the host misses that opening, the engine would end it)
            if (!(bool)Game.Member(run.Get<ScTextTyper>(), "boxOpen")) run.Call("ScTextTyper.BoxNowOpen");
            Assert.Equal(NpcLine("npc_1", "KissFail"), Text(run));
            Click(run);
            Assert.Equal(50f, ScPlayerStats.Instance.GetStatValue(PlayerStat.Credits));
            // 50 + 450 = 500 credits; the kiss then takes its 100 and leaves 400.
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, 450f);
            run.Call("ScKissingBooth.InteractPrimary");
            run.Wait(2);
            run.Call("ScTextTyper.ChooseOption", "2");
            run.Wait(2);
            Assert.Equal(400f, ScPlayerStats.Instance.GetStatValue(PlayerStat.Credits));

            // At the gift table, option 2 takes the party favor, which the Click then confirms.
            run.Call("ScGiftTable.InteractPrimary");
            run.Wait(2);
            run.Call("ScTextTyper.ChooseOption", "2");
            Click(run);
            Assert.Equal(1, Amount(run, "item_007")); // a party favor

            run.Call("ScNPCController[Hermy(Clone)].InteractPrimary"); // the host asks to end it
            run.Wait(2);
            run.Call("ScTextTyper.ChooseOption", "2");
            Click(run);
            // then the day's cinematic: each crew member's card by their friendship, shown in the cards window
            Assert.True(run.game.WaitUntil(() => ScUIManager.Instance.currentWnd is ScWndEvFriendshipCards, 20f));
            Assert.Equal("Cine_FriendshipDay", Active);
            var cards = run.Get<ScWndEvFriendshipCards>();
            // The summary and the three card totals are read as text from the cards window's
            // fields.
            Assert.Equal("The crew turned over 2 cards for you.", (string)Game.Member(cards, "summaryText.text"));
            Assert.Equal(new[] { "1", "1", "0" }, new[] { "cardTotal01", "cardTotal02", "cardTotal03" }.Select(f => (string)Game.Member(cards, f + ".text")));
            run.Call("ScUIManager.CloseWindow");
            // WaitUntil polls until the cinematic has handed back to RoomCryogen in the normal
            // state; a false result, as on timeout, fails the test.
            Assert.True(run.game.WaitUntil(() => Active == "RoomCryogen" && ScGameManager.Instance.GetGameState() == GameState.Normal, 20f));
            Assert.Equal("email_friendship_reward", Emails.GetActiveEmails().Single().saveID); // every crew member's card: the top level's reward
            Assert.Equal("RoomCryogen", Active);
            Assert.Equal(EventState.Post, events.GetEventState());
            Assert.Equal(GameState.Normal, ScGameManager.Instance.GetGameState());
        }

        // ---------- cinematics and credits ----------

        [Fact]
        public void ACinematicWaitsItsDaysInTheSavedListBeforeItsSceneTriggersIt()
        {
            var run = new GameRun();
            run.Call("ScWndMainMenu.StartNewGame");
            run.Wait(20);
            ScCinematicManager cines = ScGameManager.Instance.GetCinematicManager();
            ScCinematicData wedding = Asset<ScCinematicData>(run, "Cine_Wedding");
            cines.AddCinematicToSaveList(wedding); // two days to wait
            cines.AddCinematicToSaveList(wedding); // once only
            // Single with a predicate checks that exactly one Cine_Wedding entry exists after the
            // two adds.
            Assert.Single(cines.GetCineSaveList(), c => c.Key == "Cine_Wedding");
            Assert.Null(cines.CheckForCinematic("RoomYourRoom"));
            // After one AdvanceDayCine(1) the wedding is still waiting; only after the second does
            // CheckForCinematic return it, and only for RoomYourRoom.
            Run(cines.AdvanceDayCine(1));
            Assert.Null(cines.CheckForCinematic("RoomYourRoom"));
            Run(cines.AdvanceDayCine(1));
            Assert.Null(cines.CheckForCinematic("RoomCryogen")); // its own scene only
            Assert.Same(wedding, cines.CheckForCinematic("RoomYourRoom"));

            run.Call("ScEndOfDayManager.EndCurrentDay", "1"); // the list is saved with the day
            run.Wait(10);
            run.Call("ScUIManager.CloseWindow");
            run.Wait(20);
            // Single also proves that ending the day wrote exactly one JSON save into this run's
            // own Saves folder.
            string save = System.IO.File.ReadAllText(System.IO.Directory.GetFiles(System.IO.Path.Combine(run.dataDir, "Saves"), "*.json").Single());
            Assert.Contains("Cine_Wedding", save);
        }

        [Fact]
        public void NewYearsEveWithTheSuitorPlaysOnTheYearsLastDayAndTheChosenResolutionRaisesItsStat()
        {
            var run = Day.Start();
            ScCinematicManager cines = ScGameManager.Instance.GetCinematicManager();
            Assert.True(cines.IsCineAlreadyInList("Cine_NewYearsEve02")); // queued by the intro for the year's last day
            Assert.Null(cines.CheckForCinematic("DeckYourDeck")); // not before its day

            // 111 days after day 1 is day 112, the last day of four 28-day quarters.
            run.Call("ScEndOfDayManager.EndCurrentDay", "111"); // to quarter 4, day 28
            Assert.True(run.game.WaitUntil(() => ScUIManager.Instance.currentWnd is ScWndEndOfDaySummary, 30f));
            run.Call("ScUIManager.CloseWindow");
            // Waiting for the room scene and for SceneIsLoading to clear means the deck is
            // requested only once the room has finished loading.
            Assert.True(run.game.WaitUntil(() => Active == "RoomYourRoom" && !ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading), 30f));
            run.Call("ScSceneManager.SetNewScene", "DeckYourDeck", "DoorYourRoom"); // out on the deck
            // Entering the deck on this day starts the cinematic; the wait ends when Vera's
            // question is being typed in the text window.
            Assert.True(run.game.WaitUntil(() => Window() == "textWindow" && Text(run).StartsWith("Vera: What will you"), 20f));
            Assert.Equal("Cine_NewYearsEve02", Active);
            // The crew stat's pending value is read before the choice so that the +5 from option 1
            // can be checked exactly.
            float crew = ScPlayerStats.Instance.GetStatPendingValue(PlayerStat.Crew);
            run.Wait(2); // the line typed, its options shown
            run.Call("ScTextTyper.ChooseOption", "1"); // my crew
            Assert.Equal(crew + 5f, ScPlayerStats.Instance.GetStatPendingValue(PlayerStat.Crew));
            Assert.True(run.game.WaitUntil(() => Active == "DeckYourDeck" && ScGameManager.Instance.GetGameState() == GameState.Normal, 20f));
            // Once the cinematic has played it is no longer in the saved list.
            Assert.False(cines.IsCineAlreadyInList("Cine_NewYearsEve02"));
        }

        [Fact]
        public void TheCreditsPlayInTheirSceneWithTheirLocalizedText()
        {
            var run = new GameRun();
            run.Call("ScWndMainMenu.StartNewGame");
            run.Wait(20);
            ScCinematicManager cines = ScGameManager.Instance.GetCinematicManager();
            cines.AddCinematicToSaveList(Asset<ScCinematicData>(run, "Cine_Credits"));
            run.Call("ScSceneManager.SetNewScene", "RoomYourRoom", "InBed"); // its trigger scene
            run.Wait(4);
            Assert.Equal("Cine_Credits", Active);
            Assert.Equal(GameState.Cinematic, ScGameManager.Instance.GetGameState());
            // The credits' text fields are read by field name and compared, in order, with the two
            // localized strings.
            var fields = (TMPro.TextMeshProUGUI[])Game.Member(run.Get<ScCreditsTextSetter>(), "creditTextFields");
            Assert.Equal(new[] { "Game Design", "The Crew" }, fields.Select(f => f.text));

            // Ten more seconds let the credits end and hand back to the room in the normal state.
            run.Wait(10);
            Assert.Equal("RoomYourRoom", Active);
            Assert.Equal(GameState.Normal, ScGameManager.Instance.GetGameState());
            Assert.False(cines.IsCineAlreadyInList("Cine_Credits"));
            Assert.False(Asset<ScCinematicData>(run, "Cine_Credits").DoesCinePassConditionsToAdd()); // played: not again
        }
    }
}
