using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

/// <summary>
/// Keeps one ScLocationSave per location, keyed by saveID, plus the previous, current and next
/// saves and the current map level of the planet.
/// </summary>
public class ScLocationManager : MonoBehaviour, IManager
{
    /// <summary>
    /// These IDs must match saveIDs of assets in allLocations. SetUpLocations indexes the
    /// dictionary with them and throws if either is missing.
    /// </summary>
    public static string SPACE_ID { get { return "location_0"; } }
    public static string GREY_PLANET_ID { get { return "location_1"; } }

    [SerializeField]
    private ScLocationData[] allLocations;
    [SerializeField]
    private ScHudLocationIcon locationIconHud;
    [SerializeField]
    private ScCinematicData cineTakeOff;
    [SerializeField]
    private ScEmailData newPlanetInventoryEmail;
    
    /// <summary>
    /// -1 means before the first map level. IncreasePlanetExploreLevel moves the level up before it
    /// is used as an index into planetLevel.
    /// </summary>
    private int curExplorationLevel = -1;
    private bool newExploreLevel;
    private ScNavigationSave navSave;
    private Dictionary<string, ScLocationSave> locationSaveDict = new Dictionary<string, ScLocationSave>();
    private ScLocationSave previousLocationSave;
    private ScLocationSave curLocationSave;
    private ScLocationSave nextLocationSave;
    private SpaceBackground curSpaceBackground;
    private AmbientState ambientStateRelicDeliver = AmbientState.NightOnly;

    private ScCalendar calendar;
    private ScCinematicManager cineManager;
    private ScStoreManager storeManager;
    private ScEmailManager emailManager;
    private ScQuestManager questManager;
    private ScMapManager mapManager;

    public ScNavigationSave GetNavigationSave()
    {
        return navSave;
    }

    public Dictionary<string, ScLocationSave> GetLocationSaveDict()
    {
        return locationSaveDict;
    }

    public ScLocationSave GetPreviousLocation()
    {
        return previousLocationSave;
    }

    public ScLocationSave GetCurLocationSave()
    {
        return curLocationSave;
    }

    public ScLocationSave GetNextLocationSave()
    {
        return nextLocationSave;
    }

    public SpaceBackground GetSpaceBackground()
    {
        return curSpaceBackground;
    }
    
    public ScLocationData[] GetAllLocations()
    {
        return allLocations;
    }

    public AmbientState GetRelicDeliveryAmbienceState()
    {
        return ambientStateRelicDeliver;
    }

    //<Debug> for QA team
    public void DebugSetLocation(ScLocationData locationToSet)
    {

        // -1 is set when not set to anything specific
        int originalExploreLevel = curExplorationLevel;

        // clean up current level being travelled away from
        ScLocationData toDelete = curLocationSave.locationData;
        mapManager.DeleteMapTiles(toDelete.GetSceneName());

        // starting the change here
        navSave.SetNextLocation(calendar.GetDate(), calendar.GetQuarter(), locationToSet.saveID);
        // StartCoroutine runs AdvanceDayNavigation up to its first yield right away, so the
        // arrival is handled before this method returns.
        StartCoroutine(AdvanceDayNavigation()); // needed to modify planetMap

        if (originalExploreLevel != -1)
        {
            curExplorationLevel = originalExploreLevel;
        }

        curExplorationLevel = originalExploreLevel;

    }

    public void DebugUnlockAllChainContent()
    {
        // when you switch planets and start an expedition,
        // you will have the earliest unlocked starting point for that planet

        ScPlanetExploreChain chainToPick = curLocationSave.locationData.DebugGetLastExploreChain();  // always getting the highest chain
        // If the location has no chains, this passes null and nothing is unlocked.
        UnlockNewExplorationLevels(chainToPick);
    }
    //</Debug>

