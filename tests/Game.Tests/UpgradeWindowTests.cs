using Xunit;

namespace GameTests
{
    // Job 24 through the upgrade register in the player's room (storeItem_003 sells upgrade_001: 500 credits and 5
    // item_004). ManagerTests follows the bought upgrade to its completion.
    public class UpgradeWindowTests
    {
        static float Credits => ScPlayerStats.Instance.GetStatValue(PlayerStat.Credits);

        // the player talks at the register: Hermy's greeting, then the upgrade list
        static ScWndUpgrade OpenRegister(GameRun run)
        {
            Day.Settle(run);
            run.Call("ScStoreRegister[UpgradeRegister].InteractPrimary");
            Assert.IsType<ScWndText>(Day.Window());
            Day.Click(run);
            Assert.True(run.game.WaitUntil(() => Day.Window() is ScWndUpgrade, 10f));
            run.Wait(0.5f);
            return (ScWndUpgrade)Day.Window();
        }

        static ScUpgradeSave Backpack(GameRun run) =>
            ScGameManager.Instance.GetUpgradeManager().GetUpgradeSave(Day.Asset<ScUpgradeData>(run, "upgrade_001"));

        [Fact]
        public void RegisterListsTheUpgradesAndTheChosenOneIsBought()
        {
            var run = Day.Start();
            ScInventoryManager.Instance.AddItemToInventory(Day.Asset<ScItemData>(run, "item_004"), 5, TrackAction.Found);
            OpenRegister(run);
            var box = run.Get<ScWndUpgradeBox>();
            Assert.Equal("Bigger Backpack", Day.Field<TMPro.TextMeshProUGUI>(box, "upgradeNameText").text);

            run.Call("ScWndUpgradeBox.ClickAction");
            var detail = run.Get<ScWndUpgradeTabDetail>();
            Assert.True(detail.gameObject.activeInHierarchy);
            Assert.Equal("500", Day.Field<TMPro.TextMeshProUGUI>(detail, "upgradeCostText").text);

            float credits = Credits;
            run.Call("ScWndUpgradeTabDetail.PurchaseExpansion");
            Assert.Equal(credits - 500, Credits);
            Assert.True(Backpack(run).InConstruction());
            Assert.True(run.game.WaitUntil(() => Day.Window() is ScWndText, 5f)); // Hermy: "Your backpack is bigger now!"

            // bought once (limitedPurchase 1): the register has nothing more to show
            Day.Click(run);
            Assert.True(run.game.WaitUntil(() => Day.Window() == null, 5f));
            OpenRegister(run);
            Assert.False(box.gameObject.activeSelf);
            Assert.True(Day.Field<UnityEngine.GameObject>(run.Get<ScWndUpgradeTabList>(), "emptyUpgradeStorePanel").activeSelf);
        }

        [Fact]
        public void PurchaseIsRefusedWithoutTheMaterialsOrTheCredits()
        {
            var run = Day.Start();
            var supplies = Day.Asset<ScItemData>(run, "item_004");
            OpenRegister(run);
            run.Call("ScWndUpgradeBox.ClickAction");
            float credits = Credits;

            run.Call("ScWndUpgradeTabDetail.PurchaseExpansion"); // no item_004
            Assert.Equal("You don't have the materials.", Day.Text());
            Assert.Equal(credits, Credits);
            Assert.False(Backpack(run).InConstruction());
            Day.Click(run); // the message closes
            run.Wait(2f);

            ScInventoryManager.Instance.AddItemToInventory(supplies, 5, TrackAction.Found);
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, 499 - credits); // one short
            run.Call("ScWndUpgradeTabDetail.PurchaseExpansion");
            Assert.Equal("Not enough credits.", Day.Text());
            Assert.Equal(499f, Credits);
            Assert.Equal(5, ScInventoryManager.Instance.AmountOfAnItemInInv(supplies, false, null));
            Assert.False(Backpack(run).InConstruction());
        }
    }
}
