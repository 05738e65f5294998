using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using Steamworks;
using Newtonsoft.Json;
using System.IO;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Linq;
using System.Runtime.Serialization;

public class ScGameManager : MonoBehaviour
{
    public static ScGameManager Instance
    {
        get;
        set;
    }

    public bool isLoading;
    public bool isSaving;
    public bool loadingSaveFiles;
    // used to reset npc dictionary
    public bool refreshPreloadScenes;

    [SerializeField]
    ScCinematicData firstCinematic;
    /// <summary>
    /// Keyed by file name (no folder). A null value marks a name that is reserved or not yet loaded
    /// but has no save data in memory.
    /// </summary>
    Dictionary<string, ScPlayerSave> allSaves = new();
    bool uiIsOpen;
    bool sceneIsLoading;
    bool playerInAction;
    bool cinematicPlaying;
    bool endOfDay;
    bool miniSequence;
    bool introFlow;
    bool inEvent;
    bool moveMode;
    // ui is also open when minigames are visible. Disables inventory swapping
    // See: OpenUiWindow. This was written when you could swap inventory items
    // in the UI windows.
    bool miniGame;
    bool liveSequence;

    int saveFormatVersion;
    string activeSaveFileName;
    string activeSaveDateCreated;

    string savePath;
    string tempSavePath;
    bool errorOnSave;
    ScErrorMessage errorOnSaveWrite;
    bool lowDiscSpaceError;
    List<ScErrorMessage> errorsOnLoad = new();
    List<string> errorMessages = new();

    [SerializeField]
    ScAchievementManager achievementManager;
    [SerializeField]
    ScAmbience ambienceController;
    [SerializeField]
    ScAnimalManager animalManager;
    [SerializeField]
    ScAudioManager audioManager;
    [SerializeField]
    ScBuildablesManager buildablesManager;
    [SerializeField]
    ScCalendar calendar;
    [SerializeField]
    ScConfinerUpdater cameraConfiner;
    [SerializeField]
    ScCinematicManager cinematicManager;
    [SerializeField]
    ScCollectionManager collectionManager;
    [SerializeField]
    ScContentUnlocker contentUnlocker;
    [SerializeField]
    ScCraftManager craftManager;
    [SerializeField]
    ScDebugManager debugManager;
    [SerializeField]
    ScEmailManager emailManager;
    [SerializeField]
    ScEnemyManager enemyManager;
    [SerializeField]
    ScEndOfDayManager endOfDayManager;
    [SerializeField]
    ScEventManager eventManager;
    [SerializeField]
    ScHoloSimManager holoSimManager;
    [SerializeField]
    ScItemDatabase itemDatabase;
    [SerializeField]
    ScInputManager inputManager;
    [SerializeField]
    ScInventoryManager inventoryManager;
    [SerializeField]
    ScMapManager mapManager;
    [SerializeField]
    ScMicrobeManager microbeManager;
    [SerializeField]
    ScMiniGameManager miniGameManager;
    [SerializeField]
    ScLocalizationManager localizationManager;
    [SerializeField]
    ScLocationManager locationManager;
    [SerializeField]
    ScNotificationManager notificationManager;
    [SerializeField]
    ScNPCManager npcManager;
    [SerializeField]
    ScPlayerController playerController;
    [SerializeField]
    ScPlayerCustomize playerCustomize;
    [SerializeField]
    ScPlayerRaycaster playerRaycaster;
    [SerializeField]
    ScPlayerStats playerStatsManager;
    [SerializeField]
    ScPostReleaseManager postReleaseManager;
    [SerializeField]
    ScQuestManager questManager;
    [SerializeField]
    ScSceneManager sceneManager;
    [SerializeField]
    ScSteamIntegration steamIntegration;
    [SerializeField]
    ScStoreManager storeManager;
    [SerializeField]
    ScTime timeManager;
    [SerializeField]
    ScTrackerManager trackerManager;
    [SerializeField]
    ScUIManager uiManager;
    [SerializeField]
    ScUpgradeManager upgradeManager;
    [SerializeField]
    ScWindowResize windowResize;    
    [SerializeField]
    ScSafeCharacterTableData safeCharacterTable;

    bool eventState;
    bool cineState;
    GameState gameState;
    ScSceneController curSceneController;

    // NOTE: Work on not having to do this ever
    public delegate void GameRunning();
    public event GameRunning GameRunningListeners;

    public delegate void GameStateChange();
    public event GameRunning GameStateChangeListeners;

    public delegate void UIOpen(bool isOpen);
    public event UIOpen UIOpenListeners;

    public delegate void NewDay();
    public event NewDay NewDayListeners;

    #region Getters

    // Used to get all managers from other scripts at any point during the game.
    // Each of these simply grabs the reference on the script you requested.
    public ScAchievementManager GetAchievementManager()
    {
        return achievementManager;
    }

    public ScAmbience GetAmbienceController()
    {
        return ambienceController;
    }

    public ScAnimalManager GetAnimalManager()
    {
        return animalManager;
    }

    public ScAudioManager GetAudioManager()
    {
        return audioManager;
    }

    public ScBuildablesManager GetBuildablesManager()
    {
        return buildablesManager;
    }

    public ScCalendar GetCalendarManager()
    {
        return calendar;
    }

    public ScConfinerUpdater GetCamConfinerUpdater()
    {
        return cameraConfiner;
    }

    public ScCinematicManager GetCinematicManager()
    {
        return cinematicManager;
    }

    // mini stack only
    public ScCollectionManager GetCollectionManager()
    {
        return collectionManager;
    }

    public ScCraftManager GetCraftManager()
    {
        return craftManager;
    }

    public ScDebugManager GetDebugManager()
    {
        return debugManager;
    }

    public ScEmailManager GetEmailManager()
    {
        return emailManager;
    }

    public ScEnemyManager GetEnemyManager()
    {
        return enemyManager;
    }

    public ScEndOfDayManager GetEndOfDayManager()
    {
        return endOfDayManager;
    }

    public ScEventManager GetEventManager()
    {
        return eventManager;
    }

    public ScHoloSimManager GetHoloSimManager()
    {
        return holoSimManager;
    }

    public ScMapManager GetMapManager()
    {
        return mapManager;
    }

    public ScMicrobeManager GetMicrobeManager()
    {
        return microbeManager;
    }

    public ScMiniGameManager GetMiniGameManager()
    {
        return miniGameManager;
    }

    public ScLocationManager GetLocationManager()
    {
        return locationManager;
    }

