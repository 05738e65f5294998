/*
 * Tests buying ship and building upgrades through their windows, driving the game with named
 * calls, input lines and waits. OpenRegister goes from the register's greeting text to the upgrade
 * list, and OpenPodUpgrade places a pod from the hot bar and opens its building upgrade tab. Each
 * test starts a day, then purchases with and without the needed materials and credits. Success is
 * read from credits, inventory counts, the upgrade save's construction flag and the pod's building
 * item.
 */
using System.Linq;
using Xunit;

namespace GameTests
{
    // The upgrade window, through the upgrade register in the player's room (storeItem_003 sells upgrade_001: 500 credits and 5
    // item_004). ManagerTests follows the bought upgrade to its completion. A xeno pod (item_1214, built at cell (2,1) of the
    // room) takes buildupgrade_001 (200 credits and 2 item_004) and becomes item_1290 (Assets/Upgrades.json).
    public class UpgradeWindowTests
    {
        /// <summary>
        /// Credits are a float player stat; tests compare before and after values exactly.
        /// </summary>
        static float Credits => ScPlayerStats.Instance.GetStatValue(PlayerStat.Credits);

        // the player talks at the register: Hermy's greeting, then the upgrade list
        internal static ScWndUpgrade OpenRegister(GameRun run)
        {
            Day.Settle(run);
            run.Call("ScStoreRegister[UpgradeRegister].InteractPrimary");
            Assert.IsType<ScWndText>(Day.Window());
            Day.Click(run);
            Assert.True(run.game.WaitUntil(() => Day.Window() is ScWndUpgrade, 10f));
            run.Wait(0.5f);
            return (ScWndUpgrade)Day.Window();
        }

        /// <summary>
        /// The upgrade manager's save for upgrade_001; its InConstruction flag shows whether a
        /// purchase went through.
        /// </summary>
        static ScUpgradeSave Backpack(GameRun run) =>
            ScGameManager.Instance.GetUpgradeManager().GetUpgradeSave(Day.Asset<ScUpgradeData>(run, "upgrade_001"));

        [Fact]
        public void RegisterListsTheUpgradesAndTheChosenOneIsBought()
        {
            var run = Day.Start();
            // Five item_004 meet the material cost; the test relies on the starting credits
            // covering 500.
            ScInventoryManager.Instance.AddItemToInventory(Day.Asset<ScItemData>(run, "item_004"), 5, TrackAction.Found);
            OpenRegister(run);
            var box = run.Get<ScWndUpgradeBox>();
            Assert.Equal("Bigger Backpack", Day.Field<TMPro.TextMeshProUGUI>(box, "upgradeNameText").text);

            // Clicking the box opens its detail tab, whose cost text must read 500.
            run.Call("ScWndUpgradeBox.ClickAction");
            var detail = run.Get<ScWndUpgradeTabDetail>();
            Assert.True(detail.gameObject.activeInHierarchy);
            Assert.Equal("500", Day.Field<TMPro.TextMeshProUGUI>(detail, "upgradeCostText").text);

            float credits = Credits;
            run.Call("ScWndUpgradeTabDetail.PurchaseExpansion");
            // The exact difference checks that just the 500 credits were taken.
            Assert.Equal(credits - 500, Credits);
            Assert.True(Backpack(run).InConstruction());
            Assert.True(run.game.WaitUntil(() => Day.Window() is ScWndText, 5f)); // Hermy: "Your backpack is bigger now!"

            // bought once (limitedPurchase 1): the register shows only the other upgrades
            Day.Click(run);
            Assert.True(run.game.WaitUntil(() => Day.Window() == null, 5f));
            OpenRegister(run);
            // Assert.Equal compares the sequences in order, so the remaining boxes must be found
            // in this order.
            Assert.Equal(new[] { "Spaceboard", "Museum", "Master Bedroom" },
                UnityEngine.Object.FindObjectsOfType<ScWndUpgradeBox>().Select(b => Day.Field<TMPro.TextMeshProUGUI>(b, "upgradeNameText").text));
        }

        [Fact]
        public void PurchaseIsRefusedWithoutTheMaterialsOrTheCredits()
        {
            var run = Day.Start();
            var supplies = Day.Asset<ScItemData>(run, "item_004");
            OpenRegister(run);
            run.Call("ScWndUpgradeBox.ClickAction");
            float credits = Credits;

            // With no item_004 held the purchase stops at the material check: credits stay and
            // nothing goes into construction.
            run.Call("ScWndUpgradeTabDetail.PurchaseExpansion"); // no item_004
            Assert.Equal("You don't have the materials.", Day.Text());
            Assert.Equal(credits, Credits);
            Assert.False(Backpack(run).InConstruction());
            Day.Click(run); // the message closes
            run.Wait(2f);

            ScInventoryManager.Instance.AddItemToInventory(supplies, 5, TrackAction.Found);
            // AdjustStat adds a difference, so 499 - credits moves any balance to exactly 499;
            // from 1000 it adds -501.
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, 499 - credits); // one short
            run.Call("ScWndUpgradeTabDetail.PurchaseExpansion");
            Assert.Equal("Not enough credits.", Day.Text());
            Assert.Equal(499f, Credits);
            // The refused purchase also keeps all five item_004.
            Assert.Equal(5, ScInventoryManager.Instance.AmountOfAnItemInInv(supplies, false, null));
            Assert.False(Backpack(run).InConstruction());
        }

