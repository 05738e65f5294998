using System.IO;
using System.Linq;
using Xunit;

namespace GameTests
{
    // Captain rank (the quarter's review or evaluation, level-ups, tally, renaming) and achievements.
    // The shipped data: four captain stats (Crew, Ship, Production, Microbes; 100 points each at most), a level every 40
    // points of CaptainXP, evaluations from level 3 (captnEval_001 gives 5 item_004), level 1 unlocks storeItem_captn2;
    // achievement_001 (an upgrade completed), achievement_002 (captain level 1).
    public class CaptainTests
    {
        static ScPlayerStats Stats => ScPlayerStats.Instance;
        static ScAchievementManager Achievements => ScGameManager.Instance.GetAchievementManager();

        // the last day of the quarter ends: the summary closes and the captain's review or evaluation starts with its text
        static void EndQuarter(GameRun run)
        {
            Day.End(run, 28);
            Assert.True(run.game.WaitUntil(() => Day.Window() is ScWndEndOfDaySummary, 30f));
            run.Call("ScUIManager.CloseWindow");
            Assert.True(run.game.WaitUntil(() => Day.Window() is ScWndText, 10f));
            Day.Click(run);
        }

        static void NextDay(GameRun run)
        {
            Assert.True(run.game.WaitUntil(() => Day.In("RoomYourRoom"), 60f));
            run.Wait(1f);
        }

        [Fact]
        public void QuarterReviewAppliesTheQuartersPointsAndLevelsUpWithItsRewards()
        {
            var run = Day.Start();
            Stats.AdjustStatQuarterlyQueue(PlayerStat.Ship, 40); // as ScTrackerManager.UpgradeFinished queues an upgrade's reward
            Assert.Equal(0f, Stats.GetStatValue(PlayerStat.Ship));

            EndQuarter(run);
            Assert.True(run.game.WaitUntil(() => Day.Window() is ScWndCaptainLevelUp, 10f));
            Assert.Equal("Ensign", Day.Field<TMPro.TextMeshProUGUI>(Day.Window(), "captainLvTitle").text);
            Assert.Equal(40f, Stats.GetStatValue(PlayerStat.Ship));
            Assert.Equal(40f, Stats.GetStatValue(PlayerStat.CaptainXP));
            Assert.Equal(1, Stats.GetCaptainLevel());
            // level 1's reward: its store item is bought, which puts the next one in the store
            ScStoreManager store = ScGameManager.Instance.GetStoreManager();
            Assert.True(store.GetStoreItemSave(Day.Asset<ScStoreItemData>(run, "storeItem_captn2")).IsStoreItemAvailable());
            Assert.True(Achievements.IsAchievementComplete("achievement_002"));

            run.Call("ScUIManager.CloseWindow");
            Assert.True(run.game.WaitUntil(() => Day.Window() is ScWndCaptainLevelReview, 10f));
            var review = (ScWndCaptainLevelReview)Day.Window();
            run.Call("ScUIManager.CloseWindow"); // refused while the bars still count
            Assert.Same(review, Day.Window());
            Assert.True(run.game.WaitUntil(() => !Day.Field<ScSelectableUI>(review, "continueBtn").IsDisabled(), 20f));
            Assert.Equal(40f, Day.Field<float>(Day.Field<ScCounterBar[]>(review, "barCounters")[1], "curValue")); // Ship
            run.Call("ScUIManager.CloseWindow");

            NextDay(run);
            Assert.Equal((1, 2), (ScGameManager.Instance.GetCalendarManager().GetDate(), ScGameManager.Instance.GetCalendarManager().GetQuarter()));
            Assert.Equal(0f, Stats.GetStatPendingValue(PlayerStat.Ship));
            Assert.Equal(0, Stats.GetPlayerStatsSave().GetCaptnEvalIndex()); // a review is not an evaluation
        }

