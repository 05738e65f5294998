/*
 * Drives the inventory, storage bins, buying, selling, crafting and museum donations through the
 * calls and key presses that input would make, then checks the saves, credits and windows that
 * result. Each test starts a fresh new game and waits until RoomYourRoom has loaded. The store and
 * museum tests first move to RoomCryogen and set the clock so that the counters are staffed. Small
 * helpers read the state: Slot reads the inventory save, Mouse the held item, Window the current
 * window and Overlay the newest overlay. Refusals are detected by a messageBox overlay appearing
 * while credits and item counts stay the same.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameHost;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    // The inventory, storage bins, buying, selling, crafting and the museum, driven as the host's input drives
    // them (hot keys, slot clicks, window buttons, the world objects of RoomYourRoom in src/Data/Scenes/store.json and of the
    // crew quarters, where Hermy keeps the store's register, the museum's and the Bin Bot, in friends.json and crew.json).
    // Data: item_004 scrap metal (sells 5, bought in fives for 10), item_007 flowers (sells 15), item_002 seeds (sells 10),
    // item_911 (can not be sold), item_302 storage bin (storeItem_004: 150 credits, one only, unlocks storeItem_005 the next day),
    // item_006 the stew recipe (2 item_003 + 1 item_004 make item_301), miniCollection_001 (item_004, reward: 100 credits).
    public class ShopInventoryTests
    {
        /// <summary>
        /// Starts a new game from the main menu and blocks, for up to 60 seconds, until
        /// RoomYourRoom is active and its loading flag is clear. It then waits one more second
        /// before returning.
        /// </summary>
        static GameRun DayStarted()
        {
            var run = new GameRun();
            run.Call("ScWndMainMenu.StartNewGame");
            // The test fails here if the room has not loaded and settled before the time limit.
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "RoomYourRoom"
                && !ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading), 60f));
            run.Wait(1f);
            return run;
        }

        /// <summary>
        /// Looks up item data by its asset name. Single throws if the name is missing or appears
        /// twice, so a renamed asset fails the test at this point.
        /// </summary>
        static ScItemData Item(GameRun run, string name) => run.game.data.All<ScItemData>().Single(i => i.name == name);
        /// <summary>
        /// Credits are read as a float, so the tests compare them with sums such as credits + 30.
        /// </summary>
        static float Credits() => ScPlayerStats.Instance.GetStatValue(PlayerStat.Credits);
        /// <summary>
        /// Reads the inventory save by index. FillBackpack counts indices 0 to 9 as the backpack.
        /// </summary>
        static ScItemSave Slot(int i) => ScInventoryManager.Instance.GetInventorySave()[i];
        static ScItemSave Mouse() => ScMouse.Instance.ItemOnMouse;
        /// <summary>
        /// Asserts that the add succeeded, so a full backpack fails the test here. The refusal
        /// tests call AddItemToInventory directly so they can check for false.
        /// </summary>
        static void Add(GameRun run, string item, int amount) =>
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(Item(run, item), amount, TrackAction.Found));
        /// <summary>
        /// Builds a path such as ScWndInventorySlot[ScWndInventorySlotFirstTen0].InvWindowClick,
        /// which picks the slot object by name and passes the right-click flag as text.
        /// </summary>
        static void Click(GameRun run, string slot, bool right = false) =>
            run.Call("ScWndInventorySlot[" + slot + "].InvWindowClick", right ? "true" : "false");
        /// <summary>
        /// Advances the dialogue or dismisses a message box with a click anywhere, then allows a
        /// second for the next text or window to appear.
        /// </summary>
        static void Next(GameRun run) { run.Call("ScBtnSelectAnywhere.ClickAction"); run.Wait(1f); }
        /// <summary>
        /// The option index is passed as text. The tests pick 2 to accept the yes/no prompts and 1
        /// to accept the museum's offer.
        /// </summary>
        static void Choose(GameRun run, int option) { run.Call("ScTextTyper.ChooseOption", option.ToString()); run.Wait(1f); }
        /// <summary>
        /// Returns null when no window is open, which is how the tests prove that a window closed.
        /// </summary>
        static string Window() => ScUIManager.Instance.currentWnd == null ? null : ScUIManager.Instance.currentWnd.name;
        /// <summary>
        /// Reads the private overlay list by reflection and returns the name of the last entry. It
        /// returns null when the list is empty.
        /// </summary>
        static string Overlay() => ((IList)Game.Member(ScUIManager.Instance, "openWindowOverlays")).Cast<UnityEngine.Object>().Select(o => o.name).LastOrDefault();
        /// <summary>
        /// Returns the text shown by the first ScTextTyper found, read from its private field.
        /// </summary>
        static string Text() => (string)Game.Member(Game.Find(typeof(ScTextTyper)), "activeText");
        /// <summary>
        /// Runs a coroutine to its end synchronously and discards whatever it yields, so a day-end
        /// routine finishes inside the test call.
        /// </summary>
        static void Run(IEnumerator routine) { while (routine.MoveNext()) { } }

        static void GoTo(GameRun run, string scene, string door)
        {
            // Loads the scene through the named door, then waits for it the same way DayStarted
            // does.
            run.Call("ScSceneManager.SetNewScene", scene, door);
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == scene
                && !ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading), 60f));
        }

        // the day started, the player goes to the crew quarters, where Hermy sleeps until 6:30
        static GameRun InCrewQuarters()
        {
            var run = DayStarted();
            // Arriving early means the counters are still unstaffed, so the closed-register and
            // absent-Bin-Bot checks can run before HermyAtWork.
            GoTo(run, "RoomCryogen", "DoorCryogen");
            return run;
        }

        // at 7:00 Hermy has walked up to her counters: the stand-in's physics sends their detectors her trigger
        static void HermyAtWork(GameRun run)
        {
            // 420 is minutes past midnight (7 × 60). The three-second wait gives the physics steps
            // time to deliver the trigger before any counter is used.
            run.Call("ScTime.SetClock", "420");
            run.Wait(3f);
        }

        static void FillBackpack(GameRun run, int freeSlots = 0)
        {
            // The amount added equals the number of empty slots to fill. For example, 1 used slot
            // with freeSlots 0 adds 9. This fills the backpack only if item_911 takes one slot per
            // unit.
            int used = Enumerable.Range(0, 10).Count(i => Slot(i).item != null);
            Add(run, "item_911", 10 - used - freeSlots);
        }

        // ---- the inventory ----

        [Fact]
        public void InventoryWindowMovesSplitsStacksSortsAndTrashes()
        {
            var run = DayStarted();
            // The three items, added in this order, land in slots 0, 1 and 2, which the first
            // click depends on.
            Add(run, "item_004", 3);
            Add(run, "item_007", 2);
            Add(run, "item_002", 4);
            // The hot key opens the window that the slot clicks need, and Window confirms it by
            // name.
            run.game.Execute("press HotKeys/BtnInventory");
            run.Wait(1f);
            Assert.Equal("inventoryWindow", Window());

            Click(run, "ScWndInventorySlotFirstTen0");        // move the scrap metal to slot 5
            // A left click on a filled slot lifts the whole stack onto the mouse. The next click
            // lays it down and leaves slot 0 empty.
            Assert.Equal("item_004", Mouse().ItemID());
            Click(run, "ScWndInventorySlotFirstTen5");
            Assert.Null(Slot(0).item);
            Assert.Equal(("item_004", 3), (Slot(5).ItemID(), Slot(5).itemAmt));

            run.Call("ScWndInventory.SortInventoryAToZ");     // Moon Bean Seed, Scrap Metal, Star Flower
            // After sorting, the three stacks sit in slots 0 to 2 and slot 3 stays empty. An empty
            // slot's ItemID reads as an empty string.
            Assert.Equal(new[] { "item_002", "item_004", "item_007", "" }, Enumerable.Range(0, 4).Select(i => Slot(i).ItemID()));

            run.game.Execute("press UI/TabSecondaryLeft");    // split: half of the 3 onto the mouse
            run.Wait(0.1f);
            // A right click with the modifier held splits the 3 scrap metal in slot 1 into 2 on
            // the mouse and 1 left behind, so the larger half is the one lifted.
            Click(run, "ScWndInventorySlotFirstTen1", right: true);
            // The key is released before the next click, so placing the stack in slot 6 is a plain
            // click.
            run.game.Execute("release UI/TabSecondaryLeft");
            run.Wait(0.1f);
            Assert.Equal(2, Mouse().itemAmt);
            Assert.Equal(1, Slot(1).itemAmt);
            Click(run, "ScWndInventorySlotFirstTen6");
            Assert.Equal(("item_004", 2), (Slot(6).ItemID(), Slot(6).itemAmt));

            Click(run, "ScWndInventorySlotFirstTen6");        // stack the two back onto the one
            // Dropping the held stack onto the same item merges them, 2 + 1 = 3, which empties
            // both the mouse and slot 6.
            Click(run, "ScWndInventorySlotFirstTen1");
            Assert.Equal(3, Slot(1).itemAmt);
            Assert.Null(Slot(6).item);
            Assert.Null(Mouse().item);

            Click(run, "ScWndInventorySlotFirstTen2");        // trash the flowers
            run.Call("ScWndInventoryRecycleCan.ClickAction");
            Assert.Null(Mouse().item);
            Assert.Null(Slot(2).item);
            // A count of zero shows that no flower is left anywhere this count looks.
            Assert.Equal(0, ScInventoryManager.Instance.AmountOfAnItemInInv(Item(run, "item_007"), false, null));
        }

        [Fact]
        public void PickUpsOfSpecialKindsAreRoutedInsteadOfTakingSlots()
        {
            var run = DayStarted();
            // Credits are read before any add, so the +50 check measures only item_001.
            float credits = Credits();
            ScItemData hat = Item(run, "item_custom_hat");
            var customize = ScGameManager.Instance.GetPlayerCustomizationManager().GetPlayerCustomizationSave();
            // The hat's state is read before the add, so the later true shows that the pick-up
            // itself unlocked it.
            bool hatBefore = customize.IsAttachmentUnlocked(hat, CustomParts.Hat);

            // item_001 turns into credits one for one: picking up 50 adds 50 credits.
            Add(run, "item_001", 50);
            Add(run, "item_custom_hat", 1);

            Assert.Equal(credits + 50, Credits());
            Assert.False(hatBefore);
            Assert.True(customize.IsAttachmentUnlocked(hat, CustomParts.Hat));
            // Neither pick-up may take a slot, and Assert.All checks every slot in the save.
            Assert.All(ScInventoryManager.Instance.GetInventorySave(), s => Assert.Null(s.item));
        }

        [Fact]
        public void FullBackpackRefusesAPickUpAndTheOverflowWindowStaysUntilResolved()
        {
            var run = DayStarted();
            // The scrap metal in slot 0 is the stack that gets trashed later to make room.
            Add(run, "item_004", 3);
            FillBackpack(run);
            // Adding a new item to a full backpack returns false and adds nothing.
            Assert.False(ScInventoryManager.Instance.AddItemToInventory(Item(run, "item_007"), 1, TrackAction.Found));
            Assert.Equal(0, ScInventoryManager.Instance.AmountOfAnItemInInv(Item(run, "item_007"), false, null));

            // a reward that does not fit waits in the overflow slots; the pop-up opens the overflow window
            Assert.True(ScInventoryManager.Instance.AddItemsToOverflow(Item(run, "item_007"), 3, TrackAction.Reward, false));
            // Playing the queued notification is what opens the overflow window here.
            run.Call("ScNotificationManager.PlayNextNotification");
            run.Wait(1f);
            Assert.Equal("inventoryOverflowWindow", Window());

            run.Call("ScWndInventoryOverflow.CheckForClose");  // refused while the reward waits
            run.Wait(1f);
            Assert.Equal("messageBox", Overlay());
            Next(run);
            // Dismissing the message leaves the overflow window open, because the reward is still
            // waiting.
            Assert.Equal("inventoryOverflowWindow", Window());

            Click(run, "ScWndInventorySlotFirstTen0");        // make room: trash the scrap metal
            run.Call("ScWndInventoryRecycleCan.ClickAction");
            // The overflow slot click lifts the 3 flowers onto the mouse, and the next click lays
            // them into the freed slot 0.
            run.Call("ScWndInventorySlotOverflow[ScWndInventorySlotOverflow0].OverflowSlotClicked");
            Click(run, "ScWndInventorySlotFirstTen0");
            Assert.Equal(("item_007", 3), (Slot(0).ItemID(), Slot(0).itemAmt));
            // With the reward placed, the second CheckForClose closes the window and leaves none
            // open.
            Assert.True(ScInventoryManager.Instance.IsOverflowResolved());

            run.Call("ScWndInventoryOverflow.CheckForClose");
            run.Wait(1f);
            Assert.Null(Window());
        }

        [Fact]
        public void RecycleCanRefusesAnItemThatCanNotBeSold()
        {
            var run = DayStarted();
            Add(run, "item_911", 1);
            run.game.Execute("press HotKeys/BtnInventory");
            run.Wait(1f);
            Click(run, "ScWndInventorySlotFirstTen0");
            // The refused item is not destroyed: the message appears and the item stays on the
            // mouse.
            run.Call("ScWndInventoryRecycleCan.ClickAction");
            run.Wait(1f);
            Assert.Equal("messageBox", Overlay());            // can_not_sell_item
            Assert.Equal("item_911", Mouse().ItemID());
        }

        // ---- storage bins ----

        static ScStorageBinSave PlaceBin(GameRun run)
        {
            // the bin from the backpack, equipped with hot key 1 and placed where the raycaster points (tile 2,2)
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(Item(run, "item_302"), 1, TrackAction.Purchased));
            // The backpack is empty at the start of the day, so the bin lands in slot 0, which hot
            // key 1 equips.
            run.game.Execute("press Player/Btn1");
            run.Wait(0.5f);
            // The arguments are the tile as x,y,z, the layer, the facing and a last value of 0.
            run.Call("ScPlayerEquippedManager.BuildItem", "2,2,0", "Environment", "Down", "0");
            run.Wait(1f);
            // Reads the private dictionary of storage bin saves, keyed by building GUID.
            var bins = (IDictionary)Game.Member(ScGameManager.Instance.GetBuildablesManager(), "builtSave.storageDict");
            // (the room's own bin, built in at the start, is another)
            return (ScStorageBinSave)bins[ScGameManager.Instance.GetMapManager().GetMapSave("RoomYourRoom").GetAllTiles()[2][2].GetBuildingGuid()];
        }

        [Fact]
        public void StorageBinTakesItemsInAndOutKeepsItsLookAndName()
        {
            var run = DayStarted();
            ScStorageBinSave bin = PlaceBin(run);
            Assert.Null(Slot(0).item);                        // the bin left the backpack
            Add(run, "item_004", 3);
            Add(run, "item_007", 2);

            // The world click at 2.5,2, made through the helper in WorldJobsTests, lands on the
            // placed bin and opens its window.
            WorldJobsTests.Click(run, "2.5,2");             // the bin under the mouse
            Assert.Equal("storageWindow", Window());
            Click(run, "ScWndInventorySlotFirstTen0");        // a click sends a stack across while the bin is open
            // The flowers follow the scrap metal into the bin. Clicking StorageSlot1 then brings
            // back only the flowers and leaves the 3 scrap metal inside.
            Click(run, "ScWndInventorySlotFirstTen1");
            Click(run, "StorageSlot1");                      // and back
            Assert.Equal(0, ScInventoryManager.Instance.AmountOfAnItemInInv(Item(run, "item_004"), false, null));
            Assert.Equal(2, ScInventoryManager.Instance.AmountOfAnItemInInv(Item(run, "item_007"), false, null));

            // Advances the bin's sprite index by one step, which reads as 1 once the window has
            // closed.
            run.Call("ScWndStorage.IncreaseStorageSprite");
            run.Call("ScWndStorage.RenameStorageBin");
            run.Wait(2f);
            Assert.Equal("nameStorageWindow", Window());
            // Types the name the way the virtual keyboard would, and submitting it raises a
            // confirmation prompt.
            run.Call("ScWndName.UpdateInputFieldFromVirKeyboard", "Pantry");
            run.Call("ScWndName.SetCustomName");
            run.Wait(1f);
            Choose(run, 2);                                 // "Keep this name?" yes
            run.Wait(1f);
            Assert.Equal("storageWindow", Window());          // back in the bin
            // After closing, the name, sprite and contents are read from the save object that
            // PlaceBin returned.
            run.Call("ScUIManager.CloseWindow");
            run.Wait(1f);

            Assert.Equal("Pantry", bin.GetStorageBinName());
            Assert.Equal(1, bin.GetStorageSpriteIndex());
            // Only filled slots are compared, so the bin's empty slots do not affect the check.
            Assert.Equal(new[] { ("item_004", 3) }, bin.GetStorageBinList().Where(s => s.item != null).Select(s => (s.ItemID(), s.itemAmt)));

            // a bin with things inside is not torn down
            WorldJobsTests.Click(run, "2.5,2", secondary: true);
            // A secondary click on a bin that holds items keeps its save entry and both bin
            // objects: the placed one and the room's built-in one.
            run.Wait(1f);
            Assert.True(((IDictionary)Game.Member(ScGameManager.Instance.GetBuildablesManager(), "builtSave.storageDict")).Contains(bin.GetStorageBinID()));
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<ScStorageBin>().Length);
        }

        // ---- buying ----

        static void OpenStore(GameRun run)
        {
            // Staff must be at the counter before the register will open the store.
            HermyAtWork(run);
            // Register picks the store register object by name. SellCounter picks the selling
            // counter the same way.
            run.Call("ScStoreRegister[Register].InteractPrimary");
            run.Wait(1f);
            Next(run);                                        // Hermy's greeting
            Next(run);
            Assert.Equal("storeBuyWindow", Window());
        }

        static void BuyBox(GameRun run, int box)
        {
            // Box indices start at 0, so 2 is the third box.
            run.Call("ScWndStoreItemBox[" + box + "].ClickAction");
            run.Wait(0.5f);
            // Confirming raises a yes/no prompt, and option 2 accepts it.
            run.Call("ScWndStoreBuyTabItem.ConfirmPurchase");
            run.Wait(1f);
            Choose(run, 2);                                   // "Buy this?" yes
        }

        [Fact]
        public void BuyingTakesCreditsGivesTheItemSellsOutTheLimitedOneAndUnlocksTheNextDay()
        {
            var run = InCrewQuarters();
            run.Call("ScStoreRegister[Register].InteractPrimary");   // nobody at the counter
            run.Wait(1f);
            // Before staff arrive, the register shows this line instead of a store window.
            Assert.Equal("The register is closed.", Text());
            Next(run);

            OpenStore(run);
            ScStoreManager store = ScGameManager.Instance.GetStoreManager();
            // The store saves are fetched before buying, so the later checks read the same objects
            // the purchase updates.
            ScStoreItemSave bin = store.GetStoreItemSave(run.game.data.All<ScStoreItemData>().Single(s => s.name == "storeItem_004"));
            ScStoreItemSave scrap = store.GetStoreItemSave(run.game.data.All<ScStoreItemData>().Single(s => s.name == "storeItem_005"));
            float credits = Credits();
            BuyBox(run, 2);                                   // the third box: the storage bin

            // 150 credits are taken, and the bin lands in slot 0 of the empty backpack.
            Assert.Equal(credits - 150, Credits());
            Assert.Equal("item_302", Slot(0).ItemID());
            // One purchase reaches the limit of one, so the item reads as both sold out and
            // unavailable.
            Assert.Equal(1, bin.GetAmountPurchased());
            Assert.True(bin.IsStoreItemSoldOut());
            Assert.False(bin.IsStoreItemAvailable());
            Assert.False(scrap.IsStoreItemAvailable());       // the chained item waits for the next day

            Run(store.AdvanceDayStoreItems());                // as the day's end runs it
            Assert.True(scrap.IsStoreItemAvailable());
        }

        [Fact]
        public void PurchaseIsRefusedWithoutCreditsOrRoom()
        {
            var run = InCrewQuarters();
            OpenStore(run);
            // AdjustStat adds a change, not a new value. Adding 100 minus the current credits
            // leaves exactly 100.
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, 100 - Credits());
            BuyBox(run, 2);                                   // 150 credits: no
            Assert.Equal("messageBox", Overlay());            // no_credits
            // Nothing was charged and nothing was given for the refused purchase.
            Assert.Equal(100, Credits());
            Assert.Null(Slot(0).item);
            Next(run);

            // Slot 0 is still empty after the refused purchase, so FillBackpack fills all ten
            // slots.
            FillBackpack(run);
            // Credits go from 100 to 600, enough for the flowers, so the only reason left to
            // refuse the purchase is the lack of room.
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, 500);
            // Returns to the store's item list before buying from the next box.
            run.Call("ScWndStoreBuy.OpenStoreTabList");
            BuyBox(run, 1);                                   // the flowers: no room
            Assert.Equal("messageBox", Overlay());            // full_inventory
            // 600 unchanged shows that the refused purchase charged nothing.
            Assert.Equal(600, Credits());
            Assert.Equal(0, ScInventoryManager.Instance.AmountOfAnItemInInv(Item(run, "item_007"), false, null));
        }

        // ---- selling ----

        [Fact]
        public void InstantSellPaysAtOnceAndBinBotPaysAtTheEndOfTheDay()
        {
            var run = DayStarted();
            // Flowers, scrap metal and seeds take slots 0, 1 and 2.
            Add(run, "item_007", 2);
            Add(run, "item_004", 3);
            Add(run, "item_002", 4);
            float credits = Credits();

            // SellCounter picks the selling counter, and two dialogue steps lead to the sell
            // window.
            run.Call("ScStoreRegister[SellCounter].InteractPrimary");
            run.Wait(1f);
            Next(run);
            Next(run);
            Assert.Equal("storeSellWindow", Window());
            Click(run, "ScWndInventorySlotFirstTen0");
            run.Call("ScBtnSellInstant.ClickAction");
            Assert.Equal(credits + 30, Credits());            // 2 flowers x 15
            Assert.Null(Slot(0).item);
            run.Call("ScUIManager.CloseWindow");
            run.Wait(1f);

            GoTo(run, "RoomCryogen", "DoorCryogen");
            HermyAtWork(run);
            // Hot key 2 equips slot 1, which holds the scrap metal.
            run.game.Execute("press Player/Btn2");            // the scrap metal in hand goes into the bin
            run.Wait(0.5f);
            // The primary interaction puts the held stack into the sell bin, which empties slot 1.
            run.Call("ScBinBotObj.InteractPrimary");
            run.Wait(2f);
            Assert.Null(Slot(1).item);
            run.Call("ScBinBotObj.InteractSecondary");        // the sell bin window: the seeds go in, come back, go in
            run.Wait(1f);
            Assert.Equal("storeSellBinWindow", Window());
            // The seeds come from slot 2. When retrieved they return to slot 0, the first empty
            // slot after the instant sale.
            Click(run, "ScWndInventorySlotFirstTen2");
            run.Call("ScBtnSellBinBot.ClickAction");
            run.Call("ScBtnItemRetrieve.ClickAction");
            Assert.Equal(("item_002", 4), (Slot(0).ItemID(), Slot(0).itemAmt));
            Click(run, "ScWndInventorySlotFirstTen0");
            run.Call("ScBtnSellBinBot.ClickAction");
            var bin = ScGameManager.Instance.GetBuildablesManager().GetSellBinList();
            // The sell bin keeps the stacks in the order they went in: scrap metal, then seeds.
            Assert.Equal(new[] { ("item_004", 3), ("item_002", 4) }, bin.Select(s => (s.ItemID(), s.itemAmt)));
            Assert.Equal(credits + 30, Credits());            // not paid yet
            run.Call("ScUIManager.CloseWindow");
            run.Wait(1f);

            // Ends the day with the argument 1 and waits up to 30 seconds for the summary window.
            run.Call("ScEndOfDayManager.EndCurrentDay", "1");
            Assert.True(run.game.WaitUntil(() => Window() == "endOfDaySummary", 30f));
            Assert.Equal(credits + 30 + 15 + 40, Credits());  // 3 x 5 + 4 x 10
            run.Call("ScUIManager.CloseWindow");
            // Once the summary closes, the next day loads in RoomYourRoom, and by then the sell
            // bin is empty.
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "RoomYourRoom"
                && !ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading), 60f));
            Assert.Empty(ScGameManager.Instance.GetBuildablesManager().GetSellBinList());
        }

        [Fact]
        public void SellingRefusesUnsellableItemsAndAnAbsentBinBot()
        {
            var run = InCrewQuarters();
            Add(run, "item_911", 1);
            float credits = Credits();
            run.Call("ScBinBotObj.InteractPrimary");          // nobody at the sell bin
            run.Wait(1f);
            Assert.Equal("Bin Bot is away. Come back later.", Text());
            Next(run);

            HermyAtWork(run);
            // Hot key 1 equips the unsellable item in slot 0.
            run.game.Execute("press Player/Btn1");
            run.Wait(0.5f);
            run.Call("ScBinBotObj.InteractPrimary");
            run.Wait(1f);
            Assert.Equal("I can't sell that.", Text());
            Next(run);
            // The refused item does not enter the sell bin.
            Assert.Empty(ScGameManager.Instance.GetBuildablesManager().GetSellBinList());

            // Returns to the room through the Offscreen door, where the instant-sell counter
            // stands.
            GoTo(run, "RoomYourRoom", "Offscreen");
            run.Call("ScStoreRegister[SellCounter].InteractPrimary");
            run.Wait(1f);
            Next(run);
            Next(run);
            Click(run, "ScWndInventorySlotFirstTen0");
            run.Call("ScBtnSellInstant.ClickAction");
            run.Wait(1f);
            Assert.Equal("messageBox", Overlay());            // can_not_sell_item
            Assert.Equal("item_911", Mouse().ItemID());
            // The refused sale leaves the credits as they were.
            Assert.Equal(credits, Credits());
        }

        // ---- crafting ----

        static void OpenKitchen(GameRun run)
        {
            // The kitchen opens by interacting with the crafting object in the current room.
            run.Call("ScCraftObj.InteractPrimary");
            run.Wait(1f);
            Assert.Equal("craftWnd", Window());
            run.Call("ScWndCraftRecipeBox.OnPointerEnter", "null");   // the pointer over the stew shows its details
        }

        [Fact]
        public void KitchenCooksTheStewFromItsMaterials()
        {
            var run = DayStarted();
            Add(run, "item_003", 2);
            Add(run, "item_004", 3);
            OpenKitchen(run);
            // Compares the recipe box's private text field with the dish's item name.
            Assert.Equal(Item(run, "item_301").itemName, Game.Member(run.Get<ScWndCraftRecipeBox>(), "itemName.text"));   // the unlocked recipe shows its dish
            // One click cooks: 2 item_003 and 1 item_004 leave, and one item_301 arrives.
            run.Call("ScWndCraftRecipeBox.ClickAction");

            Assert.Equal(0, ScInventoryManager.Instance.AmountOfAnItemInInv(Item(run, "item_003"), false, null));
            // 3 − 1 = 2 scrap metal remain.
            Assert.Equal(2, ScInventoryManager.Instance.AmountOfAnItemInInv(Item(run, "item_004"), false, null));
            Assert.Equal(1, ScInventoryManager.Instance.AmountOfAnItemInInv(Item(run, "item_301"), false, null));
            // The tracker's private count is 1 after a single craft in a fresh game.
            Assert.Equal(1, (int)Game.Member(ScTrackerManager.Instance, "trackerSave.craftsProduced"));
        }

        [Fact]
        public void CraftingIsRefusedWithoutMaterialsOrRoom()
        {
            var run = DayStarted();
            // One scrap metal and no item_003 cannot meet the recipe.
            Add(run, "item_004", 1);
            OpenKitchen(run);
            run.Call("ScWndCraftRecipeBox.ClickAction");
            run.Wait(1f);
            Assert.Equal("messageBox", Overlay());            // no_materials
            // The refused craft uses up nothing.
            Assert.Equal(1, ScInventoryManager.Instance.AmountOfAnItemInInv(Item(run, "item_004"), false, null));
            Next(run);
            run.Call("ScUIManager.CloseWindow");
            run.Wait(1f);

            Add(run, "item_003", 2);
            // With all ten slots taken, the craft is refused before any material is used, as the
            // unchanged count of 2 item_003 shows.
            FillBackpack(run);
            OpenKitchen(run);
            run.Call("ScWndCraftRecipeBox.ClickAction");
            run.Wait(1f);
            Assert.Equal("messageBox", Overlay());            // full_inventory
            Assert.Equal(2, ScInventoryManager.Instance.AmountOfAnItemInInv(Item(run, "item_003"), false, null));
            Assert.Equal(0, ScInventoryManager.Instance.AmountOfAnItemInInv(Item(run, "item_301"), false, null));
        }

        // ---- the museum ----

        static void OpenMuseum(GameRun run)
        {
            HermyAtWork(run);
            run.Call("ScMuseumRegister.InteractPrimary");
            run.Wait(1f);
            Next(run);                                        // Hermy's greeting
            Next(run);
            Assert.Equal("collectionWindow", Window());
        }

        [Fact]
        public void DonationIsRecordedAndTheCollectionRewardPaid()
        {
            var run = InCrewQuarters();
            Add(run, "item_004", 2);
            float credits = Credits();
            OpenMuseum(run);
            Click(run, "ScWndInventorySlotFirstTen0", right: true);   // one scrap metal onto the mouse
            // Donating takes the single held item off the mouse and leaves 1 of the 2 in slot 0.
            run.Call("ScBtnDonateMuseum.ClickAction");
            Assert.Null(Mouse().item);
            Assert.Equal(1, Slot(0).itemAmt);

            run.Call("ScUIManager.CloseWindow");               // closing hands the donation over
            run.Wait(1f);
            Assert.Equal("What a find! Do you want to hear about it?", Text());
            // Option 1 accepts the offer to hear about the find, which leads to the reward line.
            Choose(run, 1);
            Assert.Equal("Your first shiny rock! Here are 100 credits for the find.", Text());
            Next(run);
            Assert.Equal("Come back soon!", Text());           // every collection is complete now
            Next(run);
            // After the last line no window is left open.
            Assert.Null(Window());

            Assert.Equal(credits + 100, Credits());
            ScCollectionManager museum = ScGameManager.Instance.GetCollectionManager();
            ScCollectionMiniSave mini = museum.GetMiniCollectionSave("miniCollection_001");
            Assert.True(mini.IsItemDonated(Item(run, "item_004")));
            // One donated item counts as one collected for this mini collection.
            Assert.Equal(1, mini.GetAmountCollected());
            Assert.True(museum.AllCollectionsComplete());
        }

        [Fact]
        public void MuseumRefusesAClosedCounterAStackAndASecondCopy()
        {
            var run = InCrewQuarters();
            Add(run, "item_004", 3);
            run.Call("ScMuseumRegister.InteractPrimary");     // Hermy is not there
            run.Wait(1f);
            Assert.Equal("The register is closed.", Text());
            Next(run);

            OpenMuseum(run);
            Click(run, "ScWndInventorySlotFirstTen0");        // the whole stack: one at a time
            run.Call("ScBtnDonateMuseum.ClickAction");
            run.Wait(1f);
            Assert.Equal("messageBox", Overlay());
            // After the refusal the whole stack of 3 stays on the mouse.
            Assert.Equal(3, Mouse().itemAmt);
            Next(run);
            Click(run, "ScWndInventorySlotFirstTen0");        // put it back, donate one
            Click(run, "ScWndInventorySlotFirstTen0", right: true);
            run.Call("ScBtnDonateMuseum.ClickAction");
            Click(run, "ScWndInventorySlotFirstTen0", right: true);   // and one more of the same
            run.Call("ScBtnDonateMuseum.ClickAction");
            run.Wait(1f);
            Assert.Equal("messageBox", Overlay());            // already donating one
            // The second copy stays on the mouse: one donated, one held and one in slot 0, 3 in
            // all.
            Assert.Equal(1, Mouse().itemAmt);
            Assert.Equal(1, Slot(0).itemAmt);
        }
    }
}