    public void SetUpManager()
    {
        calendar = ScGameManager.Instance.GetCalendarManager();
        cineManager = ScGameManager.Instance.GetCinematicManager();
        storeManager = ScGameManager.Instance.GetStoreManager();
        emailManager = ScGameManager.Instance.GetEmailManager();
        questManager = ScGameManager.Instance.GetQuestManager();
        mapManager = ScGameManager.Instance.GetMapManager();
        // This must run after the managers above are fetched, because location defaults use the
        // calendar and the email manager.
        SetUpLocations();
    }

    // should only be used by LoadingManager
    // for setting up the locations based on loaded Content
    public void SetUpLocations()
    {
        // All saves must exist before the defaults run. Space is applied first and the grey planet
        // last, so the grey planet ends up as both the current and the previous location.
        navSave = new ScNavigationSave();
        // you want to set up all the data

        foreach (ScLocationData loc in allLocations)
        {
            // Dictionary.Add throws if two assets share a saveID.
            CreateNewLocationSave(loc);
        }

        ScLocationSave spacelocation = locationSaveDict[SPACE_ID];
        SetDefaultsForLocation(spacelocation);

        ScLocationSave pastPlanetLocation = locationSaveDict[GREY_PLANET_ID];
        previousLocationSave = pastPlanetLocation;
        SetDefaultsForLocation(pastPlanetLocation);
    }

    /// <summary>
    /// The loaded dictionary replaces the one built at setup. locationData is not serialized, so
    /// every loaded save is linked to its asset again. Locations missing from the save get new
    /// saves.
    /// </summary>
    public IEnumerator LoadSave(ScPlayerSave playerSave)
    {
        // load save data
        navSave = playerSave.GetNavigationSave();
        locationSaveDict = playerSave.GetLocationSaveDict();

        // load data from the content master
        for (int i = 0; i < allLocations.Length; i++)
        {
            string locKey = allLocations[i].saveID;  // updated when JSON is loaded

            if (locationSaveDict.ContainsKey(locKey))
            {
                locationSaveDict[locKey].SetLocationDataRef(allLocations[i]);
            }
            else
            {
                CreateNewLocationSave(allLocations[i]);
            }

        }

        
        ScUIManager.Instance.GetWindowBhvr(Window.navigation).SetUpWindow();

        // The navigation IDs from the loaded save must exist in the dictionary, or the lookups in
        // UpdateLocations throw.
        UpdateLocations();        
        CheckForArrivalNotification();

        yield return null;
    }


    private void CreateNewLocationSave(ScLocationData newLocation)
    {
        newLocation.SetUpLocationData();
        ScLocationSave newLocSave = new ScLocationSave(newLocation);
        locationSaveDict.Add(newLocation.saveID, newLocSave);
    }

    private void UpdateLocations()
    {
        // update cur location:
        curLocationSave = locationSaveDict[navSave.GetCurLocationID()];

        // update future location
        nextLocationSave = locationSaveDict[navSave.GetNextLocationID()];

        UpdateLocationHud();

        // In TravelComplete this runs before ArrivedAtLocation, so the first real arrival sends
        // the email. In SetDefaultsForLocation the visit is counted first, so no email is sent.
        if (curLocationSave.GetVisitCount() == 0)
        {
            emailManager.AddEmail(newPlanetInventoryEmail);
        }
    }

    // when the day advances -- also used to set up the general times of day
    public IEnumerator AdvanceDayNavigation()
    {
        // This is set before the arrival check, so after arriving "previous" is the location that
        // was left.
        previousLocationSave = curLocationSave;
        UpdateLocationHud();

        // time to set up new planet
        if (navSave.HaveArrived(calendar.GetDateInternal(), calendar.GetQuarter()))
        {
            TravelComplete();
        }

        yield return null;
    }

    public void TravelComplete()
    {
        UpdateLocations();
        curLocationSave.ArrivedAtLocation();
        // This runs after the visit is counted, so visit requirements see the new count.
        UnlockNewVisitContent();

        // tracker
        ScTrackerManager.Instance.LocationArrived(curLocationSave.locationData);

        // setting to the first level
        SetMapLevel(0);

        CheckForArrivalNotification();
    }