        [Fact]
        public void EvaluationFromLevelThreeGivesItsRewardsAndMovesToTheNextOne()
        {
            var run = Day.Start();
            Stats.AdjustStat(PlayerStat.CaptainXP, 120); // level 3
            Stats.AdjustStatQuarterlyQueue(PlayerStat.Crew, 10);
            var supplies = Day.Asset<ScItemData>(run, "item_004");

            EndQuarter(run);
            Assert.True(run.game.WaitUntil(() => Day.Window() is ScWndCaptainEval, 10f));
            var rewards = Day.Field<ScItemBox[]>(Day.Window(), "rewardBoxes");
            Assert.True(Day.Field<UnityEngine.GameObject>(Day.Window(), "rewardPanel").activeSelf);
            Assert.Equal("Collect", Day.Field<TMPro.TextMeshProUGUI>(Day.Window(), "btnText").text);
            Assert.Equal(0, ScInventoryManager.Instance.AmountOfAnItemInInv(supplies, false, null));

            run.Call("ScWndCaptainEval.CloseEvalWindow");
            NextDay(run);
            Assert.Equal(5, ScInventoryManager.Instance.AmountOfAnItemInInv(supplies, false, null));
            Assert.Equal(1, Stats.GetPlayerStatsSave().GetCaptnEvalIndex());
            Assert.Equal(10f, Stats.GetStatValue(PlayerStat.Crew));
            Assert.Equal(130f, Stats.GetStatValue(PlayerStat.CaptainXP));
        }

        [Fact]
        public void QuarterPointsStopAtEachStatsMaximumAndTheLevelAtTen()
        {
            var run = Day.Start();
            Stats.AdjustStatQuarterlyQueue(PlayerStat.Production, 80);
            Stats.AdjustStatQuarterlyQueue(PlayerStat.Production, 50);
            Assert.Equal(100f, Stats.GetStatPendingValue(PlayerStat.Production));
            Stats.AdjustStatQuarterlyQueue(PlayerStat.Production, 5);
            Assert.Equal(100f, Stats.GetStatPendingValue(PlayerStat.Production));

            Stats.AdjustStat(PlayerStat.CaptainXP, 5000);
            Assert.Equal(10, Stats.GetCaptainLevel());
            Assert.Equal("Admiral", Stats.GetCaptainTitle(10));
        }

        [Fact]
        public void CaptainWindowRenamesTheShipAndThePlayerWithAFileSafeName()
        {
            var run = Day.Start();
            Day.Press(run, "HotKeys/BtnCaptnLv");
            Assert.IsType<ScWndCaptain>(Day.Window());
            run.Call("ScWndCaptain.OpenCaptainSettings");
            run.Call("ScWndCaptainTabSettings.RenameShip");
            Assert.True(run.game.WaitUntil(() => Day.Window() is ScWndName, 5f));
            run.Call("ScWndName.UpdateInputFieldFromVirKeyboard", "Nova"); // what the player typed
            run.Call("ScWndName.SetCustomName");
            Day.Choose(run, 2); // keep this name
            Assert.True(run.game.WaitUntil(() => Day.Window() == null, 5f));
            Assert.Equal("Nova", Stats.GetCustomName(CustomNames.Ship));

            Day.Press(run, "HotKeys/BtnCaptnLv");
            run.Call("ScWndCaptain.OpenCaptainSettings");
            Assert.Equal("Nova", Day.Field<TMPro.TextMeshProUGUI>(run.Get<ScWndCaptainTabSettings>(), "shipText").text);
            run.Call("ScWndCaptainTabSettings.RenamePlayer");
            Assert.True(run.game.WaitUntil(() => Day.Window() is ScWndName, 5f));
            run.Call("ScWndName.UpdateInputFieldFromVirKeyboard", "Zoé Q");
            run.Call("ScWndName.SetCustomName");
            Day.Choose(run, 2);
            Assert.True(run.game.WaitUntil(() => Day.Window() == null, 5f));
            Assert.Equal("Zoé Q", Stats.GetCustomName(CustomNames.Player));
            Assert.Equal("ZoeQ", Stats.GetFileName());
        }

        [Fact]
        public void BlankNameIsRefusedAndTheWindowStaysOpen()
        {
            var run = Day.Start();
            string before = Stats.GetCustomName(CustomNames.Player);
            ScUIManager.Instance.OpenWindow(Window.namePlayer);
            run.Wait(1f);
            run.Call("ScWndName.UpdateInputFieldFromVirKeyboard", "  ");
            run.Call("ScWndName.SetCustomName");
            Assert.Equal("The name can't be blank.", Day.Text());
            Assert.IsType<ScWndName>(Day.Window());
            Assert.Equal(before, Stats.GetCustomName(CustomNames.Player));
        }

