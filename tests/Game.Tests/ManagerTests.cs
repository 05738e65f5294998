using System.Collections;
using System.Linq;
using Xunit;

namespace GameTests
{
    // An upgrade bought through the store is recorded and unlocked when its days pass; a collect goal of a quest
    // completes when its item is added to the inventory. The shipped data: upgrade_001 (inventory slots 10-19, 1 day,
    // 500 credits + 5 item_004, sold by storeItem_003) and quest_001 (goal_001: collect 3 item_003).
    public class ManagerTests
    {
        /// <summary>
        /// Single throws when no asset, or more than one, carries the name, so a renamed or
        /// duplicated asset fails here.
        /// </summary>
        static T Asset<T>(GameRun run, string name) where T : UnityEngine.ScriptableObject =>
            run.game.data.All<T>().Single(a => a.name == name);

        /// <summary>
        /// Steps the coroutine to its end at once. Only the outer enumerator is stepped: a nested
        /// routine or wait that it yields is passed over, not run.
        /// </summary>
        static void Run(IEnumerator routine) { while (routine.MoveNext()) { } }

        [Fact]
        public void UpgradeBoughtAtTheStoreIsBuiltAndUnlocksItsSlotsWhenItsDayPasses()
        {
            var run = new GameRun();
            var upgrade = Asset<ScUpgradeData>(run, "upgrade_001");
            ScStoreManager store = ScGameManager.Instance.GetStoreManager();
            ScUpgradeManager upgrades = ScGameManager.Instance.GetUpgradeManager();
            ScStoreItemSave forSale = store.GetStoreItemSave(Asset<ScStoreItemData>(run, "storeItem_003"));
            Assert.Same(upgrade, forSale.storeItemData.upgradeForSale);
            var slots = ScInventoryManager.Instance.GetInventorySave();
            Assert.False(slots[10].unlocked);

            // what the upgrade window's purchase takes: the supplies from the inventory and the credits
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, 300);
            float credits = ScPlayerStats.Instance.GetStatValue(PlayerStat.Credits);
            // Exactly the five item_004 the upgrade asks for. The check that none remain
            // afterwards holds only if a new game holds none.
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(Asset<ScItemData>(run, "item_004"), 5, TrackAction.Found));
            run.Get<ScWndUpgrade>().OpenUpgradeTabDetail(forSale);
            run.Call("ScWndUpgradeTabDetail.PurchaseExpansion"); // ... storeManager.BuyStoreItem(storeItem, 1)

            Assert.Equal(credits - 500f, ScPlayerStats.Instance.GetStatValue(PlayerStat.Credits));
            Assert.Equal(0, ScInventoryManager.Instance.AmountOfAnItemInInv(Asset<ScItemData>(run, "item_004"), false, null));
            ScUpgradeSave save = upgrades.GetUpgradesSaveDict()["upgrade_001"];
            Assert.True(save.InConstruction());
            // The upgrade's one day of construction, none of it counted yet.
            Assert.Equal(1, save.GetDaysLeftInConstruction());
            Assert.Contains(save, upgrades.GetInConstructUpgrdList());
            Assert.False(upgrades.IsUpgradeCompleted(upgrade));
            Assert.False(slots[10].unlocked);

            Run(upgrades.AdvanceDayUpgrades(1)); // as ScGameManager.SaveSequence runs it at the day's end
            Assert.True(upgrades.IsUpgradeCompleted(upgrade));
            Assert.False(save.InConstruction());
            Assert.Empty(upgrades.GetInConstructUpgrdList());
            // Skip(10).Take(10) covers slots 10 through 19. Slot 20 begins the next row, which
            // stays locked.
            Assert.All(slots.Skip(10).Take(10), s => Assert.True(s.unlocked)); // one row of ten
            Assert.False(slots[20].unlocked);
        }

        [Fact]
        public void CollectGoalCompletesItsQuestOnlyWhenTheThirdItemIsAdded()
        {
            var run = new GameRun();
            var quest = Asset<ScQuestData>(run, "quest_001");
            var item = Asset<ScItemData>(run, "item_003");
            // Single also checks that the quest has exactly one goal.
            ScGoalData goal = quest.GetGoalsArray().Single();
            ScQuestManager quests = ScGameManager.Instance.GetQuestManager();

            quests.AddQuest(quest); // as ScContentUnlocker and ScLocationManager add quests
            ScQuestSave questSave = quests.GetQuestSaveDict()["quest_001"];
            Assert.Equal(QuestState.Active, questSave.GetQuestState()); // activateWhenAvailable
            Assert.Equal(GoalState.Incomplete, goal.GetGoalState());
            Assert.NotNull(quests.GetComponent<ScGoalBhvrCollect>());

            Assert.True(ScInventoryManager.Instance.AddItemToInventory(item, 2, TrackAction.Found));
            Assert.Equal(2f, goal.GetCurrentAmount());
            Assert.Equal(GoalState.Incomplete, goal.GetGoalState()); // 2 of 3 are not enough
            Assert.Equal(QuestState.Active, questSave.GetQuestState());

            Assert.True(ScInventoryManager.Instance.AddItemToInventory(item, 1, TrackAction.Found));
            Assert.Equal(3f, goal.GetCurrentAmount());
            // closeWhenCompleted: the completed quest closes at once, its goal is closed and its behaviour removed
            Assert.Equal(GoalState.Closed, goal.GetGoalState());
            Assert.Equal(QuestState.Closed, questSave.GetQuestState());
            Assert.False(quests.GetQuestSaveDict().ContainsKey("quest_001"));
        }
    }
}