    public void SwitchPlanets(ScLocationData locationToSwitch)
    {
        // clean up current level being travelled away from
        ScLocationData toDelete = curLocationSave.locationData;
        mapManager.DeleteMapTiles(toDelete.GetSceneName());

        int originalDate = calendar.GetDate();
        int originalQuarter = calendar.GetQuarter();

        // starting the change here
        navSave.SetNextLocation(originalDate, originalQuarter, locationToSwitch.saveID);
        // The arrival date is now, so the switch completes with no travel days. No arrival
        // notification is raised here.
        navSave.HaveArrived(originalDate, originalQuarter);
        UpdateLocations();
        curLocationSave.ArrivedAtLocation();
        UnlockNewVisitContent();

        ScTrackerManager.Instance.LocationArrived(curLocationSave.locationData);

        // setting to the first level
        SetMapLevel(0);
    }
    public void SetDefaultsForLocation(ScLocationSave locationDefault)
    {
        int originalDate = calendar.GetDate();
        int originalQuarter = calendar.GetQuarter();

        // defaults to Space
        navSave.SetNextLocation(originalDate, originalQuarter, locationDefault.locationData.saveID);
        navSave.HaveArrived(originalDate, originalQuarter);
        locationDefault.SetDiscovered();
        // The visit is counted before UpdateLocations, so the new-planet email is skipped for
        // default locations.
        locationDefault.ArrivedAtLocation();
        UpdateLocations();
        UnlockNewVisitContent();

        ScTrackerManager.Instance.LocationArrived(curLocationSave.locationData);

        // setting to the first level
        SetMapLevel(0);
    }

    public void CheckForArrivalNotification()
    {
        if (navSave.GetArrivalDate() == calendar.GetDateInternal() && navSave.GetArrivalQuarter() == calendar.GetQuarter())
        {
            ScNotificationManager.Instance.AddNotification(curLocationSave.GetLocationAnnouncement(), curLocationSave.GetLocationSprite(), false);
            ScNotificationManager.Instance.CancelNotificationDay();
        }
    }

    // any content that is based on visits, like commercial texts
    public void UnlockNewVisitContent()
    {
        curLocationSave.UnlockNewVisitUpdates();

        // an explore chain takes priority over visit count
        ScPlanetExploreChain chainToPick = curLocationSave.locationData.GetHighestExplorationChain(curLocationSave);
        UnlockNewExplorationLevels(chainToPick);        
    }

    public void UnlockNewExplorationLevels(ScPlanetExploreChain highestExploreChain)
    {
        // The ceiling is only ever raised, and a chain with an equal or lower ceiling does
        // nothing. For example, with level 3 reached and a new ceiling of 6, the reached level is
        // recorded as 4 and the map level then drops back to -1.
        if (highestExploreChain != null && highestExploreChain.GetExploreCeiling() > curLocationSave.GetExploreCeiling())
        {
            curLocationSave.IncreaseExploreCeiling(highestExploreChain.GetExploreCeiling());

            curExplorationLevel = curLocationSave.GetHighestLevelReached();
            IncreasePlanetExploreLevel();
            SetMapLevel(0);
            // This relies on the Unity object bool check, so the email is only added when the
            // asset is assigned.
            if (highestExploreChain.GetExploreEmail()) emailManager.AddEmail(highestExploreChain.GetExploreEmail());
        }
    }

    // This one used when pop up reward is given, when planet has not been discovered
    public void UnlockLocation(ScLocationData locationToUnlock)
    {

        // location setup
        locationSaveDict[locationToUnlock.saveID].NowUnlocked();

        // tracker
        ScTrackerManager.Instance.LocationUnlocked(locationToUnlock);


        // graphic depending on planet, check for utopia and if so, it automatically travel to it and make the pop up later - from the ending scene
        if (locationToUnlock.GetLocation() != Location.utopia)
        {
            ScLocationSave curLoc = GetLocationSave(locationToUnlock);
            ScNotificationManager.Instance.AddUnlockPopUp(curLoc.GetLocationSprite(), locationToUnlock.GetUnlockText());

            // The ambience at unlock time is stored for the relic delivery.
            if (ScGameManager.Instance.GetAmbienceController().IsAmbienceNight())
            {
                ambientStateRelicDeliver = AmbientState.NightOnly;
            }
            else
            {
                ambientStateRelicDeliver = AmbientState.DayOnly;
            }
        }
        else
        {
            SwitchPlanets(locationToUnlock);
            PlanetDiscovered();
        }

    }