    public ScNPCManager GetNPCManager()
    {
        return npcManager;
    }

    public ScPlayerController GetPlayerController()
    {
        return playerController;
    }

    public ScPlayerCustomize GetPlayerCustomizationManager()
    {
        return playerCustomize;
    }

    public ScPlayerRaycaster GetPlayerRaycaster()
    {
        return playerRaycaster;
    }

    public ScPostReleaseManager GetPostReleaseManager()
    {
        return postReleaseManager;
    }

    public ScQuestManager GetQuestManager()
    {
        return questManager;
    }

    public ScSceneManager GetSceneManager()
    {
        return sceneManager;
    }

    public ScSteamIntegration GetSteamIntegration()
    {
        return steamIntegration;
    }

    public ScStoreManager GetStoreManager()
    {
        return storeManager;
    }

    public ScTime GetTimeManager()
    {
        return timeManager;
    }

    public ScUIManager GetUIManager()
    {
        return uiManager;
    }

    public ScUpgradeManager GetUpgradeManager()
    {
        return upgradeManager;
    }

    public ScWindowResize GetWindowResize()
    {
        return windowResize;
    }

    public ScSafeCharacterTableData GetSafeCharacterTable()
    {
        return safeCharacterTable;
    }

    public GameState GetGameState()
    {
        return gameState;
    }

    public Dictionary<string, ScPlayerSave> GetAllSaves()
    {
        return allSaves;
    }

    public int GetSaveCount()
    {
        return allSaves.Count;
    }

    public string GetActiveSaveName()
    {
        return activeSaveFileName;
    }

    public ScPlayerSave GetActiveSave()
    {
        // Requires an active save name. The value can still be null if that name was reserved but
        // never written.
        return allSaves[activeSaveFileName];
    }

    public ScSceneController GetSceneController()
    {
        return curSceneController;
    }
    #endregion

    #region Saving & Loading
    void Awake()
    {
        // make it so player prefs calls use the player #. note OnApplicationQuit is in player prefs manager
        ScPlayerPrefsManager.Initialize();
        // Destroy is deferred to the end of the frame. The first instance stays in Instance.
        if (Instance != null && Instance != this)
        {
            // destroy older scene objects
            Destroy(gameObject);
        }
        else
        {
            // set the new scene instance
            Instance = this;
        }

        SetUpSaveDirectories();
        SetUpManagers();
        CheckDiscSpace();
    }

    public void QuitApplication()
    {
        Application.Quit();
    }

    void SetUpSaveDirectories()
    {
        // IMPORTANT FOR STEAM CLOUD - mirror the file structure in the cloud that would be in Steam Game Documents so managers a ren't confused regardless of platform
        if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            Debug.Log("K: MAC OSX Player, version: " + debugManager.GetGameVersionNumber());

            // PERMANANT FIX: put the save folder in the correct spot, the MAC location is wrong. As of mid 2025 Steam Cloud is only supporting this fix, and not the match with the other two OS conventions
            string correctPath;
            string objetive = "com.RaltaRix.Little-Known-Galaxy";
            // When persistentDataPath contains the identifier, that trailing segment is cut off
            // and replaced with the folder path used for cloud sync. The cut assumes the
            // identifier sits at the end of the path. Otherwise the default path is kept.
            if (Application.persistentDataPath.Contains(objetive))
            {
                int removeIndex = Application.persistentDataPath.Length - objetive.Length;
                correctPath = Application.persistentDataPath.Substring(0, removeIndex);
                string toAdd = "RaltaRix/Little-Known Galaxy";
                correctPath = Path.Combine(correctPath, toAdd);
                Debug.Log("K: MAC directory override: " + correctPath + " OLD PATH: " + Application.persistentDataPath);
            }
            else
            {
                correctPath = Application.persistentDataPath;
            }
            savePath = Path.Combine(correctPath, "Saves");
        }
        else
        {
            Debug.Log("K: PC/Steam Deck Player, version: " + debugManager.GetGameVersionNumber());
            savePath = Path.Combine(Application.persistentDataPath, "Saves"); // Used for Steam Cloud compatibility - debug with Application.persistentDataPath - Application.streamingAssetsPath
        }
        Debug.Log("K: Save path location: " + savePath);
        tempSavePath = Path.Combine(Application.temporaryCachePath, "TempSave");
        Debug.Log("K: Temp cache path location: " + tempSavePath);

        // Every call resets this to 0, including the one made before each write, so new names
        // always end in "_000.json".
        saveFormatVersion = 0;
        if (!Directory.Exists(savePath))
        {
            Debug.Log("K: Directory not found. Creating persistent save path: " + savePath);
            Directory.CreateDirectory(savePath);
        }

