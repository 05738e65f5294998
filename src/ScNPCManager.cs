/*
 * Keeps a save record for every NPC and decides which NPCs appear in the active scene.
 * SetUpManager for a new game, or LoadSave, fills the save dictionary keyed by save ID. Each
 * unlocked NPC adds its schedule's active walk day to a shared DaySchedules. On scene changes, on
 * game-state changes and on each minute tick, the active scene's paths are filtered, and NPCs
 * whose paths are active are spawned and tracked in npcsInScene. It also locates NPCs, tracks
 * commentary IDs and courtship, and applies friendship points and levels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScNPCManager : MonoBehaviour, IManager
{
    [SerializeField]
    private ScNPCData[] allNPCData;

    [SerializeField]
    private ScWalkSchedule spouseWalkSchedule;
    [SerializeField]
    private ScWndFriendship wndFriendship;
    /// <summary>
    /// Array order defines each level's index, and IsNpcAtOrAboveFriendLv treats a higher index as
    /// a higher level.
    /// </summary>
    [SerializeField]
    private ScNPCFriendshipLevel[] friendshipLevels;
    [SerializeField]
    private ScFloatVariable maxFriendshipPoints;
    [SerializeField]
    private ScFriendshipPointsTable friendshipPtsTable;
    [SerializeField]
    private Sprite unknownNPCSprite;

    /// <summary>
    /// Null until ClearAllSchedules creates it; it then holds the active walk day added for each
    /// unlocked NPC and for the spouse.
    /// </summary>
    private DaySchedules activeDaySchedules;

    private ScSceneManager sceneManager;
    private ScEventManager eventManager;
    private ScTime time;
    private ScCalendar calendar;

    /// <summary>
    /// Keyed by NPC save ID; LoadSave replaces the whole dictionary with the loaded one.
    /// </summary>
    private Dictionary<string, ScNPCSave> npcSaves = new Dictionary<string, ScNPCSave>();
    /// <summary>
    /// Walk paths of the active scene that may spawn an NPC; rebuilt by SetPotentialWalkingPaths.
    /// </summary>
    private List<ScWalkPath> potentialWalkPaths = new List<ScWalkPath>();

    /// <summary>
    /// NPCs with a live object in the active scene. Dictionary.Add throws on a repeated key, so an
    /// NPC must be removed through NPCExitingScene before it is registered again.
    /// </summary>
    private Dictionary<ScNPCData, GameObject> npcsInScene = new Dictionary<ScNPCData, GameObject>();

    /// <summary>
    /// Quest commentary persists across days, while ResetNPCDays clears the daily list.
    /// </summary>
    private List<string> activeQuestCommentaryIDs = new List<string>();
    private List<string> activeDailyCommentaryIDs = new List<string>();

    /// <summary>
    /// SetNPCToCourt sets the courtship target. CourtshipComplete clears it and sets the
    /// once-per-day flag, which ResetNPCDays clears.
    /// </summary>
    private ScNPCSave npcToCourt;
    private bool npcCourtToday;

    private const string CREW_UNLOCK = "UnlockCrew";

    public Dictionary<string, ScNPCSave> GetNPCSaveDict()
    {
        return npcSaves;
    }

    public ScNPCSave GetNPCToCourt()
    {
        return npcToCourt;
    }

    public bool AlreadyCourtedToday()
    {
        return npcCourtToday;
    }

    private void OnDisable()
    {
        sceneManager.BeforeCurtainUpListeners -= SetPotentialWalkingPaths;
        ScGameManager.Instance.GameStateChangeListeners -= SetPotentialWalkingPaths;
        time.MinuteUpdateListeners -= CheckWalkingPaths;
    }

    /// <summary>
    /// New-game setup, and the order matters. ClearAllSchedules must create the DaySchedules before
    /// PrepAllNPCs adds walk days into it. NPCs are added without refreshing paths, so the scene's
    /// paths are computed once, after every NPC is in.
    /// </summary>
    public void SetUpManager()
    {
        sceneManager = ScGameManager.Instance.GetSceneManager();
        eventManager = ScGameManager.Instance.GetEventManager();
        calendar = ScGameManager.Instance.GetCalendarManager();
        time = ScGameManager.Instance.GetTimeManager();

        // Scene curtain-up and game-state changes recompute the scene's paths, and minute ticks
        // check for spawns; OnDisable removes the same three handlers.
        sceneManager.BeforeCurtainUpListeners += SetPotentialWalkingPaths;
        ScGameManager.Instance.GameStateChangeListeners += SetPotentialWalkingPaths;
        time.MinuteUpdateListeners += CheckWalkingPaths;

        SetFriendLevelIndexes();
        ClearAllSchedules();
        PrepAllNPCs();
        SetUpCalendarBirthdays();
        SetPotentialWalkingPaths();
        wndFriendship.SetUpFriendshipWindow();
    }

    public void SetFriendLevelIndexes()
    {
        // Gives each level its array position as its index, which every level comparison relies
        // on.
        for(int i = 0; i < friendshipLevels.Length; ++i)
        {
            friendshipLevels[i].SetIndex(i);
        }
    }

    private void PrepAllNPCs()
    {
        for (int i = 0; i < allNPCData.Length; ++i)
        {
            CreateNewNPCSave(allNPCData[i]);
        }
    }

    /// <summary>
    /// Rebinds each NPC data asset to its loaded save by save ID, and creates a fresh save for any
    /// NPC the save file lacks.
    /// </summary>
    public IEnumerator LoadSave(ScPlayerSave loadData)
    {
        npcSaves = loadData.GetNPCSaveDict();

        for (int i = 0; i < allNPCData.Length; ++i)
        {
            string x = allNPCData[i].saveID;
            if (npcSaves.ContainsKey(x))
            {
                npcSaves[x].SetNPCData(allNPCData[i]);
                SetUpNPC(npcSaves[x]);
            }
            else
            {
                CreateNewNPCSave(allNPCData[i]);
            }
        }

        // Passing false only assigns the spouse as owner of the spouse schedule;
        // SetUpAllActiveWalkDays below adds that schedule for a married player.
        if (ScPlayerStats.Instance.IsPlayerMarried())
        {
            SetUpSpouse(ScPlayerStats.Instance.GetPlayerStatsSave().GetSpouseID(), false);
        }

        // Clears and rebuilds the day schedules from scratch, so the walk days SetUpNPC added in
        // the loop above are replaced by the same set plus the spouse's.
        SetUpAllActiveWalkDays();
        SetUpCalendarBirthdays();
        wndFriendship.SetUpFriendshipWindow();

        yield return null;
    }

    //when a new game file starts
    private void CreateNewNPCSave(ScNPCData newNPC)
    {
        newNPC.BuildText();
        ScNPCSave newNPCSave = new ScNPCSave(newNPC);
        // Save IDs in allNPCData must be unique, because npcSaves.Add throws on a repeated key.
        npcSaves.Add(newNPC.saveID, newNPCSave);
        SetUpNPC(newNPCSave);
    }

    private void SetUpNPC(ScNPCSave npcSave)
    {
        // Locked NPCs add no walk day, so they never spawn from schedules until UnlockNPC runs.
        if (npcSave.IsUnlocked())
        {
            SetUpWalkSchedule(npcSave.GetWalkSchedule(), false);
        }
    }

    public void UnlockNPC(ScNPCSave npcSave)
    {
        npcSave.UnlockNPC();
        // Refreshing at once lets a newly unlocked NPC appear in the current scene without waiting
        // for a scene change.
        SetUpWalkSchedule(npcSave.GetWalkSchedule(), true);
    }

    public void AddNPCToCrew(ScNPCSave npcSave, bool unlockPopUp)
    {
        npcSave.JoinCrew();

        if (unlockPopUp)
        {
            ScNotificationManager.Instance.AddUnlockPopUp(npcSave.npcData.GetPortrait(NPCPortrait.Photo), npcSave.npcData.GetUnlockAnnouncement(CREW_UNLOCK), false);
        }
        // Joining the crew meets one of the two conditions AddBirthdayEvent checks, so the
        // birthday is tried here.
        AddBirthdayEvent(npcSave);
    }

    public void SetUpSpouse(string spouseID, bool newSpouse)
    {
        // An empty spouse ID means no spouse, and nothing changes.
        if (spouseID != string.Empty)
        {
            ScNPCData newSpouse2 = GetNPCDataRef(spouseID);
            spouseWalkSchedule.SetNPCOwner(newSpouse2);
            // A new marriage adds the spouse schedule's active walk day and applies the spouse
            // NPC's family schedule through ChangeWalkSchedule. For one specific spouse save ID, a
            // second NPC's family schedule is applied as well, and that NPC's special object is
            // activated when one is set.
            if (newSpouse)
            {
                SetUpWalkSchedule(spouseWalkSchedule, true);
                ScWalkSchedule npcSched = newSpouse2.GetFamilySchedule();
                ChangeWalkSchedule(npcSched);
                if (newSpouse2.saveID == "npc_9")
                {
                    ScNPCData sibling = GetNPCDataRef("npc_10");
                    ScWalkSchedule npcSched2 = sibling.GetFamilySchedule();
                    ChangeWalkSchedule(npcSched2);

                    ScSpecialObjData siblingArt = sibling.GetFamilySpecialObj();
                    if (siblingArt != null)
                    {
                        ScGameManager.Instance.GetMapManager().ActivateSpecialObj(siblingArt);
                    }
                } 
            }
        }
    }

    public void SetUpCalendarBirthdays()
    {
        foreach(ScNPCSave npc in npcSaves.Values)
        {
            AddBirthdayEvent(npc);
        }
    }

    public void AddBirthdayEvent(ScNPCSave npcSave)
    {
        // Only NPCs that accept gifts and are on the crew get a calendar birthday.
        if (npcSave.npcData.CanAcceptGifts() && npcSave.OnCrew())
        {
            calendar.AddBirthdayToCalendar(npcSave.npcData);
        }
    }

    //this triggers the findObservations int and shows the alert popup window
    public void UnlockObservation(ScNPCData npc, int observationNumber, string observeKey)
    {
        ScNPCSave npcSave = GetNPCSave(npc);
        // Each observation is unlocked and announced once; repeats are ignored.
        if (!npcSave.IsObservationUnlocked(observationNumber))
        {
            npcSave.ObservationFound(observationNumber);

            Sprite observeSprite = npc.GetPortrait(NPCPortrait.PhotoCrop);
            // NPCs not yet on the crew show the unknown sprite, so the notification does not
            // reveal their portrait.
            if (!npcSave.OnCrew())
            {
                observeSprite = unknownNPCSprite;
            }
            ScNotificationManager.Instance.AddNotificationObservation(observeKey, observeSprite , false);
        }
    }

    //this is done at the beginning of the day as a reset
    public IEnumerator ResetNPCDays(bool resetWeek)
    {
        // Only daily commentary is cleared; quest commentary IDs carry over to the new day.
        activeDailyCommentaryIDs = new List<string>();
        npcCourtToday = false;
        foreach (ScNPCSave npc in npcSaves.Values)
        {
            npc.ResetDailyCount(resetWeek);
            npc.npcData.RefreshDailyDialogue();
        }
        yield return null;
    }

    //pass through
    public void ActivateCommentary(string commentaryID, NPCCommentaryType commentaryType)
    {
        // Any type other than Quest goes to the daily list. Duplicates are allowed, and
        // List.Remove in DeactivateCommentary drops only the first match, so an ID activated twice
        // stays active after one deactivation.
        if (commentaryType == NPCCommentaryType.Quest)
        {
            activeQuestCommentaryIDs.Add(commentaryID);
        }
        else
        {
            activeDailyCommentaryIDs.Add(commentaryID);
        }
    }

    //pass through
    public void DeactivateCommentary(string commentaryID, NPCCommentaryType commentaryType)
    {
        if (commentaryType == NPCCommentaryType.Quest)
        {
            activeQuestCommentaryIDs.Remove(commentaryID);
        }
        else
        {
            activeDailyCommentaryIDs.Remove(commentaryID);
        }
    }

    //pass through
    //gets all active quest commentaries for the GetCommentaryDialogue func in ScDialogueManager
    public List<string> GetQuestCommentaryIDs()
    {
        // Returns the live list, so changes the caller makes alter the manager's state.
        return activeQuestCommentaryIDs;
    }

    //pass through
    //gets all active daily commentaries for the GetCommentaryDialogue func in ScDialogueManager
    public List<string> GetDailyCommentaryIDs()
    {
        return activeDailyCommentaryIDs;
    }

    //########################################   WALKING PATHS  ####################################################

    //daySchedules
    public void SetUpAllActiveWalkDays()
    {
        // Rebuilds the walk days from nothing: every unlocked NPC's current schedule, plus the
        // spouse schedule for a married player. It then recomputes the scene's paths.
        ClearAllSchedules();
        foreach (ScNPCSave npcSave in npcSaves.Values)
        {
            if (npcSave.IsUnlocked())
            {
                SetUpActiveWalkDay(npcSave.GetWalkSchedule());
            }
        }
        if (ScPlayerStats.Instance.IsPlayerMarried())
        {
            SetUpActiveWalkDay(spouseWalkSchedule);
        }
        SetPotentialWalkingPaths();
    }

    public void ClearAllSchedules()
    {
        // Also empties the potential paths, so nothing spawns from the discarded schedules.
        activeDaySchedules = new DaySchedules();
        potentialWalkPaths = new List<ScWalkPath>();
    }

    public void SetUpWalkSchedule(ScWalkSchedule walkSchedule, bool refreshActivePaths)
    {
        // A null schedule is ignored; refreshActivePaths controls whether the active scene's paths
        // are recomputed right away.
        if (walkSchedule != null)
        {
            SetUpActiveWalkDay(walkSchedule);
            if (refreshActivePaths)
            {
                SetPotentialWalkingPaths();
            }
        }
    }

    public void SetUpActiveWalkDay(ScWalkSchedule walkSchedule)
    {
        if (walkSchedule != null)
        {
            ScWalkDayData walkDayData = walkSchedule.GetActiveWalkDayData();
            // A schedule with no walk day active adds nothing.
            if (walkDayData != null)
            {
                activeDaySchedules.AddWalkDayToDaySchedule(walkDayData);
            }
        }
    }

    public void RemoveWalkSchedule(ScWalkSchedule walkSchedule)
    {
        // Removes the schedule's currently active walk day from the day schedules.
        ScWalkDayData walkDayData = walkSchedule.GetActiveWalkDayData();
        activeDaySchedules.RemoveWalkDayFromSchedule(walkDayData);
    }


    public void ChangeWalkSchedule(ScWalkSchedule newSchedule)
    {
        ScNPCData scheduleOwner = newSchedule.GetNPCOwner();
        ScNPCSave npcSave = GetNPCSave(scheduleOwner);

        // Only unlocked NPCs switch schedules. The new schedule's save ID is recorded on the save,
        // and the old walk day is removed before the new one is added and the scene's paths are
        // refreshed.
        if (npcSave.IsUnlocked())
        {
            ScWalkSchedule oldSchedule = npcSave.GetWalkSchedule();
            npcSave.ChangeWalkingSchedule(newSchedule.saveID);
            RemoveWalkSchedule(oldSchedule);
            SetUpWalkSchedule(newSchedule, true);
        }
    }

    public void LoadPreviousWalkSchedule(ScNPCData npcData)
    {
        ScNPCSave npcSave = GetNPCSave(npcData);
        if (npcSave.IsUnlocked())
        {
            // Switches back to the schedule the save reports as previous, through the same
            // remove-and-add path.
            ScWalkSchedule oldSchedule = npcSave.GetPreviousWalkSchedule();
            ChangeWalkSchedule(oldSchedule);
        }
    }

    //#################### CHECKING WALLKING PATHS ##########################

    private void SetPotentialWalkingPaths()
    {
        // Rebuilds the list of paths in the active scene that may bring NPCs in, then spawns those
        // already active. During a cinematic the list is emptied and nothing spawns.
        GameState curState = ScGameManager.Instance.GetGameState();
        
        if (curState == GameState.Cinematic)
        {
            potentialWalkPaths = new List<ScWalkPath>();
            return;
        }

        string sceneName = sceneManager.GetActiveSceneName();

        if (activeDaySchedules != null)
        {
            potentialWalkPaths = activeDaySchedules.GetWalkPathsForScene(sceneName);
        }
        else
        {
            potentialWalkPaths = new List<ScWalkPath>();
        }

        // During an event held in another scene, paths of NPCs attending the event are dropped;
        // the backwards loop leaves the kept paths in reverse order.
        if (curState == GameState.Event)
        {
            ScEventData eventData = eventManager.GetEventDayData();
            if (eventData.GetEventScene() == sceneName) 
            {
                potentialWalkPaths = new List<ScWalkPath>();
                //EMPTY THE LIST! NPCs are not affected by this during an event
            }
            else
            {
                List<ScWalkPath> newWalkPaths = new List<ScWalkPath>();

                for (int s = potentialWalkPaths.Count - 1; s > -1; --s)
                {
                    if (!eventData.IsNPCAtEvent(potentialWalkPaths[s].GetNPCRef()))
                    {
                        newWalkPaths.Add(potentialWalkPaths[s]);
                    }
                }
                potentialWalkPaths = newWalkPaths;
            }
        }


        // The cast truncates the running time, so 13.75 is checked as 13.
        int time24Hour = (int)time.GetRunningTime();
        CheckForEnteringNPCs(time24Hour);
    }

    private void CheckWalkingPaths(float timestamp)
    {
        // A timestamp of exactly 0 resets the schedule times and recomputes the scene's paths; any
        // other minute only checks for NPCs to spawn.
        if (timestamp == 0f)
        {
            RefreshWalkingPaths();
            return;
        }

        CheckForEnteringNPCs(timestamp);
    }

    public void RefreshWalkingPaths()
    {
        activeDaySchedules.ResetScheduleTimes();
        SetPotentialWalkingPaths();
    }

    private void CheckForEnteringNPCs(float timestamp)
    {
        // NPCs already in npcsInScene are not instantiated again. An NPC that is already present
        // only has its movement set up again when the timestamp is 0 and its path is active; at
        // other times it is left alone.
        for (int p = 0; p < potentialWalkPaths.Count; p++)
        {
            ScNPCData npcToCheck = potentialWalkPaths[p].GetNPCRef();

            if (npcsInScene.ContainsKey(npcToCheck))
            {
                if (timestamp == 0f)
                {
                    //means new scene
                    if (potentialWalkPaths[p].CheckIfPathActive(timestamp))
                    {
                        npcsInScene[npcToCheck].GetComponent<ScNPCMovement>().SetUpMovement(potentialWalkPaths[p], timestamp);
                    }
                }
            }
            else if (potentialWalkPaths[p].CheckIfPathActive(timestamp))
            {

                Vector3 spawnPoint = potentialWalkPaths[p].GetSpawnPoint();
                // Without a scene controller there is no parent folder, so the NPC is not spawned
                // now and may be spawned on a later check.
                if (ScGameManager.Instance.GetSceneController() != null)
                {
                    Transform npcFolder = ScGameManager.Instance.GetSceneController().GetNPCParentFolder();
                    GameObject npcObj = Instantiate(npcToCheck.GetNPCPrefab(), spawnPoint, Quaternion.identity, npcFolder);
                    npcObj.GetComponent<ScNPCMovement>().SetUpMovement(potentialWalkPaths[p], timestamp);
                    // Registering the spawn keeps later checks from instantiating the same NPC
                    // twice.
                    NPCInScene(npcToCheck, npcObj);
                }
            }
        }
    }

    public void NPCInScene(ScNPCData npcData, GameObject npcObj)
    {
        npcsInScene.Add(npcData, npcObj);
    }

    public void NPCExitingScene(ScNPCData npcData)
    {
        npcsInScene.Remove(npcData);
    }

    /// <summary>
    /// Returns a scene name for the NPC. During a running event it returns the event's location if
    /// the NPC attends. Otherwise it returns the active scene if the NPC is present there, or the
    /// scene its schedule gives for the current running time.
    /// </summary>
    public string FindNPCOnShip(ScNPCData npcToFind, bool isSpouse)
    {
        //if NPC is in an event, echo the location of the event
        if (ScGameManager.Instance.GetGameState() == GameState.Event)
        {
            ScEventData eventData = eventManager.GetEventDayData();
            if (eventData.IsNPCAtEvent(npcToFind))
            {
                return eventData.GetEventLocationScene();
            }
        }

        foreach (ScNPCData npcKey in npcsInScene.Keys)
        {
            if (npcKey == npcToFind)
            {
                if (isSpouse)
                {
                    // A spouse in RoomYourRoom only counts as present when its y position is above
                    // -3; otherwise the lookup falls through to the schedule.
                    if (sceneManager.GetActiveSceneName() == SceneName.RoomYourRoom.ToString())
                    {
                        if (GetNPCInScene(npcToFind).transform.position.y > -3f)
                        {
                            return sceneManager.GetActiveSceneName();
                        }
                    }
                    else
                    {
                        return sceneManager.GetActiveSceneName();
                    }
                }
                else
                {
                    return sceneManager.GetActiveSceneName();
                }
            }
        }
        string sceneName = activeDaySchedules.FindNPC(npcToFind, time.GetRunningTime());

        // For a spouse, a scheduled RoomCryogen location is reported as RoomYourRoom.
        if (isSpouse)
        {
            if (sceneName == SceneName.RoomCryogen.ToString())
            {
                sceneName = SceneName.RoomYourRoom.ToString();
            }
        }
        return sceneName;
    }

    public ScNPCController GetNPCInScene(ScNPCData npcNeeded)
    {
        if (npcsInScene.ContainsKey(npcNeeded))
        {
            return npcsInScene[npcNeeded].GetComponent<ScNPCController>();
        }
        return null;
    }

    public ScNPCSave GetNPCSave(ScNPCData npcData)
    {
        if (npcSaves.ContainsKey(npcData.saveID))
        {
            return npcSaves[npcData.saveID];
        }
        // An NPC missing from allNPCData has no save, so this logs an error and returns null.
        Debug.LogError(npcData.name + " this npc data needs to be added to the npc manager array in order for the NPC to be set up properly.");
        return null;
    }

    public ScNPCData GetNPCDataRef(string npcDataSaveID)
    {
        if (npcSaves.ContainsKey(npcDataSaveID))
        {
            return npcSaves[npcDataSaveID].npcData;
        }
        return null;
    }

    public bool CanNPCGenerateQuest(ScNPCData npcToCheck)
    {
        // Indexes directly, so unlike GetNPCSave an unknown save ID throws KeyNotFoundException.
        return npcSaves[npcToCheck.saveID].OnCrew();
    }

    //pass through
    public int GetNPCCrewCount()
    {
        int count = 0;
        // Counts by the data asset's crew-member flag, not by whether the save has joined the
        // crew.
        foreach(ScNPCSave npcSave in npcSaves.Values)
        {
            if (npcSave.npcData.IsCrewMember())
            {
                count++;
            }
        }
        return count;
    }

    public int GetFriendshipLevelCount()
    {
        return friendshipLevels.Length;
    }

    public float GetMaxFriendshipPoints()
    {
        return maxFriendshipPoints.floatValue;
    }

    public int GetFriendPtsCasualDialogue()
    {
        return friendshipPtsTable.GetCausalDialogueFriendPts();
    }

    public int GetFriendPtsCourtship()
    {
        return friendshipPtsTable.GetCourtshipFriendPts();
    }

    public int GetFriendPtsMission()
    {
        return friendshipPtsTable.GetMissionFriendPts();
    }

    public int GetFriendPtsGift(int creditValue, GiftLevel giftLevel, bool isBirthday)
    {
        return friendshipPtsTable.GetGiftFriendPts(creditValue, giftLevel, isBirthday);
    }

    public void GiveFriendPtsBonusInEvent(ScNPCData npcToAdjust, ScItemData itemGiven)
    {
        // The bonus comes from the points table for that item and is applied straight to the NPC's
        // save.
        int bonusPts = friendshipPtsTable.GetItemBonusFriendPts(itemGiven);
        ScNPCSave npcSave = GetNPCSave(npcToAdjust);
        npcSave.AdjustFriendshipPts(bonusPts);
    }

    public int GetFriendPtsBonusItem(ScItemData itemBonus)
    {
        return friendshipPtsTable.GetItemBonusFriendPts(itemBonus);
    }

    public ScNPCFriendshipLevel GetNPCFriendLevel(string friendLvID)
    {
        for(int f = 0; f < friendshipLevels.Length; ++f)
        {
            // Matches by save ID; an unknown ID logs a warning and returns null.
            if(friendshipLevels[f].saveID == friendLvID)
            {
                return friendshipLevels[f];
            }
        }
        Debug.LogWarning("K: You are requesting a friendship level save id that is not set up on the NPC manager in the friendship level array: " + friendLvID);
        return null;
    }

    //this is what is used most often
    public ScNPCFriendshipLevel GetNPCFriendLevelByEnum(NPCFriendshipLevel friendLevel)
    {
        for (int f = 0; f < friendshipLevels.Length; ++f)
        {
            if (friendshipLevels[f].GetFriendshipEnum() == friendLevel)
            {
                return friendshipLevels[f];
            }
        }
        Debug.LogWarning("K: You are requesting a friendship level that is not set up on the NPC manager in the friendship level array.");
        // An unknown enum logs a warning and falls back to the first level rather than null.
        return friendshipLevels[0];
    }

    public ScNPCFriendshipLevel GetNPCFriendLevelByIndex(int indexToGet)
    {
        // An index at or past the array length logs a warning and returns null.
        if (indexToGet < friendshipLevels.Length)
        {
            return friendshipLevels[indexToGet];
        }
        Debug.LogWarning("K: A friendship level index is requested but is outside of the array length: " + indexToGet);
        return null;
    }

    public int GetNpcCountAtOrAboveFriendLv(ScNPCFriendshipLevel friendLevel)
    {
        // Counts every save, locked or not, whose current level index is at least the given
        // level's.
        int count = 0;
        foreach(ScNPCSave npc in npcSaves.Values)
        {
            if (IsNpcAtOrAboveFriendLv(npc, friendLevel))
            {
                count++;
            }
        }
        return count;
    }

    public bool IsNpcAtOrAboveFriendLv(ScNPCSave npcSave, ScNPCFriendshipLevel levelReached)
    {
        // Compares array positions, so a higher index ranks as a higher level.
        return npcSave.GetNPCSaveFriendLevel().GetFriendshipIndex() >= levelReached.GetFriendshipIndex();
    }

    /// <summary>
    /// Predicts whether adding pointsAdding would reach one of the listed levels. The threshold is
    /// the maximum points times the current level's required share: with 1000 max and 0.4 required,
    /// 350 + 60 = 410 reaches 400. The next index is clamped to the last level, so at the top the
    /// current level itself is compared.
    /// </summary>
    public bool PreCheckFriendshipStatusIncrease(ScNPCData npcData, int pointsAdding, NPCFriendshipLevel[] preCheckForLevelUps)
    {
        ScNPCSave npcSave = GetNPCSave(npcData);
        ScNPCFriendshipLevel friendLvSave = GetNPCFriendLevel(npcSave.GetFriendLvID());

        if (npcSave.GetFriendshipPts() + pointsAdding >= maxFriendshipPoints.floatValue * friendLvSave.GetFriendPercentageRequired())
        { 
            int nextIndex = Mathf.Clamp(friendLvSave.GetFriendshipIndex() + 1, 0, GetFriendshipLevelCount() - 1);
            ScNPCFriendshipLevel nextFriendLvSave = GetNPCFriendLevelByIndex(nextIndex);

            for (int p = 0; p < preCheckForLevelUps.Length; p++)
            {
                if (preCheckForLevelUps[p] == nextFriendLvSave.GetFriendshipEnum())
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The level is re-read from the save on each pass, so one call can pass several levels. For
    /// example, with 0.35 reached, a level requiring 0.3 advances and one requiring 0.6 stops the
    /// loop. A level that does not advance by points also stops it.
    /// </summary>
    public void CheckForFriendshipStatusIncreases(ScNPCSave npcSave, float percentageReached)
    {
        bool checking = true;

        while (checking)
        {
            ScNPCFriendshipLevel friendLvSave = GetNPCFriendLevel(npcSave.GetFriendLvID());
            if (friendLvSave.GetFriendshipIndex() < friendshipLevels.Length)
            {
                if (friendLvSave.UseFriendshipPtsToAdvance() && friendLvSave.PassFriendshipRequirement(percentageReached))
                {
                    npcSave.AdvanceFriendshipStatus();
                }
                else
                {
                    checking = false;
                }
            }
            else
            {
                checking = false;
            }
        }
    }

    public void SetNPCToCourt(ScNPCSave npcSaveToSetForDate)
    {
        npcToCourt = npcSaveToSetForDate;
    }

    /// <summary>
    /// SetNPCToCourt must have run first. This records the courtship, awards the courtship points,
    /// marks today as used and clears the target.
    /// </summary>
    public void CourtshipComplete()
    {
        npcToCourt.SaveCourtshipRecord();
        npcToCourt.AdjustFriendshipPts(GetFriendPtsCourtship());
        npcCourtToday = true;
        npcToCourt = null;
    }

    public void RewardQuestFriendPts(ScNPCData npcAttachedToQuest)
    {
        GetNPCSave(npcAttachedToQuest).AdjustFriendshipPts(GetFriendPtsMission());
    }
}
