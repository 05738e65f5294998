/*
 * Plays a fresh game through its menus, rooms and windows to check exploration, from ship travel
 * to microbes, combat and the holo-sim. Each test starts a new game, acts by calling named
 * interactions through run.Call as "Type[ObjectName].Method" with string arguments, and waits on
 * the active scene or the open window's name between steps. The setup helpers chain: StartDay
 * reaches the first room, OnDeck goes through its door, AtVehicleBayOverUtopia sets course and
 * rides the elevator, and AtBaseCamp and OnExploreLevel fly the away ship onward (CombatTests
 * reuses OnExploreLevel). Private state is read by reflection through Game.Member, and items and
 * stats through the inventory and stats singletons. Every wait is bounded, so a step that never
 * happens fails its assertion when its limit runs out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameHost;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    // From the host's start: microbes, navigation, away missions, moving around the ship, combat,
    // holo-sim and library. The ship's rooms and the planet levels are in src/Data/Scenes/ship.json; the data in
    // src/Data/Assets/Exploration.json, Microbes.json and HoloSim.json.
    public class ExplorationTests
    {
        /// <summary>
        /// The game controller's scene-loading flag; true while a scene change is still in
        /// progress.
        /// </summary>
        static bool Loading() => ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading);

        /// <summary>
        /// Both conditions are needed: a scene can already be the active one while its load is
        /// still running, and acting then could reach objects that are not set up yet.
        /// </summary>
        static bool In(string scene) => SceneManager.GetActiveScene().name == scene && !Loading();

        /// <summary>
        /// Reads a field or property by name and casts it to T, so a wrong T throws at the cast.
        /// Paths may be dotted to reach through a member, as with "notifyTyper.textUI" in the
        /// escape test.
        /// </summary>
        static T Get<T>(object owner, string path) => (T)Game.Member(owner, path);

        /// <summary>
        /// Single throws when no asset, or more than one, carries the name, so a misspelt or
        /// duplicated asset name fails at lookup rather than later.
        /// </summary>
        static T Asset<T>(GameRun run, string name) where T : ScriptableObject => run.game.data.All<T>().Single(a => a.name == name);

        /// <summary>
        /// Steps a coroutine to its end at once, ignoring whatever each step yields, so no frames
        /// pass between its steps.
        /// </summary>
        static void Run(IEnumerator routine) { while (routine.MoveNext()) { } }

        static float Stat(PlayerStat stat) => ScPlayerStats.Instance.GetStatValue(stat);

        /// <summary>
        /// Windows are told apart by their GameObject name ("textWindow", "mapWindow" and so on);
        /// null means no window is open.
        /// </summary>
        static string Window() => ScUIManager.Instance.currentWnd == null ? null : ScUIManager.Instance.currentWnd.name;

        // a new game, its first day started in RoomYourRoom
        static GameRun StartDay()
        {
            var run = new GameRun();
            run.Call("ScWndMainMenu.StartNewGame");
            // The 60-second limit covers the first load of a new game. Unlike Day.Start, this adds
            // no pause after arriving.
            Assert.True(run.game.WaitUntil(() => In("RoomYourRoom"), 60f));
            return run;
        }

        static void Go(GameRun run, string call, string scene)
        {
            run.Call(call);
            // On failure the message names the scene actually active, for example still
            // "DeckYourDeck" when a door refused the player.
            Assert.True(run.game.WaitUntil(() => In(scene), 30f), "not in " + scene + " but " + SceneManager.GetActiveScene().name);
        }

        static GameRun OnDeck()
        {
            var run = StartDay();
            Go(run, "ScDoorStandard[DoorYourRoom].InteractPrimary", "DeckYourDeck");
            return run;
        }

        static void Choose(GameRun run, int option)
        {
            // The pause before lets the text typer open and finish its options; the pause after
            // lets the chosen option's effect run before the caller checks it.
            run.Wait(1f);
            run.Call("ScTextTyper.ChooseOption", option.ToString());
            run.Wait(1f);
        }

        // the captain's chair opens the navigation window
        static void OpenNavigation(GameRun run)
        {
            run.Call("ScCaptainsChair.InteractPrimary");
            // The chair asks first. Option 2 is the answer that leads to navigation, which the
            // window-name assertion then confirms.
            Choose(run, 2);
            Assert.Equal("navigationWindow", Window());
        }

        // from the deck: course set for Utopia (the instant switch), exploring opened, down to the vehicle bay
        static GameRun AtVehicleBayOverUtopia()
        {
            var run = OnDeck();
            OpenNavigation(run);
            // ScWndNavigationLocation1 is the Utopia entry; picking it switches planets at once,
            // so the ship is over location_2 without a day passing.
            run.Call("ScWndNavigationPlanet[ScWndNavigationLocation1].ClickAction");
            Choose(run, 2);
            run.Call("ScUIManager.CloseWindow");
            run.Wait(1f);
            // Moving for 0.3 s while the key is held gets the player up before the elevator is
            // used.
            run.game.Execute("press Player/Movement 1,0"); // a step out of the captain's chair
            run.Wait(0.3f);
            run.game.Execute("release Player/Movement");
            // Exploring must be unlocked for the away ship to offer checkpoints; without it only
            // base camp shows (see the checkpoint test).
            run.Call("ScLocationManager.UnlockExploring", "location_2");
            run.Call("ScDoorElevator[ElevatorDoor].InteractPrimary");
            run.Wait(1f);
            // Elevator option "1" leads to RoomVehicleBay, which the scene manager records as
            // floor 6.
            run.Call("ScWndElevator.UseElevator", "1");
            Assert.True(run.game.WaitUntil(() => In("RoomVehicleBay"), 30f));
            // The scene change plays any queued unlock pop-ups, which would otherwise sit over the
            // next window the caller expects.
            ClosePopUps(run);
            return run;
        }

        // an unlock pop-up plays at the next notification (a scene change): it is closed as the player would
        static void ClosePopUps(GameRun run)
        {
            // All eight polls always run, half a second apart (four seconds in all), instead of
            // stopping after the first close, because more than one pop-up can queue. Only windows
            // named unlockPopUp are closed; any other window stays open.
            for (int i = 0; i < 8; i++)
            {
                run.Wait(0.5f);
                if (Window() == "unlockPopUp") run.Call("ScUIManager.CloseWindow");
            }
        }

        // a text box clicked on until it closes (the first click may only finish the typing)
        static void ClickThrough(GameRun run)
        {
            // At most six clicks, one second apart. The loop ends as soon as the text window is
            // gone, so it does nothing when none is open.
            for (int i = 0; i < 6 && Window() == "textWindow"; i++)
            {
                run.Call("ScBtnSelectAnywhere.ClickAction");
                run.Wait(1f);
            }
        }

        static void CloseAll(GameRun run)
        {
            // At most four closes, one second apart; a window still open after that shows up in
            // the caller's next assertion.
            for (int i = 0; i < 4 && ScUIManager.Instance.currentWnd != null; i++)
            {
                run.Call("ScUIManager.CloseWindow");
                run.Wait(1f);
            }
        }

        // ---------------------------------------------------------------- doors, locks, elevator, map

        [Fact]
        public void DoorsAndTheElevatorTakeThePlayerAroundTheShipAndTheMapShowsTheDeck()
        {
            var run = OnDeck();
            ScSceneManager scenes = ScGameManager.Instance.GetSceneManager();
            // Going through a door records the door, the scene left and the floor: the player's
            // room is floor 1.
            Assert.Equal("DoorYourRoom", scenes.GetDoor());
            Assert.Equal("RoomYourRoom", scenes.GetPreviousScene());
            Assert.Equal(1, scenes.GetLastFloorVisited());

            // The key is held for a second before release, so the press is seen across frames.
            run.game.Execute("press HotKeys/BtnMap");
            run.Wait(1f);
            run.game.Execute("release HotKeys/BtnMap");
            Assert.Equal("mapWindow", Window());
            // On the deck, the map shows the bridge map.
            Assert.Equal("bridgeMap", Get<GameObject>(run.Get<ScWndMap>(), "activeMap").name);
            Assert.Equal("Crew quarters: the crew is aboard.", Get<string>(Game.FindNamed("ScBtnMapTip[TipCrew]", out _), "tooltipText"));
            run.Call("ScUIManager.CloseWindow");
            run.Wait(1f);

            run.Call("ScDoorElevator[ElevatorDoor].InteractPrimary");
            run.Wait(1f);
            Assert.Equal("elevatorWindow", Window());
            run.Call("ScWndElevator.UseElevator", "1");
            Assert.True(run.game.WaitUntil(() => In("RoomVehicleBay"), 30f));
            Assert.Equal("ElevatorDoor", scenes.GetDoor());
            // The elevator is recorded as the door used, and the vehicle bay as floor 6.
            Assert.Equal(6, scenes.GetLastFloorVisited());
        }

        [Fact]
        public void LockedDoorsAndScenesStayShutWithTheirText()
        {
            var run = OnDeck();
            ScSceneManager scenes = ScGameManager.Instance.GetSceneManager();
            // While quest_013 is active, its doorsToLock keep DoorCryogen shut.
            ScGameManager.Instance.GetQuestManager().AddQuest(Asset<ScQuestData>(run, "quest_013")); // its doorsToLock: DoorCryogen
            run.Call("ScDoorStandardClick[DoorCryogen].InteractPrimary");
            run.Wait(2f);
            Assert.Equal("DeckYourDeck", SceneManager.GetActiveScene().name);
            // activeText is the typer's full target text, so it can be checked before the typing
            // on screen has finished.
            Assert.Equal("The cryogen room is sealed, Captain.", Get<string>(Game.FindNamed("ScTextTyper[textTyper]", out _), "activeText"));
            ClickThrough(run);

            // a locked scene: the elevator refuses it too
            ScGeneralText sealedText = Asset<ScQuestData>(run, "quest_013").GetQuestDialogue("DoorCryogen");
            // A whole scene can be locked on its own, here with the quest's text for the cryogen
            // door, separately from the door locks.
            scenes.LockScene("RoomVehicleBay", sealedText);
            run.Call("ScDoorElevator[ElevatorDoor].InteractPrimary");
            run.Wait(1f);
            // The elevator checks scene locks too, so the vehicle bay cannot be chosen while
            // RoomVehicleBay is locked.
            Assert.False(run.Get<ScWndElevator>().CanGoToScene("RoomVehicleBay"));
            CloseAll(run);
            Assert.Equal("DeckYourDeck", SceneManager.GetActiveScene().name);

            // Unlocking the door alone is enough to enter RoomCryogen; the scene lock set above is
            // on the vehicle bay.
            scenes.UnlockDoor("DoorCryogen");
            Go(run, "ScDoorStandardClick[DoorCryogen].InteractPrimary", "RoomCryogen");
            Assert.Equal("DoorCryogen", scenes.GetDoor());
        }

        // ---------------------------------------------------------------- navigation between planets

        [Fact]
        public void CourseSetAtTheCaptainsChairBurnsFuelAndArrivesTheNextDay()
        {
            var run = StartDay();
            ScLocationManager locations = ScGameManager.Instance.GetLocationManager();
            // The desert planet is unlocked before the player leaves the room; the departure then
            // targets ScWndNavigationLocation2.
            locations.UnlockLocation(Asset<ScLocationData>(run, "location_3"));
            Go(run, "ScDoorStandard[DoorYourRoom].InteractPrimary", "DeckYourDeck");
            ClosePopUps(run);
            OpenNavigation(run);
            run.Call("ScWndNavigationPlanet[ScWndNavigationLocation2].ClickAction");
            run.Wait(1f);
            run.Call("ScWndNavigationOverlay.ConfirmDeparture");
            Choose(run, 2);
            // The take-off cinematic ends by returning to the deck, with the player placed at the
            // chair's spawn point.
            Assert.True(run.game.WaitUntil(() => In("DeckYourDeck"), 30f)); // after the take-off cinematic
            ScPlayerController player = ScGameManager.Instance.GetPlayerController(); // seated in the captain's chair
            Assert.Equal("CaptnChairSpawn", ScGameManager.Instance.GetSceneManager().GetDoor());
            Assert.Equal(PlayerState.SitCaptain, player.GetCurrentState());
            Assert.Equal(GameObject.Find("CaptainsChair").transform.position, player.transform.position);

            ScNavigationSave nav = locations.GetNavigationSave();
            Assert.Equal(30f, Stat(PlayerStat.Fuel)); // 50 - fuelRequired 20
            // The ship is in transit: the current location stays the old one until arrival, and
            // the destination waits as the next location.
            Assert.Equal("location_0", nav.GetCurLocationID());
            Assert.Equal("location_3", nav.GetNextLocationID());
            // Arrival is set for day 2, the day after departure.
            Assert.Equal(2, nav.GetArrivalDate());
            Assert.Contains("Cine_TakeOff", Get<List<string>>(ScTrackerManager.Instance.GetTrackerSave(), "cinesComplete"));

            // Ends one day directly, without the bed's question.
            run.Call("ScEndOfDayManager.EndCurrentDay", "1");
            Assert.True(run.game.WaitUntil(() => Window() == "endOfDaySummary", 30f));
            run.Call("ScUIManager.CloseWindow");
            // Both conditions are awaited together: the room is entered while the date turns, and
            // the arrival is handled as the new day starts.
            Assert.True(run.game.WaitUntil(() => In("RoomYourRoom") && ScGameManager.Instance.GetCalendarManager().GetDate() == 2, 60f));
            ScLocationSave desert = locations.GetCurLocationSave();
            Assert.Equal("location_3", desert.locationData.saveID);
            Assert.Equal(1, desert.GetVisitCount());
            // Arriving counts one visit and unlocks that visit's content id.
            Assert.Equal(new[] { "visitdesert_013" }, Get<List<string>>(desert, "visitUpdates")); // the visit's content unlocked
        }

        [Fact]
        public void DepartureIsRefusedWithoutEnoughFuelAndGreyToUtopiaIsAnInstantSwitch()
        {
            var run = OnDeck();
            ScLocationManager locations = ScGameManager.Instance.GetLocationManager();
            // Fuel 50 - 45 = 5, below the 20 that this course requires, so the departure must be
            // refused.
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Fuel, -45f);
            OpenNavigation(run);
            run.Call("ScWndNavigationPlanet[ScWndNavigationLocation2].ClickAction");
            run.Wait(1f);
            run.Call("ScWndNavigationOverlay.ConfirmDeparture");
            Choose(run, 2);
            // A refused departure spends nothing and keeps the current location.
            Assert.Equal(5f, Stat(PlayerStat.Fuel));
            Assert.Equal("location_1", locations.GetNavigationSave().GetCurLocationID());
            Assert.Equal("Not enough fuel.", Get<string>(Game.FindNamed("ScTextTyper[messageTyper]", out _), "activeText"));
            CloseAll(run);

            OpenNavigation(run);
            run.Call("ScWndNavigationPlanet[ScWndNavigationLocation1].ClickAction");
            // The Utopia switch burns no fuel (still 5) and counts a visit at location_2, while
            // the next location resets to location_0.
            Choose(run, 2);
            Assert.Equal("location_2", locations.GetCurLocationSave().locationData.saveID);
            Assert.Equal("location_0", locations.GetNavigationSave().GetNextLocationID());
            Assert.Equal(5f, Stat(PlayerStat.Fuel));
            Assert.Equal(1, locations.GetCurLocationSave().GetVisitCount());
        }

        [Fact]
        public void FuelDepositTakesTheHeldFuelCellsAndRefusesOtherItems()
        {
            var run = OnDeck();
            run.Call("ScFuelDeposit.InteractPrimary");
            run.Wait(1f);
            // With nothing held, the deposit only shows its default message and changes no fuel.
            Assert.Equal("textWindow", Window()); // the default message: hold a Fuel Cell
            CloseAll(run);

            Assert.True(ScInventoryManager.Instance.AddItemToInventory(Asset<ScItemData>(run, "item_503"), 3, TrackAction.Found, true));
            run.Call("ScPlayerEquippedManager.EquipSlot", "0");
            run.Call("ScFuelDeposit.InteractPrimary");
            // The deposit happens on the clip's event, not on the interaction itself, so the event
            // is fired by hand here.
            run.Call("ScPlayerAnimReceiver.ActionHit", "PutInto"); // the put-into clip's event
            run.Wait(0.5f);
            // Fuel went from 50 to 53 with three cells held, and none are left in the inventory:
            // all held cells are taken at once, one fuel each.
            Assert.Equal(53f, Stat(PlayerStat.Fuel));
            Assert.Equal(0, ScInventoryManager.Instance.AmountOfAnItemInInv(Asset<ScItemData>(run, "item_503"), false, null));
        }

        [Fact]
        public void ArrivalComesOnlyOnTheArrivalDateAndQuarter()
        {
            // A bare save object with no running game, so arrival rules are checked without
            // scenes.
            var nav = new ScNavigationSave();
            // Arguments are the arrival date, its quarter and the destination: day 3 of quarter 1.
            nav.SetNextLocation(3, 1, "location_3");
            Assert.Equal("location_0", nav.GetCurLocationID());
            // Both parts must match: day 2 is too early, and day 3 of quarter 2 is the wrong
            // quarter.
            Assert.False(nav.HaveArrived(2, 1));
            Assert.False(nav.HaveArrived(3, 2));
            Assert.True(nav.HaveArrived(3, 1));
            // Arrival moves the destination into the current location and resets the next location
            // to location_0.
            Assert.Equal("location_3", nav.GetCurLocationID());
            Assert.Equal("location_0", nav.GetNextLocationID());
            Assert.False(nav.HaveArrived(3, 1)); // once arrived, there is nothing more to arrive at
        }

        // ---------------------------------------------------------------- away missions

        [Fact]
        public void AwayShipFliesToBaseCampThenAnExploreLevelWhoseHiddenDoorAdvancesAndBackToTheShip()
        {
            var run = AtVehicleBayOverUtopia();
            CloseAll(run);
            ScLocationManager locations = ScGameManager.Instance.GetLocationManager();
            run.Call("ScDoorAwayShip[AwayShip].InteractPrimary");
            run.Wait(1f);
            Assert.Equal("awayShipWindow", Window());
            // The away ship first goes to the planet's base camp scene.
            Go(run, "ScWndAwayShip.TravelToBaseCamp", "LocationUtopiaCenter");

            run.Call("ScDoorAwayShip[AwayShip].InteractPrimary");
            run.Wait(1f);
            run.Call("ScWndAwayShip.OpenTabExplore");
            // The explore tab's checkpoint leads to the planet's first explore level, map level 0.
            Go(run, "ScWndAwayShipCheckpoint.ClickAction", "PlanetUtopia01");
            Assert.Equal(0, locations.GetCurrentPlanetMapLevel());
            Assert.NotNull(Game.FindNamed("ScDoorHiddenAdvance[AdvancePlanet]", out _)); // laid by the level's generator

            // The hidden door advances one level: map level 1 also becomes the highest level
            // reached and a new checkpoint.
            Go(run, "ScDoorHiddenAdvance[AdvancePlanet].InteractPrimary", "PlanetUtopia02");
            Assert.Equal(1, locations.GetCurrentPlanetMapLevel());
            Assert.Equal(1, locations.GetCurLocationSave().GetHighestLevelReached());
            Assert.True(locations.IsNewCheckpoint());
            Assert.True(run.game.WaitUntil(() => Window() == "textWindow", 10f)); // the new beacon's text
            ClickThrough(run);

            // the level's treasure chest gives its loot box by box, then (the planet's last level) the exploration pop-up
            int popUps = Get<IList>(ScNotificationManager.Instance, "unlockPopUpQueue").Count;
            run.Call("ScTreasureChest.InteractPrimary");
            run.Wait(1f);
            ClickThrough(run);
            // The chest gave three item_004 and one item_503; its treasure save for level 1 marks
            // it as collected.
            Assert.Equal(3, ScInventoryManager.Instance.AmountOfAnItemInInv(Asset<ScItemData>(run, "item_004"), false, null));
            Assert.Equal(1, ScInventoryManager.Instance.AmountOfAnItemInInv(Asset<ScItemData>(run, "item_503"), false, null));
            Assert.True(locations.GetCurLocationSave().GetTreasureSave(1).HasCollected());
            Assert.Equal(popUps + 1, Get<IList>(ScNotificationManager.Instance, "unlockPopUpQueue").Count);
            Assert.True(run.game.WaitUntil(() => Window() == "unlockPopUp", 5f)); // "planet explored"
            CloseAll(run);
            // A collected chest opens no window and gives nothing again, so the item_004 count
            // stays at 3.
            run.Call("ScTreasureChest.InteractPrimary"); // opened already: nothing more
            run.Wait(1f);
            Assert.Null(Window());
            Assert.Equal(3, ScInventoryManager.Instance.AmountOfAnItemInInv(Asset<ScItemData>(run, "item_004"), false, null));

            run.Call("ScDoorAwayShip[AwayShip].InteractPrimary");
            run.Wait(1f);
            run.Call("ScWndAwayShip.TravelToShip");
            // Returning to the ship asks first; option 2 confirms, and the player arrives at the
            // away ship's door in the vehicle bay.
            Choose(run, 2);
            Assert.True(run.game.WaitUntil(() => In("RoomVehicleBay"), 30f));
            Assert.Equal("AwayShip", ScGameManager.Instance.GetSceneManager().GetDoor());
        }

        [Fact]
        public void CheckpointsStayClosedUntilExploringIsUnlockedAndTheLastLevelCompletesThePlanet()
        {
            var run = OnDeck();
            ScLocationManager locations = ScGameManager.Instance.GetLocationManager();
            // Switches planets directly, without navigation and without unlocking exploring for
            // location_2.
            locations.SwitchPlanets(Asset<ScLocationData>(run, "location_2"));
            run.Call("ScDoorElevator[ElevatorDoor].InteractPrimary");
            run.Wait(1f);
            run.Call("ScWndElevator.UseElevator", "1");
            Assert.True(run.game.WaitUntil(() => In("RoomVehicleBay"), 30f));
            CloseAll(run);
            run.Call("ScDoorAwayShip[AwayShip].InteractPrimary");
            run.Wait(1f);
            var list = run.Get<ScWndAwayShipTabList>();
            Assert.True(Get<ScSelectableUI>(list, "baseCampBtn").gameObject.activeSelf);
            // Exploring is not unlocked here, so the away ship's list shows the base camp button
            // but hides the checkpoints button.
            Assert.False(Get<ScSelectableUI>(list, "checkpointsBtn").gameObject.activeSelf);
            CloseAll(run);

            int popUps = Get<IList>(ScNotificationManager.Instance, "unlockPopUpQueue").Count;
            locations.SetMapLevel(1); // level 0 of 2
            locations.CheckForExplorationComplete();
            // Below the last level, the check queues no pop-up: the count is unchanged.
            Assert.Equal(popUps, Get<IList>(ScNotificationManager.Instance, "unlockPopUpQueue").Count);
            locations.SetMapLevel(2); // the last explore level (the chain's ceiling, 1)
            locations.CheckForExplorationComplete();
            // At the last level the same check queues exactly one pop-up.
            Assert.Equal(popUps + 1, Get<IList>(ScNotificationManager.Instance, "unlockPopUpQueue").Count);
        }

        [Fact]
        public void RelicRefusesAnEmptyHandAndTakesAPieceWhichQueuesTheRelicCinematic()
        {
            var run = AtBaseCamp();
            // Interacting with an empty hand plays the fail clip first, so the text window is
            // waited for rather than expected at once.
            run.Call("ScRelicObj.InteractPrimary"); // nothing held: the fail clip, then its text
            Assert.True(run.game.WaitUntil(() => Window() == "textWindow", 5f));
            Assert.Equal("The relic hums, but nothing happens.", Get<string>(Game.FindNamed("ScTextTyper[textTyper]", out _), "activeText"));
            ClickThrough(run);

            var piece = Asset<ScItemData>(run, "item_520");
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(piece, 1, TrackAction.Found, true));
            run.Call("ScPlayerEquippedManager.EquipSlot", "0");
            run.Call("ScRelicObj.InteractPrimary");
            // Placing the piece takes it from the inventory and adds Cine_Relic to the cinematic
            // saves.
            Choose(run, 2); // "Place the relic piece?" Yes
            Assert.Equal(0, ScInventoryManager.Instance.AmountOfAnItemInInv(piece, false, null));
            Assert.True(ScGameManager.Instance.GetCinematicManager().GetCineSaveList().ContainsKey("Cine_Relic"));
        }

        // all five pieces in (as ScRelic.Start unlocks them from the saved count): the relic's portal takes the player through
        // its door (to the vehicle bay: the past planet's scene is not in the snapshot) and the ship to the Grey Planet
        [Fact]
        public void AFullRelicOpensThePortalWhichSwitchesThePlanet()
        {
            var run = AtBaseCamp();
            // Unlocks the five pieces directly, as if five had been placed.
            run.Call("ScRelicObj.UnlockRelicPieces", "5");
            run.Call("ScRelicObj.InteractPrimary");
            run.Wait(1f);
            Assert.Equal("The relic glows. Step through to the past?", Get<string>(Game.FindNamed("ScTextTyper[textTyper]", out _), "activeText"));
            Choose(run, 2);
            // The portal ends in the vehicle bay and the navigation save now has location_1 as the
            // current location.
            Assert.True(run.game.WaitUntil(() => In("RoomVehicleBay"), 30f));
            Assert.Equal("location_1", ScGameManager.Instance.GetLocationManager().GetNavigationSave().GetCurLocationID());
        }

        // the spaceboard (upgrade_39) at its station on the deck: the player mounts it by a click, rides and leaves it, finds
        // it where it was left after going through a door and back, and the station calls it back
        [Fact]
        public void SpaceboardIsMountedAtItsStationRiddenLeftWhereDismountedAndRecalled()
        {
            var run = StartDay();
            // Buying the upgrade alone does not bring the board; running the day's upgrade advance
            // by one day delivers it now.
            run.Call("ScUpgradeManager.PurchaseUpgrade", "upgrade_39");
            Run(ScGameManager.Instance.GetUpgradeManager().AdvanceDayUpgrades(1));
            Go(run, "ScDoorStandard[DoorYourRoom].InteractPrimary", "DeckYourDeck");
            ScSpaceboardTracker tracker = ScGameManager.Instance.GetPlayerController().GetSpaceboardTracker();
            // The board starts at its station, at x = -1 on the deck.
            Assert.Equal(-1f, tracker.GetSpaceboardObj().transform.position.x, 3); // at its station

            WorldJobsTests.Walk(run, "-1,1", 0.4f);
            WorldJobsTests.Click(run, "ScSpaceboard(Clone)");
            // Clicking the board mounts it, switching the player into spaceboard mode.
            Assert.Equal(PlayerMode.Spaceboard, ScGameManager.Instance.GetPlayerController().GetPlayerMode());
            Assert.True(tracker.IsPlayerOnBoard());
            WorldJobsTests.Walk(run, "1,0", 0.15f);
            WorldJobsTests.Click(run, "-4,-3"); // a press on nothing steps off
            Assert.Equal(PlayerMode.Standard, ScGameManager.Instance.GetPlayerController().GetPlayerMode());
            Vector3 left = tracker.GetBoardPos();
            Assert.Equal("DeckYourDeck", tracker.GetCurrentScene());
            // Riding right moved the board past x = 0; the tracker keeps where it was left and in
            // which scene.
            Assert.True(left.x > 0f);

            WorldJobsTests.Click(run, "DoorYourRoom");
            Assert.True(run.game.WaitUntil(() => In("RoomYourRoom"), 30f));
            WorldJobsTests.Click(run, "DoorYourRoom");
            Assert.True(run.game.WaitUntil(() => In("DeckYourDeck"), 30f));
            ScSpaceboard board = tracker.GetSpaceboardObj(); // spawned by the deck where it was left
            // The board is placed again where it was left, at the same x, after a round trip
            // through the room door.
            Assert.Equal(left.x, board.transform.position.x, 3);
            WorldJobsTests.Walk(run, "-1,1", 0.3f);
            WorldJobsTests.Click(run, "SpaceboardStation");
            Assert.Equal("Recall the spaceboard to its station?", Get<string>(Game.FindNamed("ScTextTyper[textTyper]", out _), "activeText"));
            Choose(run, 2);
            // Recall returns the board to its station at x = -1, even though it was left
            // elsewhere.
            Assert.True(ScGameManager.Instance.GetPlayerController().IsSpaceboardAtStation());
            Assert.Equal(-1f, board.transform.position.x, 3);
        }

        // ---------------------------------------------------------------- microbes

        // the base camp of Utopia, where one microbe (item_500, a Good one) lives on the walkable tile
        internal static GameRun AtBaseCamp()
        {
            var run = AtVehicleBayOverUtopia();
            CloseAll(run);
            run.Call("ScDoorAwayShip[AwayShip].InteractPrimary");
            run.Wait(1f);
            Go(run, "ScWndAwayShip.TravelToBaseCamp", "LocationUtopiaCenter");
            return run;
        }

        // the equipped detector, used with a click
        static void UseDetector(GameRun run)
        {
            // Points the mouse at 4,4 before clicking, the same target on every use.
            run.game.Execute("mouse 4,4");
            run.Wait(0.2f);
            run.game.Execute("press Player/PrimaryAction");
            run.Wait(0.1f);
            run.game.Execute("release Player/PrimaryAction");
        }

        static ScMicrobeRhythmMain FindMicrobe(GameRun run)
        {
            // Exactly one microbe must be present before the detector is used.
            Assert.Equal(1, ScGameManager.Instance.GetMicrobeManager().GetMicrobeCount());
            // the player, at the shuttle, stands on the microbe (its collider on the Water layer that the detector's ray looks at)
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(Asset<ScItemData>(run, "item_387"), 1, TrackAction.Found, true));
            run.Call("ScPlayerEquippedManager.EquipSlot", "0");
            UseDetector(run);
            // The rhythm game's main object appears first; its startPlaying flag marks that the
            // game has actually begun.
            Assert.True(run.game.WaitUntil(() => run.Get<ScMicrobeRhythmMain>() != null && Get<bool>(run.Get<ScMicrobeRhythmMain>(), "startPlaying"), 20f));
            // Finding the microbe takes it out of the level's count, from 1 to 0.
            Assert.Equal(0, ScGameManager.Instance.GetMicrobeManager().GetMicrobeCount());
            // the detector's clip counted the microbes as it started: a find queues no "No microbes here."
            Assert.DoesNotContain(Get<ScGeneralText>(ScNotificationManager.Instance, "noMicrobesNotify"), Get<List<ScGeneralText>>(ScNotificationManager.Instance, "notifyQueue"));
            return run.Get<ScMicrobeRhythmMain>();
        }

        [Fact]
        public void MicrobeWonInTheRhythmGameGivesASuperSampleAndTheBoardsReward()
        {
            var run = AtBaseCamp();
            ScMicrobeRhythmMain game = FindMicrobe(run);
            // the pulse shrinks from its starting scale to the Perfect ring (0.9-1.09): on the beat, a perfect hit fills the DNA bar at once
            Assert.True(run.game.WaitUntil(() => Get<Transform>(run.Get<ScMicrobeRhythmPulse>(), "localPulseTransform").localScale.x < 1.05f, 5f));
            run.game.Execute("press Player/PrimaryAction");
            run.Wait(0.1f);
            run.game.Execute("release Player/PrimaryAction");
            // A single press on the beat counted as one perfect hit.
            Assert.Equal(1f, Get<float>(game, "perfectHits"));
            // After the win, the reward text opens and the scene count settles at three, the same
            // count the escape test waits for.
            Assert.True(run.game.WaitUntil(() => Window() == "textWindow" && SceneManager.sceneCount == 3, 20f));
            ClickThrough(run);
            var super = Asset<ScItemData>(run, "item_501");
            Assert.Equal(1, ScInventoryManager.Instance.AmountOfAnItemInInv(super, false, null));
            // The recorded size for the group is above 900, the super-sample threshold, which is
            // why item_501 was given.
            Assert.True(Get<Dictionary<string, int>>(ScTrackerManager.Instance.GetTrackerSave(), "microbeRecordSize")["item_group_500"] > 900);

            // the board: the first catch reached microbeCount_001, its reward is claimed
            CloseAll(run);
            ScMicrobeGroupSave group = ScGameManager.Instance.GetMicrobeManager().GetMicrobeSingleSave("item_group_500");
            // The first catch completed microbeCount_001, which waits on the group save until its
            // reward is claimed.
            Assert.Equal("microbeCount_001", group.GetCompleteGoalID());
            ScUIManager.Instance.OpenWindow(global::Window.microbeBoard);
            run.Wait(1f);
            run.Call("ScWndMicrobeBoardBox.ClaimReward");
            Assert.True(run.game.WaitUntil(() => Window() == "textWindow", 10f));
            ClickThrough(run);
            // Claiming the board's reward gives five item_004 and clears the completed goal id to
            // an empty string.
            Assert.Equal(5, ScInventoryManager.Instance.AmountOfAnItemInInv(Asset<ScItemData>(run, "item_004"), false, null));
            Assert.Equal("", group.GetCompleteGoalID());
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(global::Window.microbeBoard), ScUIManager.Instance.currentWnd); // reopened after the reward
        }

        [Fact]
        public void MicrobeThatEscapesGivesNothing()
        {
            var run = AtBaseCamp();
            FindMicrobe(run);
            // no click: each pulse runs out as a miss until the microbe power is spent
            Assert.True(run.game.WaitUntil(() => SceneManager.sceneCount == 3 && !ScGameManager.Instance.GetGameControllerStat(GameControllers.MiniGame), 40f));
            run.Wait(1f);
            Assert.Equal(0, ScInventoryManager.Instance.AmountOfAnItemInInv(Asset<ScItemData>(run, "item_500"), false, null));
            Assert.Equal(0, ScInventoryManager.Instance.AmountOfAnItemInInv(Asset<ScItemData>(run, "item_501"), false, null));
            Assert.Null(Window());

            // the trip's location plate has closed: the detector, with no microbe left, shows its notice
            var text = Get<TMPro.TextMeshProUGUI>(run.Get<ScWidgetNotification>(), "notifyTyper.textUI");
            UseDetector(run);
            Assert.True(run.game.WaitUntil(() => text.text == "No microbes here.", 20f));
        }

        [Fact]
        public void ImpostersAreAwardedWithoutTheGameAndALowScoreGivesTheNormalSample()
        {
            var run = StartDay();
            ScMiniGameManager miniGames = ScGameManager.Instance.GetMiniGameManager();
            ScLoot[] table = Asset<ScLootTable>(run, "microbeLoot_013").GetEntireLootTable();
            // Loot at index 1 is an imposter: it is awarded at once, with a text window but no
            // rhythm game.
            miniGames.PrepMicrobeGame(table[1]); // item_502, a rock that looked like a microbe
            run.Wait(1f);
            // No mini-game scene was loaded: with MenuLoader loaded the count must be 3, without
            // it 2.
            Assert.Equal(1, SceneManager.sceneCount - (SceneManager.GetSceneByName("MenuLoader").isLoaded ? 2 : 1));
            Assert.Equal("textWindow", Window());
            ClickThrough(run);
            Assert.Equal(1, ScInventoryManager.Instance.AmountOfAnItemInInv(Asset<ScItemData>(run, "item_502"), false, null));

            miniGames.SetMiniGameLoot(table[0]);
            // A win scoring 500 with table[0] as the pending loot gives the normal sample
            // item_500, not the super sample item_501.
            miniGames.EndMiniGame(true, 500); // below superMicrobeThreshold 900
            run.Wait(1f);
            // The loot stays pending until the reward text is clicked through; only then is the
            // item added.
            Assert.Same(table[0], miniGames.GetPendingMiniGameLoot());
            ClickThrough(run);
            Assert.Equal(1, ScInventoryManager.Instance.AmountOfAnItemInInv(Asset<ScItemData>(run, "item_500"), false, null));
            Assert.Equal(0, ScInventoryManager.Instance.AmountOfAnItemInInv(Asset<ScItemData>(run, "item_501"), false, null));
        }

        // ---------------------------------------------------------------- combat

        // the first explore level of Utopia, where a Dust Crawler (enemy_013, 20 health) waits
        internal static GameRun OnExploreLevel()
        {
            var run = AtVehicleBayOverUtopia();
            CloseAll(run);
            run.Call("ScDoorAwayShip[AwayShip].InteractPrimary");
            run.Wait(1f);
            run.Call("ScWndAwayShip.OpenTabExplore");
            Go(run, "ScWndAwayShipCheckpoint.ClickAction", "PlanetUtopia01");
            return run;
        }

        // the laser pressed at the enemy (held to charge): its clip's fire event shoots when the button is let go
        internal static ScProjectile Shoot(GameRun run, float hold = 0.1f)
        {
            // Aims at the object named Enemy. The hold time sets the charge: 0.1 s gives a plain
            // shot, and the charged test holds 1.3 s.
            run.game.Execute("mouse Enemy");
            run.Wait(0.2f);
            run.game.Execute("press Player/PrimaryAction");
            run.Wait(hold);
            run.game.Execute("release Player/PrimaryAction");
            run.Wait(0.3f);
            // Only the player's shots count; enemy projectiles are filtered out. The one with the
            // least timePast is the newest, so an older shot still in flight is not picked. First
            // throws if no shot exists.
            ScProjectile shot = Object.FindObjectsOfType<ScProjectile>().Where(p => !(p is ScEnemyProjectile)).OrderBy(p => Get<float>(p, "timePast")).First();
            // Waits 0.6 s more so the shot reaches its target before the caller checks the enemy's
            // health.
            run.Wait(0.6f);
            return shot;
        }

        [Fact]
        public void LaserShotsKillTheEnemyWhichDropsItsLoot()
        {
            var run = OnExploreLevel();
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(Asset<ScItemData>(run, "item_79"), 1, TrackAction.Found, true));
            run.Call("ScPlayerEquippedManager.EquipSlot", "0");
            ScEnemyBhvr enemy = run.Get<ScEnemyBhvr>();
            // The Dust Crawler starts with 20 health.
            Assert.Equal(20f, enemy.GetEnemyCurrentHealth());

            Assert.Equal(10f, Shoot(run).GetProjectileDamageAmount());
            // A plain shot of 10 leaves 20 - 10 = 10, so the enemy is alive.
            Assert.Equal(10f, enemy.GetEnemyCurrentHealth()); // the laser gun's damage
            Assert.NotEqual(EnemyState.dead, enemy.GetEnemyState());
            // hit, it turns on the player and fires its shot back, which hurts as it reaches the player
            Assert.True(run.game.WaitUntil(() => Stat(PlayerStat.Health) < 100f, 5f));
            // Health 100 - 90 = 10: the enemy's return shot hits for 10.
            Assert.Equal(90f, Stat(PlayerStat.Health));
            run.Wait(1f);
            Assert.Equal(20f, Shoot(run, hold: 1.3f).GetProjectileDamageAmount()); // held: a charged shot
            // The charged shot's 20 is more than the 10 left, so the enemy dies.
            Assert.Equal(EnemyState.dead, enemy.GetEnemyState());
            run.Wait(1.5f);
            Assert.Equal(1, Get<Dictionary<string, int>>(ScTrackerManager.Instance.GetTrackerSave(), "enemiesDict")["enemy_013"]);
            var drops = Object.FindObjectsOfType<ScItemPickup>().Where(p => p.gameObject.scene.name == "PlanetUtopia01").ToList();
            // Two pickups lie in the level after the death.
            Assert.Equal(2, drops.Count);
            Assert.True(enemy == null); // the death clip's end removed it
        }

        [Fact]
        public void DamageIsHeldOffWhileImmuneAndNoHealthPassesThePlayerOut()
        {
            var run = OnExploreLevel();
            run.Call("ScPlayerController.DamageCharacter", "60", "Enemy", "1");
            run.Call("ScPlayerController.DamageCharacter", "60", "Enemy", "1"); // within the immunity time
            // 100 - 60 = 40: the second hit fell within the immunity window and took nothing.
            Assert.Equal(40f, Stat(PlayerStat.Health));
            run.Wait(1f);
            run.Call("ScPlayerController.DamageCharacter", "60", "Enemy", "1");
            // After a second, immunity is over: 40 - 60 would be -20, but health stops at 0.
            Assert.Equal(0f, Stat(PlayerStat.Health));
            // the pass-out clip's end: the exhausted cinematic plays at once, and its end ends the day
            Assert.True(run.game.WaitUntil(() => In("Cine_Exhausted"), 20f));
            Assert.True(run.game.WaitUntil(() => Window() == "endOfDaySummary", 30f));
        }

        // ---------------------------------------------------------------- holo-sim and library

        [Fact]
        public void ProgramAndBookPickedUpAreNewUntilSeenAndTheProgramLoadsItsScene()
        {
            var run = OnDeck();
            ScHoloSimSave holo = ScGameManager.Instance.GetHoloSimManager().GetHoloSimSave();
            // The program is not yet unlocked, so the console has nothing to run.
            Assert.False(holo.IsHoloSimProgramUnlocked("item_510"));
            run.Call("ScBtnOpenWindow[HoloSimConsole].ClickAction"); // the holo-sim console on the deck
            run.Wait(1f);
            Assert.Equal("holoSimWindow", Window());
            // Single asserts the console has exactly one option box, hidden until a program is
            // unlocked.
            ScWndHoloSimBox box = Get<List<ScWndHoloSimBox>>(run.Get<ScWndHoloSim>(), "holoSimOptions").Single();
            Assert.False(box.gameObject.activeSelf); // nothing to run yet
            CloseAll(run);

            Assert.True(ScInventoryManager.Instance.AddItemToInventory(Asset<ScItemData>(run, "item_510"), 1, TrackAction.Found, true));
            Assert.True(ScInventoryManager.Instance.AddItemToInventory(Asset<ScItemData>(run, "item_511"), 1, TrackAction.Found, true));
            // Picking up the program and the book only marks them as new; the book is not yet
            // unlocked in the library.
            Assert.True(holo.IsHoloSimProgramNew("item_510"));
            Assert.True(holo.IsLibraryContentNew("item_511"));
            // The new book also flags its library topic as having new subtopics.
            Assert.True(ScGameManager.Instance.GetHoloSimManager().NewSubtopicsAvailable(Asset<ScLibraryTopicData>(run, "libraryTopic_013")));

            run.Call("ScLibraryBookcase.InteractPrimary");
            run.Wait(1f);
            Assert.Equal("libraryWindow", Window());
            run.Call("ScWndLibraryBox.ClickAction");
            run.Wait(1f);
            Assert.Equal("The ship's route passes three planets. Each has its own sky.", Get<TMPro.TextMeshProUGUI>(run.Get<ScWndLibraryOverlay>(), "bodyText").text);
            Assert.True(holo.IsLibraryContentUnlocked("item_511"));
            // Opening the book unlocks it and clears its new flag in the same step.
            Assert.False(holo.IsLibraryContentNew("item_511"));
            CloseAll(run);

            run.Call("ScBtnOpenWindow[HoloSimConsole].ClickAction");
            run.Wait(1f);
            Assert.True(box.gameObject.activeSelf); // the Beach Program, whose scene is the crew quarters
            run.Call("ScWndHoloSimBox.ClickAction");
            // Choosing the program sets the holo-sim loading transition before the scene change
            // begins.
            Assert.Equal(LoadingScreens.HoloSim, Get<LoadingScreens>(ScGameManager.Instance.GetSceneManager(), "loadingTransition"));
            Assert.True(run.game.WaitUntil(() => In("RoomCryogen"), 30f));
            Assert.Equal("HoloSimSpawnPoint", ScGameManager.Instance.GetSceneManager().GetDoor());
            // Running the program clears its new flag.
            Assert.False(holo.IsHoloSimProgramNew("item_510"));
        }
    }
}