    public void SetPlanetToTravelTo(ScLocationData locationToTravelTo)
    {
        ScLocationData toDelete = curLocationSave.locationData;

        // subtract fuel
        ScPlayerStats.Instance.AdjustStat(PlayerStat.Fuel, -locationToTravelTo.GetFuelRequired());

        // x holds the arrival date and y holds the quarter.
        Vector3Int arrivalDate = calendar.GetFutureDate(locationToTravelTo.GetDaysToTravel()); 
        navSave.SetNextLocation(arrivalDate.x, arrivalDate.y, locationToTravelTo.saveID);
        // Only next and the HUD change here. The current location stays until arrival.
        UpdateLocations();
        SetSpaceBackground(SpaceBackground.Orbit);

        // add planet to calendar
        calendar.AddLocationArrivalToCalendar(locationToTravelTo, arrivalDate.x, arrivalDate.y);
        cineManager.AddCinematicToSaveList(cineTakeOff);

        // clean up level player is starting to travel away from.
        // we are using object Location because the planet menu is hidden behind the teleport already.
        mapManager.DeleteMapTiles(toDelete.GetSceneName());


    }

    public void PlanetDiscovered()
    {
        curLocationSave.SetDiscovered();
        UpdateLocationHud();
    }

    public int GetRemainingDayToNextLoc()
    {
        return calendar.GetDaysRemainingToFutureDate(navSave.GetArrivalDate(), navSave.GetArrivalQuarter());
    }

    /// <summary>
    /// This stores one below the requested level, because IncreasePlanetExploreLevel increments
    /// before the level is used. SetMapLevel(0) gives -1, and the next increase gives 0. A request
    /// above the level count is clamped: with 5 levels, a request of 7 gives 4.
    /// </summary>
    public void SetMapLevel(int checkpointLevel)
    {
        // this is the max count of checkpoints
        curExplorationLevel = checkpointLevel - 1;

        if (checkpointLevel > curLocationSave.locationData.GetPlanetLevelsCount())
        {
            // check data to ensure no errors were made, or if chained levels are accidentally set to a level above. 
            // to fix: increase checkpoint count by 1 for each new exploration chain you add
            Debug.LogWarning("K: You are trying to set this map to a higher level than the planet map data has. Setting the level to the last level settings.");
            curExplorationLevel = curLocationSave.locationData.GetPlanetLevelsCount() - 1;  // cannot go higher than maxLevel -1
        }
    }

    public void IncreasePlanetExploreLevel()
    {
        curExplorationLevel++;

        // Only a level above the saved maximum counts as new and is sent to the tracker.
        newExploreLevel = curLocationSave.IncreaseExploreLevel(curExplorationLevel);
        if (newExploreLevel)
        {
            ScTrackerManager.Instance.LocationExploreCheckpoint(curLocationSave.locationData, curExplorationLevel);
        }
    }    

    public bool IsCheckpoint()
    {
        // At -1 this index is out of range, so call it only after the level has been increased.
        return curLocationSave.locationData.GetPlanetLevel(curExplorationLevel).IsCheckpoint();
    }

    public bool IsNewCheckpoint()
    {
        return newExploreLevel;
    }

    public int GetCurrentPlanetMapLevel()
    {
        return curExplorationLevel;
    }


    public string GetPlanetMapNextScene()
    {
        // curExplorationLevel + 1 must still be below the planet's level count.
        return curLocationSave.locationData.GetPlanetScene(curExplorationLevel + 1);
    }

    public ScPlanetLevel GetActivePlanetMapLevel()
    {
        return curLocationSave.locationData.GetPlanetLevel(curExplorationLevel);
    }