        if (!Directory.Exists(tempSavePath))
        {
            Debug.Log("K: Directory not found. Creating temporary cache save path: " + tempSavePath);
            Directory.CreateDirectory(tempSavePath);
        }
    }

    void SetUpManagers()
    {
        inputManager.SetUpManager();
        debugManager.SetUpManager();

        localizationManager.SetUpManager();
        itemDatabase.SetUpManager();
        trackerManager.SetUpManager();
        inventoryManager.SetUpManager();
        notificationManager.SetUpManager();
        mapManager.SetUpManager();

        timeManager.SetUpManager();
        calendar.SetUpManager();
        audioManager.SetUpManager();
        buildablesManager.SetUpManager();
        animalManager.SetUpManager();
        cinematicManager.SetUpManager();
        craftManager.SetUpManager();
        enemyManager.SetUpManager();

        endOfDayManager.SetUpManager();
        miniGameManager.SetUpManager();
        microbeManager.SetUpManager();
        questManager.SetUpManager();
        storeManager.SetUpManager();
        contentUnlocker.SetUpContentUnlocker(); // Content unlocking changes store, localization, and story - has to be done after store, prior to location & scene
        locationManager.SetUpManager();
        sceneManager.SetUpManager();
        holoSimManager.SetUpManager();
        uiManager.SetUpManager();
        playerStatsManager.SetUpManager();
        npcManager.SetUpManager();
        achievementManager.SetUpManager();
        collectionManager.SetUpManager();
        upgradeManager.SetUpManager();
        emailManager.SetUpManager();
        eventManager.SetUpManager();
        postReleaseManager.SetUpManager();
    }

    public void CheckDiscSpace()
    {
        foreach (DriveInfo drive in DriveInfo.GetDrives())
        {
            // Check if the drive is ready (connected and available)
            if (drive.IsReady)
            {
                // Drops the trailing separator, e.g. "C:\" becomes "C:", so it can prefix-match
                // persistentDataPath.
                string driveName = drive.Name.Substring(0, drive.Name.Length - 1);
                if (drive.DriveType == DriveType.Fixed &&
                    Application.persistentDataPath.StartsWith(driveName))
                {
                    Debug.Log("K: Active drive match. Name: " + drive.Name + " Free Space: " + drive.AvailableFreeSpace + " Drive Type: " + drive.DriveType);
                    // The limit is 100,000,000 bytes. It only sets a warning flag, and saving
                    // still goes ahead.
                    if (drive.AvailableFreeSpace < 100000000) // Save files are ~1kb. 100MB kind of crazy. Happens mostly I would guess with low storage SD cards.
                    {
                        lowDiscSpaceError = true;
                        Debug.LogWarning("K: You have less than 100 MB of free disc space available. You may encounter saving issues if you continue.");
                    }
                }
            }
        }            
    }

    public void StartIntroSequence()
    {
        cinematicManager.AddCinematicToSaveList(firstCinematic);
        LoadFirstCutscene();
    }

    // first time load of the first cutscene only happens when disc is found empty
    // startOfDay cutscenes happen in checkForBeginDayCine
    void LoadFirstCutscene()
    {
        // these two are reversed for first load to prevent audio dip/rise and double music play
        TimeAndControls(true, GameControllers.CinematicPlaying);
        TimeAndControls(false, GameControllers.IntroFlow);
        sceneManager.SetNewScene(firstCinematic.name, "Cine");
    }

    // new game is last opened save != most recent
    // begin day screen is new game + end of day

    IEnumerator PreloadManagersAndStartDay(ScPlayerSave save)
    {
        yield return cinematicManager.LoadSave(save); // this is so the intro from new game dump doesn't prompt and then wait to load
        yield return calendar.LoadSave(save); // called early because I am testing beginning of day logic that requires date
        yield return locationManager.LoadSave(save); // same as above
        StartNewDay();
    }

    public void StartNewDay()
    {
        if(debugManager.GetBuildType() == BuildType.Demo)
        {
            int date = calendar.GetDate();
            // Demo builds stop at the landing scene outside quarter 1, past the demo day cap, or
            // when the current location is OutWoods.
            if (calendar.GetQuarter() != 1 || date > debugManager.GetDemoDayCap() || locationManager.GetCurLocationSave().locationData.GetLocation() == Location.OutWoods)
            {
                TimeAndControls(true, GameControllers.EndOfDay); // this is so the intro from new game doesn't prompt and then wait to load
                sceneManager.SetNewScene(SceneName.DemoLanding.ToString(), "Offscreen");
                return;
            }
        }

        string destinationScene = cinematicManager.CheckForBeginDayCine();

        audioManager.NewDay();
        // Null means no begin-day cinematic is due, so the day starts in the room with the new-day
        // loading screen.
        if (destinationScene == null)
        {
            sceneManager.SetLoadingScreen(LoadingScreens.NewDay);
            destinationScene = SceneName.RoomYourRoom.ToString();

        }
        sceneManager.SetNewScene(destinationScene, "InBed");
        TimeAndControls(false, GameControllers.EndOfDay); // this is set in endOfDayManager.CancelEndOfDay()
    }

    public void CreateNewGameSave()
    {
        if(CreateNewSaveFile(ScPlayerStats.Instance.GetFileName()))
        {
            SaveData(false, 0);
        }
    }

    // This is called on new game and new save
    public bool CreateNewSaveFile(string playerName)
    {
        // make sure save file is unique
        string saveFile = GetSaveFileString(playerName);

        if (saveFile == string.Empty)
        {
            Debug.LogError("K: Could not generate a save file with a unique timestamp. Should never be here.");
            return false;
        }
        SetActiveSaveFile(saveFile);
        // write reference so we can keep track of creation date without writing heavy objects
        allSaves.Add(activeSaveFileName, null);

        return true;
    }

    // Have to do this because if the save file opens on continue, or we do new save mid-session, the save date gets strange
    // because the continue mid-session date is maintained on time advance or load data (fresh load).
    // If we go to new game mid session, that continue date is still there.
    // If we go to new game at session start, or open a save fresh, the active save date is the day yesterday
    // This handles all of it
    public void SetActiveSaveFile(string activeSave)
    {
        activeSaveFileName = activeSave;
        // A null value is the placeholder left by CreateNewSaveFile or WriteSaveFile for a name
        // that has not been loaded.
        if (allSaves.ContainsKey(activeSaveFileName) && allSaves[activeSaveFileName] is not null)
        {
            activeSaveDateCreated = allSaves[activeSaveFileName].GetDateCreated();
        }
        else
        {
            // There is no loaded save to read the date from, so it is taken from the name. These
            // are the 12 characters after the first underscore, the yyMMddHHmmss stamp from
            // GetTimestampString.
            activeSaveDateCreated = activeSaveFileName.Substring(activeSaveFileName.IndexOf("_") + 1, 12);
        }
    }

    string GetSaveFileString(string playerName)
    {
        // file name needs to be set with unique timestamp to write to both save files and Steam Cloud
        // name_date_time_version.json
        string timestamp = GetTimestampString(0);
        // Name pattern is player_stamp_version.json, with the version padded to three digits. For
        // example, version 0 and player "Ana" give "Ana_<12 digits>_000.json".
        string saveFile = playerName + "_" + timestamp + "_" + saveFormatVersion.ToString("000") + ".json";

        if (allSaves.ContainsKey(saveFile))
        {
            // Tries adding 1 to 9 seconds to the stamp. Each failed try resets saveFile, so if all
            // nine are taken the empty string is returned and the caller refuses to create the
            // save.
            for(int i = 1; i < 10; i++) // 90 files if anyone is around at 60fps lol
            {
                timestamp = GetTimestampString(i);
                saveFile = playerName + "_" + timestamp + "_" + saveFormatVersion.ToString("000") + ".json";
                if (!allSaves.ContainsKey(saveFile))
                {
                    Debug.Log("K: !! If you see this, Melnelio wants to see the situtation. The timestamp already exists, force adjusting seconds, did pass: " + saveFile);
                    break;
                }
                saveFile = string.Empty;
            }
        }

        return saveFile;
    }

    public string GetTimestampString(int forceAddSeconds)
    {
        DateTime now = DateTime.Now;
        int second = now.Second;
        second += forceAddSeconds;

        // The added seconds are not carried into minutes. Second 55 plus 9 gives "64", so the
        // stamp always has 12 digits but may not be a real time.
        return now.ToString("yyMMddHHmm") + second.ToString("00");
    }

    public void CloneSave(string saveFileToClone)
    {
        string playerName = allSaves[saveFileToClone].GetPlayerStatsSave().GetPlayerFileName();
        // CreateNewSaveFile makes the clone the active save, so the clone takes its creation date
        // from its own new name.
        if (CreateNewSaveFile(playerName))
        {
            ScPlayerSave save = allSaves[saveFileToClone];
            ScPlayerSave saveD = new ScPlayerSave(activeSaveDateCreated, GetTimestampString(0), save.GetPlayerStatsSave(), save.GetPlayerCustomizationSave(),
                save.GetPlayerInventorySave(), save.GetTrackerSave(), 
                save.GetNPCSaveDict(), save.GetCalendarSave(), save.GetCollectionSave(), save.GetEmailsSave(), save.GetQuestSaveDict(), save.GetCraftSave(), 
                save.GetCineSaveDict(), save.GetMapSaveDict(), save.GetDiscoverItemsSaveDict(), save.GetBuildablesSave(), save.GetMicrobeSave(), 
                save.GetNavigationSave(), save.GetLocationSaveDict(), save.GetUpgradesSaveDict(), save.GetStoreSave(), save.GetAchievementsSave(), 
                save.GetHoloSimSave(), save.GetNotificationsSave(), save.GetPostReleaseSave());

            WriteSaveFile(saveD);
        }
    }

    public void SaveData(bool advanceDay, int daysToAdvance)
    {
        isSaving = true;
        // A name is created lazily on the first save. If no unique name can be made, isSaving is
        // cleared so waiting coroutines do not hang.
        if (activeSaveFileName == null && !CreateNewSaveFile(ScPlayerStats.Instance.GetFileName()))
        {
            isSaving = false;
            return;
        }

        StartCoroutine(SaveSequence(advanceDay, daysToAdvance));
    }

    public IEnumerator SaveSequence(bool advanceDay, int daysToAdvance)
    {
        if (advanceDay)
        {
            // Computed before the calendar advances. For example, weekday index 5 plus 3 days
            // gives 8, which is 7 or more, so weekly NPC data resets.
            bool resetWeek = ((int)calendar.GetDayOfWeekInternal() + daysToAdvance) >= 7;
            yield return calendar.AdvanceCalendar(daysToAdvance);
            yield return timeManager.AdvanceDayTime();
            yield return ScPlayerStats.Instance.AdvanceDayStats();
            yield return locationManager.AdvanceDayNavigation();
            yield return buildablesManager.AdvanceMachinesDay(daysToAdvance);
            yield return buildablesManager.ResetSellBin();
            yield return questManager.AdvanceDayQuests(daysToAdvance);
            yield return cinematicManager.AdvanceDayCine(daysToAdvance);
            yield return mapManager.AdvanceDayMap(daysToAdvance);
            yield return microbeManager.AdvanceDayReset(); //sets all microbes active to false
            yield return upgradeManager.AdvanceDayUpgrades(daysToAdvance);
            yield return eventManager.CheckForNewEvent();  // can cause trouble if save happens after buildables has loaded the save file. Otherwise spawns seems to incorrectly occur on intro flow day one (timestamp fails) (also do not save buildables would solve)
            yield return emailManager.AdvanceDayEmails(daysToAdvance);
            yield return npcManager.ResetNPCDays(resetWeek);
            yield return storeManager.AdvanceDayStoreItems();
            yield return notificationManager.AdvanceDayNotifications(daysToAdvance);
            playerController.ClearQueuedAnim();
            notificationManager.CancelNotificationMidnightWarn();
            npcManager.SetUpAllActiveWalkDays();

            // Listeners run only after every manager has advanced, so they see the new day's
            // state.
            NewDayListeners?.Invoke();
        }

        // get file before state of calendar isLoading is set to false
        ScPlayerSave workingFile = new ScPlayerSave(activeSaveDateCreated, // created date updated alongside active file name - DO NOT add GetCurLocation().GetDate() as this was formatted at quarter level for save date on open app backup feature
            GetTimestampString(0),
            ScPlayerStats.Instance.GetPlayerStatsSave(),
            playerCustomize.GetPlayerCustomizationSave(),
            ScInventoryManager.Instance.GetInventorySave(),
            ScTrackerManager.Instance.GetTrackerSave(),
            npcManager.GetNPCSaveDict(),
            calendar.GetCalendarSave(),
            collectionManager.GetCollectionSave(),
            emailManager.GetEmailsSave(),
            questManager.GetQuestSaveDict(),
            craftManager.GetCraftSave(),
            cinematicManager.GetCineSaveList(),
            mapManager.GetMapSaveDict(), 
            mapManager.GetDiscoverItemsSaveDict(),
            buildablesManager.GetBuildablesSave(),
            microbeManager.GetMicrobeSave(),
            locationManager.GetNavigationSave(),
            locationManager.GetLocationSaveDict(),
            upgradeManager.GetUpgradesSaveDict(),
            storeManager.GetStoreSave(),
            achievementManager.GetAchievementsSave(),
            holoSimManager.GetHoloSimSave(),
            notificationManager.GetNotificationsSave(),
            postReleaseManager.GetPostReleaseSave());

        WriteSaveFile(workingFile);

        // Cleared even if the write failed, so WaitForSaving always finishes.
        isSaving = false;

        yield return null;
    }

    void WriteSaveFile(ScPlayerSave saveData)
    {
        string oldActiveSaveFileName = string.Empty;
        // can pass tuple out of here and get back. Could reduce redundant code
        // *** Not updating success save file. Could be candidate save logic option failed
        // If file name was altered, apply version format and store that in the allSaves list. This way save failures can happen before clint tries to save. For instance some androids may fails
        try
        {
            // Checks that the name ends in a three-digit version before ".json". A name shorter
            // than eight characters also throws here and is treated as unversioned.
            int.Parse(activeSaveFileName.Substring(activeSaveFileName.Length - "000.json".Length, 3));
        }
        catch(Exception)
        {
            oldActiveSaveFileName = activeSaveFileName;
            // The version is appended to the whole old name. For example, "Ana.json" becomes
            // "Ana.json_000.json".
            activeSaveFileName = activeSaveFileName + "_" + saveFormatVersion.ToString("000") + ".json";
            // The new name is reserved with a null entry before the write, so name checks see it
            // as taken.
            allSaves.Add(activeSaveFileName, null);
            Debug.Log("K: The save file name was altered, rewritting to add the save version format.");
        }

        // Recreates the save and temp folders if they have disappeared since startup. This also
        // resets saveFormatVersion to 0.
        SetUpSaveDirectories(); // prevents cloud save from getting cleaned up by OS
        string filePath = Path.Combine(tempSavePath, activeSaveFileName);
        string finalFilePath = Path.Combine(savePath, activeSaveFileName);
        
        ClearSaveErrorMessages();
        try
        {
            // Serializes into the temp folder first. A failed write leaves the existing file in
            // the save folder untouched.
            using (FileStream stream = File.Create(filePath))
            {
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    using JsonWriter jsonWriter = new JsonTextWriter(writer);
                    jsonWriter.Formatting = Formatting.Indented;
                    JsonSerializer serializer = ConfigureJSONSerilizer(0); // no save file yet
                    // Serializer errors are marked handled and recorded in errorOnSave, so they do
                    // not throw. The failure is acted on only after the streams are closed.
                    serializer.Error += HandleSerializationError;
                    serializer.Serialize(jsonWriter, saveData);
                    serializer.Error -= HandleSerializationError;
                }    
            }
        }
        catch (Exception e)
        {
            errorOnSave = true;
            errorMessages.Add(e.Message);
        }


        // On failure the final file and allSaves keep their previous state, and the player is sent
        // to the main menu.
        if (errorOnSave)
        {
            errorOnSaveWrite = new ScErrorMessage(activeSaveFileName, errorMessages);
            endOfDayManager.AbortSaveForceMainMenu();
            Debug.LogWarning("SAVE FAILED ABORTED: " + finalFilePath);

            return;
        }

        // The in-memory copy is updated before the file swap. If the move throws, allSaves already
        // holds the new data.
        allSaves[activeSaveFileName] = saveData;

        // swap the db file with the temp file
        DeleteSaveFilePath(finalFilePath);
        File.Move(filePath, finalFilePath);
        // delete format incorrect file after writing the new one
        if (oldActiveSaveFileName != string.Empty)
        {
            // DeleteSaveFile combines this with savePath again. Path.Combine returns the second
            // path unchanged when it is rooted, so the full path still works. Its dictionary
            // lookup uses the full path, so the old key is removed separately on the next line.
            DeleteSaveFile(Path.Combine(savePath, oldActiveSaveFileName));
            allSaves.Remove(oldActiveSaveFileName);
        }
        
        Debug.Log("SAVED: " + finalFilePath);
    }

    public IEnumerator WaitForSaving()
    {
        // Waits until SaveSequence finishes, whether or not the write succeeded.
        while (isSaving)
            yield return null;
    }

    public async void LoadAllSaveFiles()
    {
        loadingSaveFiles = true;
        // This replaces the dictionary instead of clearing it. A reference returned earlier by
        // GetAllSaves keeps the old contents.
        allSaves = new Dictionary<string, ScPlayerSave>();

        DirectoryInfo filesInFolder = new DirectoryInfo(savePath);
        FileInfo[] allSaveFilesList = filesInFolder.GetFiles();
        List<FileInfo> saveFiles = new List<FileInfo>();

        for (int i = 0; i < allSaveFilesList.Length; i++)
        {
            // Files with the .vdf and .DS_Store extensions sit in the save folder but are not
            // saves.
            if (allSaveFilesList[i].Extension != ".vdf" && allSaveFilesList[i].Extension != ".DS_Store")
            {
                saveFiles.Add(allSaveFilesList[i]);
            }
        }
        if (saveFiles.Count > 11)
        {
            Debug.Log("K: You have over 10 save files, more than our recommended amount. Initial loading performance, cloud saving, and storage caps may be impacted or behave irregularly: " + savePath);
        }
        ClearLoadErrorMessages();
        for (int i = 0; i < saveFiles.Count; i++)
        {
            string sF = saveFiles[i].Name;
            // These are the three characters in front of ".json", e.g. "000" from
            // "Ana_<stamp>_000.json". If they are not a number, version falls back to 0.
            string v = sF.Substring(sF.Length - "000.json".Length, 3);
            int version;
            try
            {
                 version = int.Parse(v);
            }
            catch(Exception)
            {
                version = 0;
                Debug.Log("K: Save file name is missing save file version #, cannot verify save format is correct and may fail deserialization. Will try to deserialize with latest save version.");
            }

            // Each file gets a fresh message list, so one bad file's errors are not attached to
            // the next file.
            errorMessages = new List<string>();

            using (FileStream stream = File.Open(Path.Combine(savePath, saveFiles[i].Name), FileMode.Open))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    using JsonReader jsonReader = new JsonTextReader(reader);

                    JToken saveToken = null;
                    try
                    {
                        saveToken = JToken.ReadFrom(jsonReader);
                    }
                    catch (Exception e)
                    {
                        errorMessages.Add(e.Message);
                    }
                    // The file is parsed into a token tree first so every "$type" value can be
                    // checked before anything is built from it. The serializer uses
                    // TypeNameHandling.Auto, which creates whatever type a "$type" names, so one
                    // unlisted type rejects the whole file.
                    if (saveToken is JContainer saveContainer)
                    {
                        foreach (JToken node in saveContainer.Descendants())
                        {
                            if (node is JProperty property && property.Name == "$type" && !IsSaveTypeName(property.Value.ToString()))
                            {
                                errorMessages.Add("Save file contains an unsupported type: " + property.Value);
                            }
                        }
                    }

                    ScPlayerSave readData = null;
                    // Deserialization runs only when parsing and the type check produced no
                    // messages. Any message means saveToken was parsed and every "$type" was
                    // accepted.
                    if (errorMessages.Count == 0)
                    {
                        JsonSerializer serializer = ConfigureJSONSerilizer(version);
                        serializer.Error += HandleDeserializationError;
                        // deserialize with block nulled files in there can throw errors
                        using JsonReader tokenReader = saveToken.CreateReader();
                        readData = serializer.Deserialize<ScPlayerSave>(tokenReader);
                        serializer.Error -= HandleDeserializationError;
                    }

                    // Errors raised during deserialization are handled and collected, not thrown.
                    // So a file that only partly deserialized is listed in errorsOnLoad and never
                    // added to allSaves.
                    if (errorMessages.Count > 0)
                    {
                        errorsOnLoad.Add(new ScErrorMessage(saveFiles[i].Name, errorMessages));
                    }
                    else
                    {
                        allSaves.Add(saveFiles[i].Name, readData);
                    }
                }

            }

            // Lets a frame pass between files. loadingSaveFiles stays true until every file has
            // been read, so callers should wait on it rather than read allSaves early.
            await Task.Yield();
        }
        loadingSaveFiles = false;
    }

    // This one is for files that are already loaded in the scene. To get the old Load(save)
    // call LoadAllSaveFiles then LoadData
    public void LoadData(string saveFile)
    {
        Debug.Log("K: Load Save: " + saveFile);
        isLoading = true;
        SetActiveSaveFile(saveFile);
        // load save is what the main menu is pointing at, so put it in active save
        ScPlayerSave load = allSaves[activeSaveFileName];

        // Both coroutines run side by side. PreloadManagersAndStartDay loads calendar and location
        // early for the start-of-day checks, and SendDataToManagers loads them again in its full
        // pass.
        StartCoroutine(PreloadManagersAndStartDay(load));
        StartCoroutine(SendDataToManagers(load));
    }

    IEnumerator SendDataToManagers(ScPlayerSave save)
    {
        // necessary for LoadSave functions to cascade time controls into the same *one* load
        yield return timeManager.LoadSave();

        // managers missing version save data
        yield return upgradeManager.LoadUpgradesSave(save);
        // managers with version save data
        yield return ScPlayerStats.Instance.LoadSave(save);
        yield return playerCustomize.LoadSave(save);
        // unclear on used?
        yield return ScTrackerManager.Instance.LoadSave(save);
        yield return calendar.LoadSave(save);
        yield return collectionManager.LoadSave(save);
        yield return emailManager.LoadSave(save);
        yield return npcManager.LoadSave(save);
        yield return craftManager.LoadSave(save);
        yield return ScInventoryManager.Instance.LoadSave(save);
        yield return locationManager.LoadSave(save);
        yield return questManager.LoadSave(save);
        yield return buildablesManager.LoadSave(save);
        yield return mapManager.LoadSave(save);
        yield return microbeManager.LoadSave(save);
        yield return eventManager.LoadSave(save);
        // Runs after eventManager.LoadSave because it reads the loaded event state.
        yield return eventManager.CheckForNewEvent(); // needs to run before cinematic manager in case we load into and old event cinema
        yield return storeManager.LoadSave(save);
        yield return achievementManager.LoadSave(save);
        yield return holoSimManager.LoadSave(save);
        yield return postReleaseManager.LoadSave(save);

        // Check for new Steam contents, reconcile content, quest must be active
        steamIntegration.ReconcileOfflineProgressOnLoad();

        // WaitForLoading releases here, so any preload of dependent scenes starts after every
        // LoadSave above has finished.
        isLoading = false; // starts isLoading back up again before new day for a few frames - unclear on impact
        
        TimeAndControls(false, GameControllers.IntroFlow);
    }

    // used to reset npc dictionary
    public void RefreshPreloadDependentScenes()
    {
        refreshPreloadScenes = true;
    }

    public IEnumerator WaitForLoading()
    {
        // Waits for SendDataToManagers, then preloads dependent scenes only if something asked for
        // it since the last wait.
        while (isLoading)            
            yield return null;

        // needs to fully load before starting new day
        if (refreshPreloadScenes)
        {
            yield return sceneManager.PreloadDependentScenes();
            refreshPreloadScenes = false;
        }
    }

    public void DeleteSaveFile(string saveFileName)
    {
        string saveFilePath = Path.Combine(savePath, saveFileName);
        DeleteSaveFilePath(saveFilePath);
        if (allSaves.ContainsKey(saveFileName))
        {// wondering if this doesn't work with really old save names as the key won't be in the list, but was written with the file path?
            allSaves.Remove(saveFileName);
        }
    }

    void DeleteSaveFilePath(string saveFilePath)
    {
        if(File.Exists(saveFilePath))
        {
            File.Delete(saveFilePath);
        }
    }
    #endregion

    #region Game States
    public void SetGameStateEvent(bool eventDay)
    {
        eventState = eventDay;
        SetGameState();
    }

    public void SetGameStateCine(bool activeCine)
    {
        cineState = activeCine;
        SetGameState();
    }

    /// <summary>
    /// Listeners fire only when gameState actually changes value.
    /// </summary>
    void SetGameState()
    {
        if (cineState && gameState != GameState.Cinematic)
        {
            gameState = GameState.Cinematic;
            GameStateChangeListeners?.Invoke();
        }
        else if (eventState && gameState != GameState.Event)
        {
            gameState = GameState.Event;
            GameStateChangeListeners?.Invoke();
        }
        else if (gameState != GameState.Normal)
        {
            gameState = GameState.Normal;
            GameStateChangeListeners?.Invoke();
        }
    }

    // Needed to make sure character test, store table, and experimental asset manager were all pointed to the same grid
    // Editor trasitioning screen to screen is pointing to several different grids that .5 off overlapping
    public void UpdateSceneControllers(ScSceneController controller, ScMapGenerator mapGen)
    {
        curSceneController = controller;
        playerRaycaster.UpdateMapGenerator(mapGen);
        mapManager.UpdateMapGenerator(mapGen);
    }

    // player hasControl used to call TurnOffPlayerActions and just save resources
    public void TimeAndControls(bool setActive, GameControllers gameController)
    {
        // Every change re-derives all pause, input, mouse and hotkey state from the full set of
        // flags, so flags can be set in any order.
        switch (gameController)
        {
            case GameControllers.UiOpen:
                uiIsOpen = setActive;
                UIOpenListeners?.Invoke(setActive);
                break;
            case GameControllers.SceneIsLoading:
                sceneIsLoading = setActive;
                break;
            case GameControllers.PlayerInAction:
                playerInAction = setActive;
                break;
            case GameControllers.CinematicPlaying:
                cinematicPlaying = setActive;
                SetGameStateCine(setActive);
                break;
            case GameControllers.EndOfDay:
                endOfDay = setActive;
                break;
            case GameControllers.MiniSequence:
                miniSequence = setActive;
                break;
            case GameControllers.IntroFlow:
                introFlow = setActive;
                break;
            case GameControllers.InEvent:
                inEvent = setActive;
                break;
            case GameControllers.MoveMode:
                moveMode = setActive;
                break;
            case GameControllers.MiniGame:
                miniGame = setActive;
                break;
            case GameControllers.LiveSequence:
                liveSequence = setActive;
                break;
            default:
                Debug.LogWarning("trying to disable game controls with an invalid game controller type");
                break;
        }

        AdjustTimeAndPlayerControl();
    }

    // possible that some of these are warning *forbidden* states seeking to fix bugs, and not root causes

    // Remember! don't put any time advancements here, because this is called more than once
    public void AdjustTimeAndPlayerControl()
    {
        // Holds whether the clock was paused before this call. The end of the method uses it to
        // detect a change from paused to running.
        bool inGameTime = timeManager.IsTimePaused();

        // Can be tested with Debug Manager menu option "force pause and adjust controls"!!
        // this pauses the game - any time adding to this should also get added to Debug Manager - always pause time and maintain inEvent state going into event window openers
        if (uiIsOpen || sceneIsLoading || cinematicPlaying || endOfDay || miniSequence || introFlow || moveMode || inEvent || miniGame)
        {
            timeManager.PauseClock(true);
        }
        else
        { // always need this else as not every condition that ends an event causes this to execute. Permanent pause could be a result
            timeManager.PauseClock(false); // removed inEvent to prevent clock unpause every event icon until tiredness is reworked to not need to advance time
        }

        // Can be tested with Marvin launching holoSim game while day/event clock is running!!
        // just in-event pause
        bool inEventTime = eventManager.IsEventPaused();
        if (inEvent)
        {
            // Same set as above minus inEvent, since being in an event must not pause the event
            // clock itself.
            if (uiIsOpen || sceneIsLoading || cinematicPlaying || endOfDay || miniSequence || introFlow || moveMode || miniGame)
            {
                eventManager.InEventPause(true); // Cannot do None here without infectious disease, because the first clock running looks at the second clock
            }
            else
            {
                eventManager.InEventPause(false);
            }
        }

        if(uiIsOpen)
        {
            ScInputManager.Instance.EnableUIActions();
        }
        else
        {
            ScInputManager.Instance.EnablePlayerActions();
        }

        // this pauses the game - the forbidden state causing the rock bug was to have this having control with a cine playing. Radio walk in Jade has them
        // I adjusted this logic not to do other stuff, but if there is still an issue, I will change it so that cine does nothing at all
        if (uiIsOpen || sceneIsLoading || cinematicPlaying || endOfDay || miniSequence || introFlow || miniGame)
        {
            // moveMode and inEvent pause the clock but leave the player in control.
            playerController.UserHasControl(false);
        }
        else if(playerInAction) // the had control delegate get confused when a UI window queues wait for playerInAction to open, but this fixed it
        {
            playerController.UserHasControl(false);
        }
        else
        {
            playerController.UserHasControl(true); //called whenever the player closes a UI window
        }

        // THIS IS THE SPOT THAT IS CAUSING THE DOUBLACLICK MENU WHEN START CINE PLAYING RIGHT AS WINDOW OPENED
        if (uiIsOpen || cinematicPlaying || introFlow || miniGame)
        {
            ScMouse.Instance.MouseHasControl(false);
        }
        else
        {
            ScMouse.Instance.MouseHasControl(true);
        }

        // moved this to state manager for now, but might need a more global change. For example, shaking paperslips needed a specific invoke.
        if (sceneIsLoading || cinematicPlaying || endOfDay || miniSequence || introFlow || moveMode || miniGame || liveSequence || playerInAction || liveSequence)
        {
            ScUIManager.Instance.HotKeyControlsChange(HotKeyControls.GameState, false);
        }
        else
        {
            ScUIManager.Instance.HotKeyControlsChange(HotKeyControls.GameState, true);
        }

        // BUG CHECK: Should not be possible, but kept as a guard after we fixed several instances of weirdness. The game logic makes it that you have to open the inven hud by explicity closing the mouse menu.
        // SEE: ScUIManager DisableMouseMenu() where there is a disable inven hud call
        if(miniGame && !ScUIManager.Instance.IsInventoryyHudDisabled())
        {
            ScUIManager.Instance.DisableInventoryHud();
        }

        // Pause scripts cluster - BlockCasting(), FlashFallingBlocks(), ScSceneUnloadEnemies, ColliderReceiver, MicrbioeController, FullGlow a few others require this to stop or do weird shit
        // Note: test avoiding mini games by testing just for ending the pause - opening the pause had issues with respet/move and inven hud interaction
        if (inEvent)
        {
            // GameRunningListeners fire only when the clock that matters (the event clock in an
            // event, the day clock otherwise) goes from paused to running in this call. They do
            // not fire on every call.
            if (!eventManager.IsEventPaused() & inEventTime)
            {
                GameRunningListeners?.Invoke();
            }
        }
        else
        {
            if (!timeManager.IsTimePaused() & inGameTime)
            {
                GameRunningListeners?.Invoke();
            }
        }
    }

    /// <summary>
    /// The HUD stays off during the intro flow, cinematics and end of day.
    /// </summary>
    public bool TurnOnHud()
    {
        if(!introFlow && !cinematicPlaying && !endOfDay)
        {
            return true;
        }

        return false;
    } 

    // refactor to these 3 able to access the controllers that block queued window opens
    // passed on object protection - could pass it back in here and preform check
    public bool CanOpenQueuedUIWindow() // set this in scNPCConvoController Update while condition
    {
        // see: NPC opened conversation just as new day happened cine!!

        // 11.30.2025 - Added Live Sequences. When live conversations are playing, we notice that queued npc conversation visibility needs to be blocked
        if (liveSequence || playerInAction || sceneIsLoading || cinematicPlaying || endOfDay || miniSequence || introFlow || moveMode || miniGame)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Notifications play only while the clock that applies is running: the event clock inside an
    /// event, the day clock otherwise.
    /// </summary>
    public bool CanPlayNotification()
    {
        // six friends event text played during holo sim and in event, so we don't want player text suddenly playing in the sequences over the holo sim
        // same thing happened during the first infection spreading sequence
        if (inEvent)
        {
            return !eventManager.IsEventPaused();
        }
        else
        {
            return !timeManager.IsTimePaused();
        }
    }

    // Perfect for pause, since should be Card Sovereign events trigger in Jade, and this launches upon cld clear exit, which won't trigger when paused
    public bool RunNPCCollisionChecker()
    {
        if(inEvent)
        {
            return !eventManager.IsEventPaused();
        }
        else
        {
            return !timeManager.IsTimePaused();
        }
    }    

    public bool SkipRaycast()
    { // pay attention here attention if you block the raycast (add new bool) make sure you exclude intro flow
        if (sceneIsLoading || cinematicPlaying || miniSequence) // || endOfDay -- because curt has to be able to raycast open a cine window while saving
        { 
            return true;
        }

        return false;
    }

    // delegate to ScMouse could be ok too
    public bool SnapMouseToPlayer()
    { // pay attention here attention if you block the raycast (add new bool)
        if (uiIsOpen || cinematicPlaying || introFlow || miniGame) 
        {
            return false;
        }

        return true; // here is where to exclude minigames from snap, but good to keep edge explicit
    }

    public bool ForceMusicOn()
    {
        //class isn't set up to globally account for gameState cine. It works better with skipping raycast (all cine types)
        if (endOfDay || gameState != GameState.Normal)
        { 
            return true;
        }

        return false;
    }
    
    // This is here (and manually calls into a number of scripts) because pausing the time only controls pausing the game for some scripts, not all of the ones that occur when an event finishes.
    // See notes above.
    public bool GetGameControllerStat(GameControllers controllerToGet)
    {
        switch (controllerToGet)
        {
            case GameControllers.UiOpen:
                return uiIsOpen;
            case GameControllers.SceneIsLoading:
                return sceneIsLoading;
            case GameControllers.PlayerInAction:
                return playerInAction;
            case GameControllers.CinematicPlaying:
                return cinematicPlaying;
            case GameControllers.EndOfDay:
                return endOfDay;
            case GameControllers.InEvent:
                return inEvent;
            case GameControllers.MiniSequence:
                return miniSequence;
            case GameControllers.IntroFlow:
                return introFlow;
            case GameControllers.MiniGame:
                return miniGame;
            case GameControllers.LiveSequence:
                return liveSequence;
            default:
                Debug.LogWarning("Requesting a game controller stat that does not exist.");
                break;
        }

        return false;
    }
    #endregion

    #region Errors
    public List<ScErrorMessage> GetErrorsOnLoad()
    {
        return errorsOnLoad;
    }

    public ScErrorMessage GetErrorOnSave()
    {
        return errorOnSaveWrite;
    }

    /// <summary>
    /// Reports the low-space warning once, then clears it so it is not shown again.
    /// </summary>
    public bool LowDiscSpaceError()
    {
        if(lowDiscSpaceError)
        {
            lowDiscSpaceError = false;
            return true;
        }

        return false;
    }

    // here so as not to bloat the script
    public JsonSerializer ConfigureJSONSerilizer(int versionNum)
    {
        // A new serializer is built per call. The version number travels in
        // StreamingContext.Context, where save types can read it during (de)serialization. Writing
        // always passes 0.
        return new JsonSerializer
        {
            ContractResolver = new ScSaveJsonResolver(),
            TypeNameHandling = TypeNameHandling.Auto, // need this refererence so it knows what kind of object to unwrap
            Context = new StreamingContext(StreamingContextStates.Other, versionNum) // puts the value we need in for late logic. Also need the type for casting. Grabbing with json .token, casting me to others hung up
        }; 
    }

    // This is triggered if you ever attempt to deserialize a file with a new field before you make that new field, since there is no default value (compared to no saving - since it's a normal behavior in Unity).
    public void HandleSerializationError(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs errorArgs)
    {
        errorOnSave = true;
        errorMessages.Add(errorArgs.ErrorContext.Error.Message);
        Debug.LogError("K: STOP IF YOU SEE THIS, THE SERIALIZATION OF YOU SAVE FILE HAS FAILED. GOOGLE SEARCH THIS ERROR OR EMAIL THIS LOG FILE AND YOUR SAVE FILE TO MELNELIO - SUPPORT@STUDIO.EXAMPLE: " + errorArgs.ErrorContext.Error.Message);
        // Marking the error handled lets serialization continue past the faulty member.
        // errorOnSave is still set, so WriteSaveFile discards the result.
        errorArgs.ErrorContext.Handled = true; // NOTE: From Docs, Load: "This marks the ErrorContext as handled and execution will resume from after the faulty member. Usually it is a better idea to just ignore the error instead by setting errorArgs.ErrorContext.Handled = true; in the error event, as this will not cause a type initializer to be fired for the faulty member."
    }

    bool IsSaveTypeName(string typeName)
    {
        Type type;
        try
        {
            // With throwOnError false, an unresolvable name gives null, which IsSaveType rejects.
            // A malformed name can still throw, so the catch treats that as rejected too.
            type = Type.GetType(typeName, false);
        }
        catch (Exception)
        {
            return false;
        }
        return IsSaveType(type);
    }

    /// <summary>
    /// A type is accepted only if it comes from the assembly that defines ScPlayerSave. Arrays are
    /// judged by their element type. A generic type passes only if its definition is from that
    /// assembly or System.Collections.Generic, and each argument is a primitive, a string or itself
    /// accepted. For example, List&lt;int&gt; passes, but a plain System.String as a top-level
    /// "$type" does not.
    /// </summary>
    bool IsSaveType(Type type)
    {
        if (type == null)
        {
            return false;
        }
        if (type.IsArray)
        {
            return IsSaveType(type.GetElementType());
        }
        if (type.IsGenericType)
        {
            foreach (Type arg in type.GetGenericArguments())
            {
                if (!arg.IsPrimitive && arg != typeof(string) && !IsSaveType(arg))
                {
                    return false;
                }
            }
            Type definition = type.GetGenericTypeDefinition();
            return definition.Assembly == typeof(ScPlayerSave).Assembly || definition.Namespace == "System.Collections.Generic";
        }
        return type.Assembly == typeof(ScPlayerSave).Assembly;
    }

    public void HandleDeserializationError(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs errorArgs)
    {
        // ignore the serialized field
        // NOTE: From Docs, Load: "This marks the ErrorContext as handled and execution will resume from after the faulty member. Usually it is a better idea to just ignore the error instead by setting errorArgs.ErrorContext.Handled = true; in the error event, as this will not cause a type initializer to be fired for the faulty member."
        errorMessages.Add(errorArgs.ErrorContext.Error.Message);
        errorArgs.ErrorContext.Handled = true;
    }

    /// <summary>
    /// Called before a full load pass, so errorsOnLoad describes only the latest pass.
    /// </summary>
    public void ClearLoadErrorMessages()
    {
        errorsOnLoad = new List<ScErrorMessage>();
        errorMessages = new List<string>();
    }

    /// <summary>
    /// Called before each write so an earlier failure does not abort this one.
    /// </summary>
    public void ClearSaveErrorMessages()
    { // even though we do not attempt to serialize any further save files after the first save, the function that evaluates available active save filenames must not choose the failure file, since its not initially in there
        errorOnSave = false;
        errorOnSaveWrite = null;
        errorMessages = new List<string>();
    }
    #endregion
}
