/*
 * Drives a running game through GameRun to check what the player can do on the first day:
 * building, farming, machines, tools, stats and xenos. DayOne starts a fresh game for each test
 * and waits until the room is loaded and idle. The helpers then act as the host's input does: they
 * send "mouse", "press" and "release" commands with short waits so the game's frames can handle
 * each one. Each assertion reads live save objects through the game's singletons (ScGameManager,
 * ScInventoryManager, ScPlayerStats and the UI manager). Items given in order fill slots 0, 1, 2
 * and so on, and HotBar(n) selects slot n-1, so every test's HotBar numbers follow the order of
 * its Give calls. NextDay moves the run to the next morning, and the test then checks what the
 * game kept overnight.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    // In the room of the first day (src/Data/Scenes/room.json: an 8 x 6 editable map with a
    // wardrobe and a water tank built in, dirt at (6,1), a rock at (6,4), debris at (7,4), a decor station and a recharge
    // pod; items item_1201-1213 in Assets/Buildables.json). The player acts as the host's input does: the mouse over a
    // place or an object, the primary or secondary button pressed; the player's ray meets the object's collider.
    public class WorldJobsTests
    {
        /// <summary>
        /// Every test calls this first, so each test owns its own run and never shares game state
        /// with another test.
        /// </summary>
        static GameRun DayOne()
        {
            var run = new GameRun();
            run.Call("ScWndMainMenu.StartNewGame");
            // Both the scene name and Busy are checked, so setup only ends when RoomYourRoom is
            // active and neither the loading flag nor the cinematic flag is set. Input is never
            // sent mid-load. A timeout after 60 s fails the assertion here.
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "RoomYourRoom" && !Busy(), 60f));
            return run;
        }

        /// <summary>
        /// Reports true while either controller stat is set. The waits in DayOne, NextDay and
        /// EnterPod use it to hold the test until scene loads and cinematics have finished.
        /// </summary>
        static bool Busy() => ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading)
            || ScGameManager.Instance.GetGameControllerStat(GameControllers.CinematicPlaying);

        /// <summary>
        /// The steps must run in this order. The day is ended, then the summary window is awaited
        /// and closed, then the room must be active and idle again, and then the morning message is
        /// cleared. Only after that can the next click reach the world.
        /// </summary>
        static void NextDay(GameRun run)
        {
            run.Call("ScEndOfDayManager.EndCurrentDay", "1");
            Assert.True(run.game.WaitUntil(() => ScUIManager.Instance.currentWnd is ScWndEndOfDaySummary, 30f));
            run.Call("ScUIManager.CloseWindow");
            // There is a fixed pause after closing the summary and before polling for the room
            // again.
            run.Wait(2f);
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "RoomYourRoom" && !Busy(), 60f));
            // Clears the morning's message so that the test's next click is not taken by the text
            // box.
            Dismiss(run); // the morning's message
        }

        /// <summary>
        /// The result of AddItemToInventory is asserted, so an item that cannot be added fails the
        /// test at once. A later slot check is never left to fail on its own.
        /// </summary>
        static void Give(GameRun run, string item, int amount) =>
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(Item(run, item), amount, TrackAction.Found, true));

        /// <summary>
        /// Looks the item up by its asset name among all loaded ScItemData. Single throws if no
        /// item, or more than one item, has that name.
        /// </summary>
        static ScItemData Item(GameRun run, string name) => run.game.data.All<ScItemData>().Single(i => i.name == name);

        // the screen point where the camera shows a world point "x,y" (an object's name stays)
        internal static string OnScreen(string where)
        {
            // A string with no comma is taken to be an object's name and is returned unchanged, so
            // Click accepts either a world point or an object.
            if (!where.Contains(',')) return where;
            // Invariant culture keeps the decimal point valid on any machine locale. For example,
            // "2.5,1.5" becomes 2.5 and 1.5, with z left at 0.
            float[] xy = where.Split(',').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            Vector3 point = Camera.main.WorldToScreenPoint(new Vector3(xy[0], xy[1]));
            // Only the screen x and y are sent, formatted invariantly, as the coordinates of the
            // host's "mouse" command.
            return System.FormattableString.Invariant($"{point.x},{point.y}");
        }

        // the mouse over a point or an object, a click of the primary (or secondary) button, the action's clip played out
        internal static void Click(GameRun run, string where, bool secondary = false, float hold = 0.1f)
        {
            string button = secondary ? "Player/SecondaryAction" : "Player/PrimaryAction";
            // The mouse is moved first, and there is a 0.2 s pause before the press so that the
            // hover over the target is in place when the button goes down.
            run.game.Execute("mouse " + OnScreen(where));
            run.Wait(0.2f);
            run.game.Execute("press " + button);
            // The hold is the time between press and release. The default is 0.1 s for a tap,
            // while tear-down (1.6 s) and the debris ray (2 s) pass longer holds.
            run.Wait(hold);
            run.game.Execute("release " + button);
            // The 1.2 s after release lets the action's clip finish before the caller asserts on
            // its result.
            run.Wait(1.2f);
        }

        // the movement held for a time, then let go
        internal static void Walk(GameRun run, string direction, float seconds)
        {
            // The direction is an "x,y" input vector, such as "1,0" for right or "0,-1" for down.
            // Unlike the other helpers, it does not wait after the release.
            run.game.Execute("press Player/Movement " + direction);
            run.Wait(seconds);
            run.game.Execute("release Player/Movement");
        }

        /// <summary>
        /// The player holds right for 1 s, then up for 0.5 s. The second press changes the vector
        /// without a release in between. This brings the player within reach of the dirt, rock and
        /// debris at columns 6 and 7.
        /// </summary>
        static void WalkToTheFarEnd(GameRun run)
        {
            run.game.Execute("press Player/Movement 1,0");
            run.Wait(1f);
            run.game.Execute("press Player/Movement 0,1");
            run.Wait(0.5f);
            run.game.Execute("release Player/Movement");
            run.Wait(0.1f);
        }

        /// <summary>
        /// Key n selects slot n-1. For example, Btn3 gives selected slot number 2 in the hot-bar
        /// test.
        /// </summary>
        static void HotBar(GameRun run, int key)
        {
            run.game.Execute("press Player/Btn" + key);
            run.game.Execute("release Player/Btn" + key);
            run.Wait(0.1f);
        }

        // the box has opened; the player picks "Yes"
        static void Yes(GameRun run)
        {
            // The half second lets the question box open. Option "2" is the tests' "Yes"; tests
            // that decline call option "1" directly.
            run.Wait(0.5f);
            run.Call("ScTextTyper.ChooseOption", "2");
            run.Wait(1f);
        }

        // an info box that comes up is read and closed
        static void Dismiss(GameRun run)
        {
            // The box counts as open only when the current window is the text window's behaviour.
            bool TextOpen() => ScUIManager.Instance.currentWnd == ScUIManager.Instance.GetWindowBhvr(Window.text);
            // The result of this wait is ignored, so if no box comes up within 2 s the loop below
            // does nothing.
            run.game.WaitUntil(TextOpen, 2f);
            // Multi-page messages need several clicks. The bound of five stops the loop from
            // hanging if the box stays open.
            for (int i = 0; i < 5 && TextOpen(); i++)
            {
                run.Call("ScBtnSelectAnywhere.ClickAction");
                run.Wait(0.6f);
            }
        }

        /// <summary>
        /// These accessors read live state on every call. Tile indexes by column first, then row.
        /// </summary>
        static ScItemSave Slot(int i) => ScInventoryManager.Instance.GetInventorySave()[i];
        static float Stat(PlayerStat stat) => ScPlayerStats.Instance.GetStatValue(stat);
        /// <summary>
        /// For example, Tile(6,1) is the dirt cell and Tile(7,4) the debris cell.
        /// </summary>
        static ScMapTileSave Tile(int x, int y) => ScGameManager.Instance.GetMapManager().GetMapSave("RoomYourRoom").GetAllTiles()[x][y];
        /// <summary>
        /// Built is a property, so each use fetches the buildables save again and never holds a
        /// stale reference.
        /// </summary>
        static ScBuildablesSave Built => ScGameManager.Instance.GetBuildablesManager().GetBuildablesSave();
        static Vector3 PlayerAt => ScGameManager.Instance.GetPlayerController().transform.position;

        // ---- moving, aiming, interacting, the hot-bar ----

        [Fact]
        public void TheObjectUnderTheMouseTakesTheClickAndTheWardrobeOpensItsWindow()
        {
            var run = DayOne();
            Click(run, "ScWardrobe(Clone)");
            // The first click only asks the question in a text box; the customization window opens
            // only after Yes.
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(Window.text), ScUIManager.Instance.currentWnd); // "Change your look?"
            Yes(run);
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(Window.customization), ScUIManager.Instance.currentWnd);
        }

        [Fact]
        public void MovingTakesThePlayerAlongAndOutOfReachOfTheWardrobe()
        {
            var run = DayOne();
            // The test presses Movement directly rather than using Walk, because it needs the
            // exact 1.4 s before release.
            run.game.Execute("press Player/Movement 1,0");
            run.Wait(1.4f);
            run.game.Execute("release Player/Movement");
            // The bounds are where 1.4 s of running at 4.5 units a second lands the player (about
            // 6.3 units), with room for frame timing.
            Assert.InRange(PlayerAt.x, 5.5f, 7f); // runs at 4.5 units a second
            Assert.Equal(WalkDirection.Right, ScGameManager.Instance.GetPlayerController().GetPlayerFacingDirection());
            Click(run, "ScWardrobe(Clone)"); // 4 units away: too far
            // A null window shows that the click did nothing at that distance.
            Assert.Null(ScUIManager.Instance.currentWnd);

            // while a window is open the player does not move
            ScUIManager.Instance.OpenWindow(Window.customization);
            // The window is opened through the UI manager, not by a click, so no hold or clip
            // timing is involved.
            run.Wait(0.5f);
            float x = PlayerAt.x;
            run.game.Execute("press Player/Movement -1,0");
            run.Wait(0.5f);
            run.game.Execute("release Player/Movement");
            // An exact equality is used because any movement at all would change x.
            Assert.Equal(x, PlayerAt.x);
        }

        [Fact]
        public void NumberKeysAndTheSlotKeysPickTheHotBarItem()
        {
            var run = DayOne();
            Give(run, "item_145", 1);
            Give(run, "item_136", 1);
            Give(run, "item_1206", 3);
            // The juice (item_1206), the third item given, sits in slot 2. It carries no tool, so
            // the active tool is None.
            HotBar(run, 3);
            Assert.Equal(2, ScPlayerEquippedManager.Instance.GetSelectedSlotNumber());
            Assert.Equal("item_1206", ScPlayerEquippedManager.Instance.GetEquipItem().ItemID());
            Assert.Equal(Tools.None, ScPlayerEquippedManager.Instance.GetActiveTool());
            // Decreasing from slot 2 reaches slot 1, which holds item_136, and selecting it makes
            // the restoration ray the active tool.
            run.game.Execute("press Player/DecreaseInvSlot");
            run.game.Execute("release Player/DecreaseInvSlot");
            run.Wait(0.1f);
            Assert.Equal(Tools.RestorationRay, ScPlayerEquippedManager.Instance.GetActiveTool());
            HotBar(run, 1);
            run.game.Execute("press Player/DecreaseInvSlot"); // from the first slot to the tenth
            run.game.Execute("release Player/DecreaseInvSlot");
            run.Wait(0.1f);
            // Slot numbers wrap, so decreasing from 0 reaches 9. Slot 9 is empty here, so the
            // equipped item's item is null.
            Assert.Equal(9, ScPlayerEquippedManager.Instance.GetSelectedSlotNumber());
            Assert.Null(ScPlayerEquippedManager.Instance.GetEquipItem().item);
        }

        // ---- buildables and decor tables ----

        [Fact]
        public void BuildingAMachinePutsItOnTheMapAndTakesItFromTheInventory()
        {
            var run = DayOne();
            Give(run, "item_1205", 1);
            // The given machine is the only item, so it sits in slot 0. Clicking "x.5,y.5" aims at
            // the centre of tile (x,y).
            HotBar(run, 1);
            Click(run, "2.5,1.5");
            Assert.Equal("item_1205", Tile(2, 1).GetBuildingData().saveID);
            Assert.Null(Slot(0).item);
            // One entry in the save dictionary plus one ScMachineSingle in the scene confirms the
            // build reached both the save and the world.
            Assert.Single(Built.machSinglesDict);
            Assert.NotNull(Object.FindObjectsOfType<ScMachineSingle>().SingleOrDefault());

            // a tile that is taken, or off the map, takes no building
            Give(run, "item_1201", 1);
            HotBar(run, 1);
            // Two refusals are tested: (2,1) already holds the machine, and x 9.5 lies beyond the
            // 8-column map. Since the planter stays in slot 0 and plantersDict stays empty,
            // neither click built.
            Click(run, "2.5,1.5");
            Click(run, "9.5,1.5");
            Assert.Equal("item_1201", Slot(0).ItemID());
            Assert.Empty(Built.plantersDict);
        }

        [Fact]
        public void TheBuildingWindowMovesAndDemolishesTheMachine()
        {
            var run = DayOne();
            Give(run, "item_1205", 1);
            Give(run, "item_1203", 1);
            HotBar(run, 1);
            Click(run, "2.5,1.5");
            // Clicking at y 2.3 hits the sign above the building rather than the building itself.
            Click(run, "2.5,2.3"); // the machine's options sign
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(Window.building), ScUIManager.Instance.currentWnd);
            run.Call("ScWndBuilding.MoveBuilding");
            run.Wait(0.2f);
            // After MoveBuilding the tile is free and the scene object is gone until the next
            // click sets it down.
            Assert.Equal(TileOccupiedBy.Nothing, Tile(2, 1).GetTileOccupiedBy()); // lifted, waiting for its new place
            Assert.Empty(Object.FindObjectsOfType<ScMachineSingle>());
            Click(run, "3.5,1.5");
            Assert.Null(Tile(2, 1).GetBuildingData());
            Assert.Equal("item_1205", Tile(3, 1).GetBuildingData().saveID);
            // Single on the dictionary shows that moving did not add a second machine.
            Assert.Single(Built.machSinglesDict); // the same machine

            // with a pepper in it, it cannot be demolished
            HotBar(run, 2);
            // The pepper, the second item given, is in slot 1. Clicking "3.5,1" hits the machine
            // body at its new tile.
            Click(run, "3.5,1");
            Click(run, "3.5,2.3");
            run.Call("ScWndBuilding.DemolishBuilding");
            // The tile still holds the machine after DemolishBuilding, because the loaded pepper
            // blocks demolition.
            Assert.Equal("item_1205", Tile(3, 1).GetBuildingData().saveID);
        }

        [Fact]
        public void HoldingTheSecondaryButtonTearsDownAnEmptyBuildingAndDropsItsItem()
        {
            var run = DayOne();
            Give(run, "item_1201", 1);
            HotBar(run, 1);
            Click(run, "2.5,1.5");
            // The player steps down for 0.4 s before tearing the planter down.
            run.game.Execute("press Player/Movement 0,-1"); // a step back: its item drops out of the player's reach
            run.Wait(0.4f);
            run.game.Execute("release Player/Movement");
            // Slot 1 is empty, so the player works empty-handed. The secondary button is then held
            // for 1.6 s on the planter.
            HotBar(run, 2);
            Click(run, "2.5,1", secondary: true, hold: 1.6f);
            Assert.Null(Tile(2, 1).GetBuildingData());
            Assert.Empty(Built.plantersDict);
            ScItemPickup dropped = Object.FindObjectsOfType<ScItemPickup>().Single();
            Assert.Equal("item_1201", dropped.GetPickupItem().saveID);
            // A dropped building carries TrackAction.Retrieve, unlike items given with Found.
            Assert.Equal(TrackAction.Retrieve, dropped.GetPickupItemAction());
            Click(run, dropped.name); // a dropped building is picked up with a click
            // The picked-up planter goes back into slot 0, which was emptied when it was built.
            Assert.Equal("item_1201", Slot(0).ItemID());
        }

        [Fact]
        public void AVaseSetOnTheDecorTableIsSavedWithTheTable()
        {
            var run = DayOne();
            Give(run, "item_1211", 1);
            Give(run, "item_1212", 1);
            Give(run, "item_1203", 1);
            HotBar(run, 1);
            // The decor table (item_1211) goes on tile (1,1). Clicks at y 1.8 below aim at its
            // top.
            Click(run, "1.5,1.5");
            HotBar(run, 3);
            // The pepper in slot 2 is refused, which the zero item count then confirms.
            Click(run, "1.5,1.8"); // a pepper does not go on tables
            // The table save is read once. The later assertion sees the vase through this same
            // object.
            ScDecorTableSave table = Built.decorTableDict.Values.Single();
            Assert.Equal(0, table.GetTableTopItemsCount());
            HotBar(run, 2);
            Click(run, "1.5,1.8");
            Assert.Equal("item_1212", table.GetAllTableTopSaves().Single().GetTableTopItemData().saveID);
            // Slot 1 emptied together with the table gaining the vase shows the single vase moved
            // from the inventory onto the table.
            Assert.Null(Slot(1).item);
        }

        /// <summary>
        /// Gets the lamp's light object: it reads the member named lightObj of the lamp's
        /// ScLightManualSwitch through GameHost.Game.Member. Its activeSelf stands for the lamp
        /// being on.
        /// </summary>
        static GameObject Light(Component lamp) => (GameObject)GameHost.Game.Member(lamp.GetComponent<ScLightManualSwitch>(), "lightObj");

        // A stone path (ground, its pieces joining up by ScSmartGroundData), a rug (flat), a floor lamp and a
        // table lamp (item_1261-1264, Assets/build.json) whose lights are switched and kept over the day's save; the storage
        // bin that the room is built with holds its starting items (Scenes/build.json)
        [Fact]
        public void GroundAndFlatPiecesArePlacedTheLampsKeepTheirLightAndTheBuiltInBinHoldsItsItems()
        {
            var run = DayOne();
            Give(run, "item_1261", 2);
            Give(run, "item_1262", 1);
            Give(run, "item_1263", 1);
            Give(run, "item_1211", 1);
            Give(run, "item_1264", 1);
            HotBar(run, 1);
            // Two path pieces of item_1261 are laid side by side on row 0, at (2,0) and (3,0).
            Click(run, "2.5,0.5");
            Click(run, "3.5,0.5");
            Assert.Equal("item_1261", Tile(2, 0).GetGroundObjID());
            // Sprite index 1 at (2,0) shows that ScSmartGroundData joined this piece to its
            // neighbour as the path's end.
            Assert.Equal(1, Tile(2, 0).GetGroundObjGuide().GetSpriteIndex()); // the path's end, beside the other piece
            Assert.Equal(2, Object.FindObjectsOfType<ScGroundObjs>().Length);
            // Both pieces came from one stack of two, so slot 0 is empty after the second.
            Assert.Null(Slot(0).item);
            HotBar(run, 2);
            Click(run, "4.5,0.5");
            Assert.Equal("item_1262", Tile(4, 0).GetFlatObjData().saveID);
            Assert.NotNull(Object.FindObjectsOfType<ScFlatBuildObj>().SingleOrDefault());

            // The floor lamp (item_1263) goes to (2,1), the table (item_1211) to (1,1), and the
            // table lamp (item_1264) onto the table top at y 1.8.
            HotBar(run, 3);
            Click(run, "2.5,1.5");
            HotBar(run, 4);
            Click(run, "1.5,1.5");
            HotBar(run, 5);
            Click(run, "1.5,1.8"); // the table lamp on the table
            // Slot 5 is empty, so these clicks switch the lamps rather than place anything.
            HotBar(run, 6); // empty-handed, each lamp switched on
            Click(run, "2.5,1");
            Click(run, "ScTableTopObjSingle(Clone)");
            // An index of 1 on the floor lamp's decoration save and an active state of 1 on the
            // table lamp's save record each lamp as on.
            Assert.Equal(1, Built.decorationDict.Values.Single().GetFirstIndex());
            Assert.Equal(1, Built.decorTableDict.Values.Single().GetAllTableTopSaves().Single().GetActiveState());

            // The player walks right for 1 s to come within reach of the built-in storage bin.
            Walk(run, "1,0", 1f);
            Click(run, "ScStorageBin(Clone)");
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(Window.storage), ScUIManager.Instance.currentWnd);
            // The expected items are compared in order, and empty bin slots are filtered out
            // first, so only the filled entries count.
            Assert.Equal(new[] { ("item_002", 5), ("item_004", 10) },
                Built.storageDict.Values.Single().GetStorageBinList().Where(s => s.item != null).Select(s => (s.ItemID(), s.itemAmt)));
            run.Call("ScUIManager.CloseWindow");

            // After the night the room is loaded again. The objects are found afresh, so their
            // lights being on shows the saved state came back.
            NextDay(run);
            Assert.True(Light(Object.FindObjectsOfType<ScDecorationWithOptions>().Single()).activeSelf);
            Assert.True(Light(Object.FindObjectsOfType<ScTableTopObjSingle>().Single()).activeSelf);
            Assert.Equal(2, Object.FindObjectsOfType<ScGroundObjs>().Length);
        }

        // ---- customizing ----

        [Fact]
        public void WardrobeChangesAreKeptWhenAcceptedAndRevertedWhenDeclined()
        {
            var run = DayOne();
            // A reference to the save object is kept, so every later assertion sees its current
            // skin.
            ScPlayerCustomizeSave look = ScGameManager.Instance.GetPlayerCustomizationManager().GetPlayerCustomizationSave();
            Click(run, "ScWardrobe(Clone)");
            Yes(run);
            run.Call("ScWndCustomizationTabIndoor.IncreaseSkinPalette");
            run.Call("ScWndCustomization.ApplyChanges", "True");
            Yes(run);
            // Increasing the palette and accepting with Yes moves the skin from item_custom_skin
            // to item_custom_skin_2.
            Assert.Equal("item_custom_skin_2", look.GetSkinSaveID());

            Click(run, "ScWardrobe(Clone)");
            Yes(run);
            run.Call("ScWndCustomizationTabIndoor.DecreaseSkinPalette");
            // The decrease already shows in the save before ApplyChanges, as a preview.
            Assert.Equal("item_custom_skin", look.GetSkinSaveID());
            run.Call("ScWndCustomization.ApplyChanges", "True");
            run.Wait(0.5f);
            // Option "1" declines the change, and the assertion then shows the skin back at the
            // accepted item_custom_skin_2.
            run.Call("ScTextTyper.ChooseOption", "1");
            run.Wait(1f);
            Assert.Equal("item_custom_skin_2", look.GetSkinSaveID());
        }

        [Fact]
        public void TheDecorStationChangesTheRoomsWall()
        {
            var run = DayOne();
            Click(run, "DecorStation");
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(Window.customizationDecor), ScUIManager.Instance.currentWnd);
            run.Call("ScWndCustomizationDecor.IncreaseWallIndex");
            run.Call("ScWndCustomizationDecor.ApplyChanges", "True");
            Yes(run);
            // There is a single ScCustomTilemapData, so Single finds the room's tilemap save.
            ScCustomTilemapSave room = ScGameManager.Instance.GetPlayerCustomizationManager()
                .GetCustomTilemap(run.game.data.All<ScCustomTilemapData>().Single());
            Assert.Equal("item_custom_walltexture_2", room.wallTextureData.saveID);
            // The floor check shows that changing the wall left the floor texture as it was.
            Assert.Equal("item_custom_floortexture", room.floorTextureData.saveID);
        }

        // ---- farming ----

        [Fact]
        public void ASeedPlantedAndWateredGrowsByDayAndIsHarvested()
        {
            var run = DayOne();
            Give(run, "item_1201", 1);
            Give(run, "item_1202", 1);
            Give(run, "item_174", 1);
            HotBar(run, 1);
            // The planter is built at (2,1). The seed (slot 1) and the water pack (slot 2) are
            // then used on it with clicks at y 1.
            Click(run, "2.5,1.5");
            HotBar(run, 2);
            Click(run, "2.5,1");
            ScPlanterSave planter = Built.plantersDict.Values.Single();
            Assert.Equal("item_1202", planter.itemInMachine.saveID);
            Assert.Null(Slot(1).item);
            HotBar(run, 3);
            Click(run, "2.5,1");
            Assert.True(planter.watered);
            // From a starting 40 water and 100 energy, one watering leaves 39 water and 98 energy.
            Assert.Equal(39f, Stat(PlayerStat.Water));
            Assert.Equal(98f, Stat(PlayerStat.Energy));

            NextDay(run);
            // Each night the test fetches the planter save again from Built rather than keeping
            // the earlier reference.
            planter = Built.plantersDict.Values.Single();
            // One watered night brings daysLeft down to 1.
            Assert.Equal(1f, planter.daysLeft);
            Assert.False(planter.watered); // the water dries overnight
            NextDay(run); // not watered: no growth
            planter = Built.plantersDict.Values.Single();
            // A night without water leaves daysLeft at 1, so growth counts only watered nights.
            Assert.Equal(1f, planter.daysLeft);
            HotBar(run, 3);
            Click(run, "2.5,1");
            NextDay(run);
            planter = Built.plantersDict.Values.Single();
            Assert.True(planter.itemReady);

            // Slot 4 is empty, so the click harvests. The produce goes to slot 0, the first free
            // slot.
            HotBar(run, 5);
            Click(run, "2.5,1");
            Assert.Equal("item_1203", Slot(0).ItemID());
            Assert.Contains(Slot(0).itemAmt, new[] { 1, 2 }); // the produce, or (60 in 1000) the fertilized pair
            Assert.Null(Built.plantersDict.Values.Single().itemInMachine); // one harvest only
        }

        [Fact]
        public void AGardenBotBesideAPlanterWatersItEveryMorning()
        {
            var run = DayOne();
            Give(run, "item_1201", 1);
            Give(run, "item_1219", 1);
            Give(run, "item_1202", 1);
            HotBar(run, 1);
            // The planter goes on (2,1) and the bot (item_1219) right beside it on (3,1).
            Click(run, "2.5,1.5");
            HotBar(run, 2);
            Click(run, "3.5,1.5"); // its sprinkler covers the tiles left and right of it
            HotBar(run, 3);
            Click(run, "2.5,1");
            ScPlanterSave planter = Built.plantersDict.Values.Single();
            // The planter lists the bot's dictionary key as its only active sprinkler.
            Assert.Equal(Built.machGardenBotsDict.Keys.Single(), planter.activeSprklers.Single());
            // Building the bot does not water the planter on the spot.
            Assert.False(planter.watered);

            NextDay(run);
            planter = Built.plantersDict.Values.Single();
            // The planter is dry after the first night when watered by hand, but watered here, so
            // the bot did it.
            Assert.True(planter.watered); // watered by the bot, not by hand
        }

        [Fact]
        public void APlanterRefusesWhatIsNoSeedAndASecondFertilizer()
        {
            var run = DayOne();
            Give(run, "item_1201", 1);
            Give(run, "item_1203", 1);
            Give(run, "item_1204", 2);
            HotBar(run, 1);
            Click(run, "2.5,1.5");
            HotBar(run, 2);
            // The pepper in slot 1 is refused, so the planter stays empty and the pepper stays in
            // slot 1.
            Click(run, "2.5,1");
            ScPlanterSave planter = Built.plantersDict.Values.Single();
            Assert.Null(planter.itemInMachine); // "That won't grow here."
            Assert.Equal(1, Slot(1).itemAmt);
            // The refusal's text box must be cleared before the next click.
            Dismiss(run);
            HotBar(run, 3);
            Click(run, "2.5,1");
            // One fertilizer sets fertBoostAmt to 2 and uses one of the two given.
            Assert.Equal(2, planter.fertBoostAmt);
            Assert.Equal(1, Slot(2).itemAmt);
            Click(run, "2.5,1");
            // A second fertilizer is refused, so one stays in slot 2.
            Assert.Equal(1, Slot(2).itemAmt); // "It's already fertilized."
        }


        // ---- machines and power ----

        [Fact]
        public void AMachineWaitsForPowerThenMakesItsProduct()
        {
            var run = DayOne();
            Give(run, "item_1205", 1);
            Give(run, "item_1203", 2);
            Give(run, "item_1207", 1);
            HotBar(run, 1);
            Click(run, "2.5,1.5");
            HotBar(run, 2);
            // One of the two peppers goes into the juicer, which leaves one in slot 1.
            Click(run, "2.5,1");
            ScMachineSingleSave juicer = Built.machSinglesDict.Values.Single();
            Assert.Equal("item_1203", juicer.itemInMachine.saveID);
            Assert.Equal(1, Slot(1).itemAmt);
            Assert.False(juicer.IsPowered());
            Assert.Equal(MachineState.MachineIdle, juicer.GetMachineState());
            // The juicer needs 2 power, and none is available yet.
            Assert.Equal(2f, Stat(PlayerStat.PowerNeeded));
            // After 25 s unpowered there is still no product, so the juicer has done no work.
            run.Wait(25f);
            Assert.False(juicer.itemReady);

            HotBar(run, 3);
            // The panel gives a maximum of 5 power, which covers the 2 needed.
            Click(run, "3.5,1.5"); // a solar panel: +5 power
            Assert.Equal(5f, ScPlayerStats.Instance.GetStat(PlayerStat.Power).maxValue);
            Assert.True(juicer.IsPowered());
            // The product is polled for up to 40 s, not waited a fixed time.
            Assert.True(run.game.WaitUntil(() => juicer.itemReady, 40f));
            HotBar(run, 5);
            // Slot 4 is empty, so the click collects the juice into slot 0, which the juicer
            // itself left free.
            Click(run, "2.5,1");
            Assert.Equal("item_1206", Slot(0).ItemID());
            Assert.Equal(1, Slot(0).itemAmt);
            Assert.Null(juicer.itemInMachine);
        }

        [Fact]
        public void AMachineRefusesItemsItCannotUse()
        {
            var run = DayOne();
            Give(run, "item_1205", 1);
            Give(run, "item_1202", 1);
            HotBar(run, 1);
            Click(run, "2.5,1.5");
            HotBar(run, 2);
            // The seed in slot 1 is refused: the juicer stays empty and the seed stays in its
            // slot.
            Click(run, "2.5,1");
            Assert.Null(Built.machSinglesDict.Values.Single().itemInMachine);
            Assert.Equal(1, Slot(1).itemAmt);
        }

        // ---- field tools and world resources ----

        [Fact]
        public void TheShovelDigsTheDirtAndTheRayRestoresTheDebris()
        {
            var run = DayOne();
            Give(run, "item_145", 1);
            Give(run, "item_136", 1);
            WalkToTheFarEnd(run);
            HotBar(run, 1);
            // The shovel (slot 0) digs the dirt at (6,1) and costs 2 energy.
            Click(run, "Dirt(Clone)");
            Assert.True(Tile(6, 1).HasExplored());
            Assert.Equal(98f, Stat(PlayerStat.Energy));
            // Digging drops a seed pickup, and Single shows only one drop.
            ScItemPickup seed = Object.FindObjectsOfType<ScItemPickup>().Single();
            Assert.Equal("item_1202", seed.GetPickupItem().saveID);
            // Walking right over the pickup and back collects it into slot 2, the first free slot
            // after the two tools.
            run.game.Execute("press Player/Movement 1,0"); // the player walks over it, and back
            run.Wait(0.5f);
            run.game.Execute("press Player/Movement -1,0");
            run.Wait(0.5f);
            run.game.Execute("release Player/Movement");
            run.Wait(1f);
            Assert.Equal("item_1202", Slot(2).ItemID());

            HotBar(run, 2);
            // The ray in slot 1 is held for 2 s on the debris at (7,4).
            Click(run, "Debris(Clone)", hold: 2f);
            Assert.Equal(TileOccupiedBy.Nothing, Tile(7, 4).GetTileOccupiedBy());
            float energy = Stat(PlayerStat.Energy);
            run.Wait(2.5f);
            // Energy is read after release and again 2.5 s later. Equal values show the drain
            // ended with the release.
            Assert.Equal(energy, Stat(PlayerStat.Energy)); // the ray stopped with the release: no more drain
            // The cleared debris leaves item_004 as the only pickup, since the seed was already
            // collected.
            Assert.Equal("item_004", Object.FindObjectsOfType<ScItemPickup>().Single().GetPickupItem().saveID);
        }

        [Fact]
        public void RocksArePickedUpAndTheWaterTankRefillsThePack()
        {
            var run = DayOne();
            Give(run, "item_174", 1);
            WalkToTheFarEnd(run);
            HotBar(run, 2);
            // An empty hand (slot 1) picks up the rock, and its item_004 goes into slot 1.
            Click(run, "Rock(Clone)");
            Assert.Equal("item_004", Slot(1).ItemID());
            Assert.Equal(TileOccupiedBy.Nothing, Tile(6, 4).GetTileOccupiedBy());

            // Taking 40 from the starting 40 water leaves 0.
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Water, -40f);
            HotBar(run, 1);
            // Using the pack with no water fails and leaves water at 0.
            Click(run, "3,5"); // no water: the pack fails
            Assert.Equal(0f, Stat(PlayerStat.Water));
            Click(run, "ScWaterTank(Clone)");
            // Clicking the tank brings water back to 40.
            Assert.Equal(40f, Stat(PlayerStat.Water));
        }

        // ---- energy and health ----

        [Fact]
        public void DrinkingAJuiceRaisesEnergyAndHealthAndUsesOne()
        {
            var run = DayOne();
            Give(run, "item_1206", 2);
            // The stats drop to 50 energy and 60 health before the juice is offered.
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Energy, -50f);
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Health, -40f);
            HotBar(run, 1);
            // A secondary click anywhere with the juice held asks whether to drink it.
            Click(run, "3,5", secondary: true);
            run.Call("ScTextTyper.ChooseOption", "1"); // not now
            run.Wait(1f);
            // Declining leaves energy at 50 and both juices in the slot.
            Assert.Equal(50f, Stat(PlayerStat.Energy));
            Assert.Equal(2, Slot(0).itemAmt);
            Click(run, "3,5", secondary: true);
            Yes(run);
            Assert.Equal(65f, Stat(PlayerStat.Energy));
            // One juice adds 15 energy (50 to 65) and 10 health (60 to 70), and uses one of the
            // two.
            Assert.Equal(70f, Stat(PlayerStat.Health));
            Assert.Equal(1, Slot(0).itemAmt);
        }

        [Fact]
        public void ABoosterRaisesTheEnergyLimitAndThePodRefillsBoth()
        {
            var run = DayOne();
            Give(run, "item_1213", 1);
            HotBar(run, 1);
            Click(run, "3,5", secondary: true);
            Yes(run);
            // The booster raises maximum energy to 120 and is used up.
            Assert.Equal(120f, ScPlayerStats.Instance.GetStat(PlayerStat.Energy).maxValue);
            Assert.Null(Slot(0).item);
            Dismiss(run); // "Your energy limit went up!"

            ScPlayerStats.Instance.AdjustStat(PlayerStat.Energy, -60f);
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Health, -30f);
            Click(run, "RechargePod");
            // Yes at the pod puts the player into the Resting state.
            Yes(run);
            Assert.Equal(PlayerState.Resting, ScGameManager.Instance.GetPlayerController().GetCurrentState());
            // The test polls for up to 15 s until both stats reach their maximums.
            Assert.True(run.game.WaitUntil(() => ScPlayerStats.Instance.IsStatAtMax(PlayerStat.Energy) && ScPlayerStats.Instance.IsStatAtMax(PlayerStat.Health), 15f));
            Click(run, "RechargePod");
            // Using the pod a second time with Yes ends the rest.
            Yes(run);
            Assert.Equal(PlayerState.General, ScGameManager.Instance.GetPlayerController().GetCurrentState());
        }
        // ---- xenos (a pod built at cell (2,1); its door leads to RoomPod01, with an incubator and a feeder) ----

        static ScAnimalPodSave BuildPod(GameRun run)
        {
            // BuildPod gives its pod item before the test's own items, so the pod takes slot 0.
            Give(run, "item_1214", 1);
            HotBar(run, 1);
            Click(run, "2.5,1.5");
            // Single assumes this is the only pod. The rename test finds its second pod by
            // excluding this one.
            return ScGameManager.Instance.GetBuildablesManager().GetAllAnimalPods().Values.Single();
        }

        static void EnterPod(GameRun run)
        {
            // The door is clicked at y 2.3, above the pod on tile (2,1).
            Click(run, "2.5,2.3"); // the pod's door
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "RoomPod01" && !Busy(), 30f));
            // A short extra pause follows once the pod room is idle.
            run.Wait(0.5f);
        }

        [Fact]
        public void AnEggInTheIncubatorHatchesAfterItsDaysIntoABabyXeno()
        {
            var run = DayOne();
            // BuildPod emptied slot 0, so the egg fills slot 0 and the pepper slot 1.
            ScAnimalPodSave pod = BuildPod(run);
            Give(run, "item_1216", 1);
            Give(run, "item_1203", 1);
            EnterPod(run);
            // Entering through the door makes this pod the animal manager's active pod.
            Assert.Same(pod, ScGameManager.Instance.GetAnimalManager().GetActivePodSave());
            HotBar(run, 2);
            Click(run, "ScIncubator(Clone)"); // a pepper is no egg
            Assert.Null(pod.itemInIncubator);
            Assert.Equal(1, Slot(1).itemAmt);
            // The pepper's refusal box must be cleared before the egg is used.
            Dismiss(run);
            HotBar(run, 1);
            Click(run, "ScIncubator(Clone)");
            Assert.Equal("item_1216", pod.itemInIncubator.saveID);
            Assert.Null(Slot(0).item);
            // Placing the egg fills the pod's first animal save with an Egg-stage xeno. It is kept
            // as xeno so its later stages can be checked.
            ScAnimalSave xeno = pod.GetAnimalsInPod()[0];
            Assert.Equal(AnimalLifeStage.Egg, xeno.GetAnimalLifeStage());
            Assert.False(pod.readyToHatch);

            // NextDay returns the player to RoomYourRoom, so the test enters the pod again after
            // the night.
            NextDay(run);
            Assert.True(pod.readyToHatch);
            EnterPod(run);
            Click(run, "ScIncubator(Clone)");
            run.Wait(1f); // the hatching clip
            Dismiss(run);
            Assert.Equal(AnimalLifeStage.Baby, xeno.GetAnimalLifeStage());
            Assert.Equal("animal_1201", xeno.GetAnimalID());
            Assert.Null(pod.itemInIncubator);

            // the hatch's cinematic plays at once, in the pod, and the hatch is tracked at its end
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "Cine_EggHatch", 10f));
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "RoomPod01" && !Busy(), 20f));
            Assert.Equal(1, ScTrackerManager.Instance.GetTrackerSave().GetAnimalsHatchedCount());
            Assert.True(ScGameManager.Instance.GetStoreManager().GetStoreItemSave(run.game.data.All<ScStoreItemData>().Single(s => s.name == "storeItem_egg")).IsStoreItemAvailable()); // its egg now sold
            // After it has played, Cine_EggHatch is no longer in the cinematic list.
            Assert.False(ScGameManager.Instance.GetCinematicManager().IsCineAlreadyInList("Cine_EggHatch"));
            run.Call("ScSceneManager.SetNewScene", "LocationUtopiaCenter", "AwayShip"); // no cine waits there
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "LocationUtopiaCenter" && !Busy(), 20f));
            // Time.timeScale of 1 after the trip shows the clock running at normal speed once the
            // cinematic is done.
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void AFedBabyGrowsAndAnUnfedOneIsStressed()
        {
            var run = DayOne();
            ScAnimalPodSave pod = BuildPod(run);
            // There is a single ScAnimalData, and it serves both babies.
            ScAnimalData glowSlug = run.game.data.All<ScAnimalData>().Single();
            // Two babies are set up directly in pod saves 0 and 1, with no hatching.
            pod.GetAnimalsInPod()[0].SetUpNewAnimal(glowSlug, AnimalLifeStage.Baby, "Fed");
            pod.GetAnimalsInPod()[1].SetUpNewAnimal(glowSlug, AnimalLifeStage.Baby, "Hungry");
            Give(run, "item_113", 1);
            EnterPod(run);
            HotBar(run, 1);
            // The plant feed goes into FeedSlot0. Only that slot is filled, while the pod has two
            // babies.
            Click(run, "FeedSlot0");
            Assert.True(pod.GetFeedSlots()[0]);
            Assert.Null(Slot(0).item);

            NextDay(run);
            // After the night the fed baby is a Happy teen, and the unfed one stays a Stressed
            // baby.
            Assert.Equal(AnimalLifeStage.Teen, pod.GetAnimalsInPod()[0].GetAnimalLifeStage());
            Assert.Equal(AnimalStatus.Happy, pod.GetAnimalsInPod()[0].GetAttitudeStatus());
            Assert.Equal(AnimalLifeStage.Baby, pod.GetAnimalsInPod()[1].GetAnimalLifeStage());
            Assert.Equal(AnimalStatus.Stressed, pod.GetAnimalsInPod()[1].GetAttitudeStatus());
            // The feed slot is empty after the night, so the food was eaten.
            Assert.False(pod.GetFeedSlots()[0]); // eaten
        }

        [Fact]
        public void TheFeedSiloTakesOnlyPlantMaterialUpToItsRoomAndGivesItBack()
        {
            var run = DayOne();
            Give(run, "item_1218", 1);
            Give(run, "item_113", 5);
            Give(run, "item_1203", 1);
            HotBar(run, 1);
            Click(run, "2.5,1.5");
            Assert.Single(Built.machSilosDict);
            // The silo adds 10 to a feed maximum of 100, giving 110.
            Assert.Equal(110f, ScPlayerStats.Instance.GetStat(PlayerStat.AnimalFeed).maxValue); // the silo's +10
            HotBar(run, 3);
            // The pepper in slot 2 is refused, and feed stays at 0.
            Click(run, "2.5,1"); // "The silo only takes plant material."
            Assert.Equal(0f, Stat(PlayerStat.AnimalFeed));
            Dismiss(run);
            HotBar(run, 2);
            Click(run, "2.5,1");
            // All five plant items in slot 1 go in, which empties the slot.
            Assert.Equal(5f, Stat(PlayerStat.AnimalFeed));
            Assert.Null(Slot(1).item);
            HotBar(run, 5);
            // Slot 4 is empty. The secondary click takes back one unit, so feed drops from 5 to 4
            // and one item_113 lands in slot 0.
            Click(run, "2.5,1", secondary: true); // one back (the pick-up amount)
            Assert.Equal(4f, Stat(PlayerStat.AnimalFeed));
            Assert.Equal("item_113", Slot(0).ItemID());

            // full: nothing more goes in
            ScPlayerStats.Instance.AdjustStat(PlayerStat.AnimalFeed, 200f);
            HotBar(run, 1);
            Click(run, "2.5,1"); // "The silo is full: 110/110."
            Assert.Equal(1, Slot(0).itemAmt);
        }

        // The pod room's feed bin (item_1265, built in) takes plant material and gives back the pick-up amount
        // that the building window's feed tab sets
        [Fact]
        public void TheFeedTabSetsHowMuchThePodsFeedBinGivesBack()
        {
            var run = DayOne();
            BuildPod(run);
            Give(run, "item_113", 10);
            EnterPod(run);
            HotBar(run, 1);
            // Ten plant items in the built-in bin raise feed to 10.
            Click(run, "ScFeedSystemBin(Clone)");
            Assert.Equal(10f, Stat(PlayerStat.AnimalFeed));
            Click(run, "FeedBinOptions");
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(Window.building), ScUIManager.Instance.currentWnd);
            run.Call("ScWndBuilding.OpenBuildingSupportTab"); // the manage button
            // IncreasePickupAmt is called four times, and the tab's label then reads "5".
            for (int i = 0; i < 4; i++) run.Call("ScWndBuildingTabFeed.IncreasePickupAmt");
            // The label is read through GameHost.Game.Member by its member name, pickupAmtText.
            Assert.Equal("5", ((TMPro.TextMeshProUGUI)GameHost.Game.Member(run.Get<ScWndBuildingTabFeed>(), "pickupAmtText")).text);
            run.Call("ScUIManager.CloseWindow");
            run.Wait(0.5f);
            Click(run, "ScFeedSystemBin(Clone)", secondary: true);
            // The secondary click takes back 5: feed drops from 10 to 5, and slot 0 gets 5 items.
            Assert.Equal(5f, Stat(PlayerStat.AnimalFeed));
            Assert.Equal(5, Slot(0).itemAmt);
        }

        [Fact]
        public void AXenoIsRenamedAndMovedToAnotherPodFromItsWindow()
        {
            var run = DayOne();
            ScAnimalPodSave pod = BuildPod(run);
            Give(run, "item_1214", 1);
            HotBar(run, 1);
            // The second pod goes on (4,1). The other pod is then found as the one that is not the
            // first.
            Click(run, "4.5,1.5");
            ScAnimalPodSave other = ScGameManager.Instance.GetBuildablesManager().GetAllAnimalPods().Values.Single(p => p != pod);
            ScAnimalSave xeno = pod.GetAnimalsInPod()[0];
            xeno.SetUpNewAnimal(run.game.data.All<ScAnimalData>().Single(), AnimalLifeStage.Teen, "Blip");

            // the other pod renamed from its options sign
            Object.FindObjectsOfType<ScBuildingOptions>().Single(o => o.transform.position.x > 4f).InteractPrimary();
            run.Wait(0.5f);
            run.Call("ScWndBuilding.RenameBuilding");
            run.Wait(1f);
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(Window.namePod), ScUIManager.Instance.currentWnd);
            run.Call("ScWndName.UpdateInputFieldFromVirKeyboard", "Barn");
            run.Call("ScWndName.SetCustomName");
            // Yes confirms the name the player typed, and the pod save then returns "Barn".
            Yes(run);
            Assert.Equal("Barn", other.GetPodName());

            Random.InitState(0); // the xeno's spot and wandering: one that keeps it off the pod's door, which a second click would take
            EnterPod(run);
            ScAnimalBhvr roaming = Object.FindObjectsOfType<ScAnimalBhvr>().Single();
            Click(run, roaming.name);
            // The 2 s wait comes between the first click (petting) and the second, which opens the
            // xeno's window.
            run.Wait(2f);
            Click(run, roaming.name); // petted today already: its window
            run.Call("ScWndAnimalTabStatus.RenameXeno");
            run.Wait(1f);
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(Window.nameAnimal), ScUIManager.Instance.currentWnd);
            run.Call("ScWndName.UpdateInputFieldFromVirKeyboard", "Nibbles"); // what the player typed
            run.Call("ScWndName.SetCustomName");
            Yes(run);
            Assert.Equal("Nibbles", xeno.GetAnimalName());

            Click(run, roaming.name);
            run.Call("ScWndAnimalTabStatus.MovePods");
            // Box 1 is the other pod, since box 0 is this pod.
            run.Call("ScWndAnimalPodBox[1].ClickAction"); // the other pod (the first box is this one)
            Yes(run);
            Assert.Equal("Nibbles", other.GetAnimalsInPod()[0].GetAnimalName());
            Assert.Equal(AnimalLifeStage.Teen, other.GetAnimalsInPod()[0].GetAnimalLifeStage());
            // The old save is reset to stage None. The xeno's name and Teen stage now sit in the
            // other pod's first save.
            Assert.Equal(AnimalLifeStage.None, xeno.GetAnimalLifeStage());
            // No xeno is left roaming in this room after the move.
            Assert.Empty(Object.FindObjectsOfType<ScAnimalBhvr>());
        }

        [Fact]
        public void AXenoTakesAffectionOnceADayAndIsSoldFromItsWindow()
        {
            var run = DayOne();
            ScAnimalPodSave pod = BuildPod(run);
            ScAnimalSave xeno = pod.GetAnimalsInPod()[0];
            xeno.SetUpNewAnimal(run.game.data.All<ScAnimalData>().Single(), AnimalLifeStage.Teen, "Blip");
            Random.InitState(0); // as in AXenoIsRenamed...: the xeno kept off the pod's door
            EnterPod(run);
            ScAnimalBhvr roaming = Object.FindObjectsOfType<ScAnimalBhvr>().Single();
            Click(run, roaming.name);
            // A first pet gives 1 friendship point and resets the days since affection to 0.
            Assert.Equal(1, xeno.GetFriendshipPoints());
            Assert.Equal(0, xeno.GetDaysSinceLastAffection());
            run.Wait(2f);
            Click(run, roaming.name); // petted today already: its window opens
            // A second click on the same day adds no points and opens the xeno's window instead.
            Assert.Equal(1, xeno.GetFriendshipPoints());
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(Window.animal), ScUIManager.Instance.currentWnd);

            float credits = Stat(PlayerStat.Credits);
            run.Call("ScWndAnimalTabStatus.SellAnimal");
            Yes(run);
            // The credit total is read before selling, so the check is the 200 a teen brings.
            Assert.Equal(credits + 200f, Stat(PlayerStat.Credits)); // a teen sells for 200
            Assert.Equal(AnimalLifeStage.None, xeno.GetAnimalLifeStage());
            // Selling resets the save to stage None and removes the roaming xeno from the room.
            Assert.Empty(Object.FindObjectsOfType<ScAnimalBhvr>());
        }
    }
}