        [Fact]
        public void TallyCountsEachItemGroupByItsActions()
        {
            var run = Day.Start();
            ScInventoryManager.Instance.AddItemToInventory(Day.Asset<ScItemData>(run, "item_004"), 3, TrackAction.Found);
            Day.Press(run, "HotKeys/BtnCaptnLv");
            run.Call("ScWndCaptain.OpenCaptainTally");
            var tally = run.Get<ScWndCaptainTabTally>();
            Assert.Equal("Items", Day.Field<TMPro.TextMeshProUGUI>(tally, "tallyCategoryHeader").text); // the crops first
            var boxes = tally.GetComponentsInChildren<ScWndCaptainTallyBox>(true);
            string Text(ScWndCaptainTallyBox box, string field) => Day.Field<TMPro.TextMeshProUGUI>(box, field).text;
            Assert.All(boxes.Where(b => b.transform.parent.name == "contentCrops"), crop => Assert.Equal("????", Text(crop, "itemNameText"))); // none harvested yet
            var resource = boxes.Single(b => b.transform.parent.name == "contentResources" && Text(b, "itemNameText") == Day.Asset<ScItemData>(run, "item_004").itemName);
            Assert.Equal("3", Text(resource, "itemCountText"));
            Assert.Equal("5", Text(resource, "itemCreditText"));

            run.Call("ScWndCaptainTabTally.IncreaseCategory");
            Assert.Equal("Resources", Day.Field<TMPro.TextMeshProUGUI>(tally, "tallyCategoryHeader").text);
        }

        [Fact]
        public void AchievementIsUnlockedWhenItsGoalIsMetSavedShownAndKeptOnLoad()
        {
            var run = Day.Start();
            var achievement = Achievements.GetAchievementData("achievement_001");
            Assert.False(Achievements.IsAchievementComplete("achievement_001"));
            // an upgrade bought (as a captain level's reward buys one) is completed at the end of its day
            ScGameManager.Instance.GetStoreManager().BuyStoreItemByData(Day.Asset<ScStoreItemData>(run, "storeItem_003"), 1);
            run.Wait(2f);
            Day.Click(run);
            Day.End(run, 1);
            Day.CloseSummaryToNextDay(run);

            Assert.Equal(new[] { "achievement_001" }, Achievements.GetAchievementsSave());
            Assert.Equal(40f, Stats.GetStatPendingValue(PlayerStat.Ship)); // the upgrade's points for the quarter's review
            Assert.Equal("achievement_001_on", achievement.GetAchievementImage().name);
            Assert.Null(Achievements.GetComponent<ScAchieveGoalBhvrUpgrade>()); // its goal stopped listening
            string file = Directory.GetFiles(Path.Combine(run.dataDir, "Saves"), "*.json").Single();
            Assert.Contains("achievement_001", File.ReadAllText(file));

            Day.Press(run, "HotKeys/BtnCaptnLv");
            run.Call("ScWndCaptain.OpenCaptainAchievements");
            var box = run.Get<ScWndCaptainTabAchieve>().GetComponentsInChildren<ScWndCaptainAchievementBox>()
                .Single(b => Day.Field<TMPro.TextMeshProUGUI>(b, "achieveNameText").text == "Handy Captain");
            Assert.Equal("achievement_001_on", Day.Field<UnityEngine.UI.Image>(box, "achieveImage").sprite.name);

            // loaded again, the achievement is unlocked from the save: it is neither listed twice nor listening
            run.Call("ScUIManager.CloseWindow");
            run.Call("ScSceneManager.ReturnToMainMenu");
            Assert.True(run.game.WaitUntil(run.game.MainMenuReady, 60f));
            run.Call("ScWndMainMenu.OpenLoadSaveOverlay");
            run.Wait(1f);
            run.Call("ScWndMainMenuSaveBox.LoadSaveFile");
            Assert.True(run.game.WaitUntil(() => Day.In("RoomYourRoom"), 60f));
            Assert.Equal(new[] { "achievement_001" }, Achievements.GetAchievementsSave());
            Assert.Equal("achievement_001_on", Achievements.GetAchievementData("achievement_001").GetAchievementImage().name);
            Assert.Equal("achievement_002_off", Achievements.GetAchievementData("achievement_002").GetAchievementImage().name);
        }
    }
}