    public bool LastLevelOfPlanet()
    {
        return curLocationSave.GetExploreCeiling() == curExplorationLevel;
    }

    public void UnlockExploring(ScLocationData locationToUse)
    {
        ScLocationSave currentLoc = GetLocationSave(locationToUse);
        currentLoc.UnlockExploring();
        ScNotificationManager.Instance.AddUnlockPopUp(currentLoc.GetLocationSprite(), locationToUse.GetUnlockExloreText());
    }

    public void CheckForExplorationComplete()
    {
        // This compares against the last chain's ceiling, or 2 when the location has no chains.
        if (curLocationSave.locationData.GetLastExploreLevelNumber() == curExplorationLevel)
        {
            ScNotificationManager.Instance.AddUnlockPopUp(curLocationSave.GetLocationSprite(), curLocationSave.locationData.GetUnlockExploreDoneText());
        }
    }

    // match whats on the HUD to the actual planet_current
    public void UpdateLocationHud()
    {
        locationIconHud.UpdateLocationHud(curLocationSave.GetLocationSprite(), curLocationSave.GetLocationTooltip(), GetRemainingDayToNextLoc());

        if (curLocationSave.locationData.GetLocation() == Location.space)
        {
            SetSpaceBackground(SpaceBackground.Warp);
        }
        else
        {
            SetSpaceBackground(SpaceBackground.Orbit);
        }
    }

    public void SetSpaceBackground(SpaceBackground bkgdToSet)
    {
        curSpaceBackground = bkgdToSet;
    }

    //<callback>
    public void DepartureComplete()
    {
        // made for that lone case where you travel to the Space location right after arriving at a planet
        ScTrackerManager.Instance.LocationDepartingFor(nextLocationSave.locationData);
    }

    //<relic pieces>
    public void IncreaseRelicPieceIndex()
    {
        navSave.IncreaseRelicPiecesIndex();

        // you can use the locationData that is collected
        ScLocationData deliveredPieceLoc = GetLocationByOrderIndex(navSave.GetRelicPiecesIndex());
        ScTrackerManager.Instance.RelicPiecedDelivered(deliveredPieceLoc);
        ScQuestData nextQuest = deliveredPieceLoc.GetQuestAfterRelicPiece();
        if (nextQuest != null)
        {
            questManager.AddQuest(nextQuest);
        }
    }
    

    //<cleanup code area>
    public ScLocationData GetLocationData(string locationID)
    {
        if (locationSaveDict.ContainsKey(locationID))
        {
            return locationSaveDict[locationID].locationData;
        }
        return null;
    }

    public ScLocationSave GetLocationSave(ScLocationData locationData)
    {
        if (locationSaveDict.ContainsKey(locationData.saveID))
        {
            return locationSaveDict[locationData.saveID];
        }

        Debug.LogWarning("K: You are requesting a location save that does not exist. Make sure the save gets set up at start: " + locationData);
        return null;
    }

    /// <summary>
    /// This is a linear scan, and the first location with a matching order index wins.
    /// </summary>
    public ScLocationData GetLocationByOrderIndex(int index)
    {
        for (int i = 0; i < allLocations.Length; i++)
        {
            if (allLocations[i].GetLocationOrderInSequence() == index)
            {
                return allLocations[i];
            }
        }

        Debug.LogWarning("K: Requesting a location by order index that does not exist. Looking for location: " + index);
        return null;
    }

    // convenient for the Utopia Hub flow chart, where only after completeing a mission will the telescope level take place
    public int GetCurLocationIndex()
    {
        return curLocationSave.locationData.GetLocationOrderInSequence();
    }

    #region can SaveAndLoad
    public bool IsLocationDiscovered(ScLocationData locData)
    {
        return GetLocationSave(locData).IsDiscovered();
    }

    public int GetHighestExploredLevelForLocation(ScLocationData locationData)
    {
        return GetLocationSave(locationData).GetHighestLevelReached();
    }
    #endregion
}