        // the player builds a xeno pod from the hot bar and opens its upgrade from the building's options
        static ScWndBuildingUpgradeTabDetail OpenPodUpgrade(GameRun run)
        {
            ScInventoryManager.Instance.AddItemToInventory(Day.Asset<ScItemData>(run, "item_1214"), 1, TrackAction.Found);
            Day.Settle(run);
            // Run in order: Btn1 is pressed and released, the mouse moves to the screen point of
            // world (2.5,1.5) inside cell (2,1), and the primary action places the held pod; the
            // final wait passes before its options are used.
            foreach (string line in new[] { "press Player/Btn1", "release Player/Btn1", "mouse " + WorldJobsTests.OnScreen("2.5,1.5"), "wait 0.2",
                "press Player/PrimaryAction", "wait 0.1", "release Player/PrimaryAction", "wait 1.5" })
                run.game.Execute(line); // the pod in hand is placed at cell (2,1)
            // The placed pod's options object is found by name; its window offers the upgrade.
            run.Call("ScBuildingOptions[PodOptions].InteractPrimary");
            Assert.IsType<ScWndBuilding>(Day.Window());
            run.Call("ScWndBuilding.UpgradeBuilding");
            Assert.True(run.game.WaitUntil(() => Day.Window() is ScWndBuildingUpgrade, 5f));
            return run.Get<ScWndBuildingUpgradeTabDetail>();
        }

        /// <summary>
        /// Single requires exactly one pod on the ship; its building item's name tells the plain
        /// pod from the upgraded one.
        /// </summary>
        static string Pod() => ScGameManager.Instance.GetBuildablesManager().GetAllAnimalPods().Values.Single().GetBuildingItemData().name;

        [Fact]
        public void PodUpgradeIsBoughtAndThePodIsRebuiltAsTheUpgradedOne()
        {
            var run = Day.Start();
            var supplies = Day.Asset<ScItemData>(run, "item_004");
            var detail = OpenPodUpgrade(run);
            // Two item_004 match this upgrade's material cost, so the purchase uses them all up.
            ScInventoryManager.Instance.AddItemToInventory(supplies, 2, TrackAction.Found);
            Assert.Equal("Auto Feeder", Day.Field<TMPro.TextMeshProUGUI>(detail, "upgradeName").text);

            float credits = Credits;
            run.Call("ScWndBuildingUpgradeTabDetail.PurchaseBuildingUpgrade");
            Assert.Equal(credits - 200, Credits);
            Assert.Equal(0, ScInventoryManager.Instance.AmountOfAnItemInInv(supplies, false, null));
            // The swap is checked at once after the purchase; the message and the active scene
            // object are checked after two seconds.
            Assert.Equal("item_1290", Pod());
            run.Wait(2f);
            Assert.Equal("The pod feeds its xenos now!", Day.Text()); // the new pod's upgrade sequence
            Assert.Equal("item_1290", UnityEngine.Object.FindObjectsOfType<ScAnimalPod>().Single(p => p.gameObject.activeInHierarchy).GetBuildingItem().name);
        }

        [Fact]
        public void PodUpgradeIsRefusedWithoutTheMaterialsOrTheCredits()
        {
            var run = Day.Start();
            OpenPodUpgrade(run);
            run.Call("ScWndBuildingUpgradeTabDetail.PurchaseBuildingUpgrade"); // no item_004
            Assert.Equal("You don't have the materials.", Day.Text());
            Day.Click(run);
            run.Wait(1f);

            ScInventoryManager.Instance.AddItemToInventory(Day.Asset<ScItemData>(run, "item_004"), 2, TrackAction.Found);
            // As in the backpack test: 199 - Credits sets the balance to 199, one below the 200
            // cost.
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, 199 - Credits); // one short
            run.Call("ScWndBuildingUpgradeTabDetail.PurchaseBuildingUpgrade");
            Assert.Equal("Not enough credits.", Day.Text());
            Assert.Equal(199f, Credits);
            // A refused upgrade leaves the pod as item_1214.
            Assert.Equal("item_1214", Pod());
        }
    }
}
