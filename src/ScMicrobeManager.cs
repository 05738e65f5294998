/*
 * Keeps the microbes placed in each scene, turns a detector scan around the player's feet into one
 * combined direction result, and completes counter goals as catches build up. FindAllMicrobes must
 * run before GetClosestMicrobeFound or GetMicrobeScanResults, because both read the
 * distance-sorted list it rebuilds. Each scene's list is stored in microbesInWorld, and the
 * selected scene's list becomes activeMicrobeList. The five type counters are recounted from that
 * list and shown on the HUD. Goal progress comes from the tracker's Found count for each item
 * group, and each group save holds one pending goal: the first counter prize it has not yet
 * earned.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScMicrobeManager : MonoBehaviour, IManager
{
    /// <summary>
    /// Filled from the sorted group list in both SetUpMicrobeSave and LoadSave.
    /// </summary>
    [SerializeField] ScWndMicrobeBoard wndMicrobeBoard;

    /// <summary>
    /// RollForMicrobe picks one of these by the active tool's level; any level other than 2, 3 or 4
    /// uses level 1.
    /// </summary>
    [SerializeField] ScLoot microbeLootLevel1;
    [SerializeField] ScLoot microbeLootLevel2;
    [SerializeField] ScLoot microbeLootLevel3;
    [SerializeField] ScLoot microbeLootLevel4;

    /// <summary>
    /// GetSuperLootMatch searches this table by itemGroupID.
    /// </summary>
    [SerializeField] ScLootTable microbeSuperTable;
    
    [SerializeField] ScHudMicrobe hudMicrobe;

    /// <summary>
    /// SetNextMicrobeGoalReference takes the first entry not yet earned, so the array order is the
    /// order in which goals are given.
    /// </summary>
    [SerializeField] ScMicrobeCounterData[] counterPrizes;

    /// <summary>
    /// Counts of microbes in activeMicrobeList by type. ResetAllMicrobeCounts recounts them and
    /// MicrobeFound lowers them by one.
    /// </summary>
    private int goodCount;
    private int badCount;
    private int neutralCount;
    private int wildCount;
    /// <summary>
    /// Counts loot items that have no microbeData.
    /// </summary>
    private int imposterCount;

    /// <summary>
    /// Keyed by scene name and emptied by AdvanceDayReset.
    /// </summary>
    private Dictionary<string, List<ScMicrobeWorldActive>> microbesInWorld = new Dictionary<string, List<ScMicrobeWorldActive>>();
    /// <summary>
    /// Points at the same list object stored in microbesInWorld for the current scene, so removing
    /// an entry here also removes it from the saved scene list.
    /// </summary>
    private List<ScMicrobeWorldActive> activeMicrobeList = new List<ScMicrobeWorldActive>();
    /// <summary>
    /// Rebuilt on every FindAllMicrobes call and sorted nearest first.
    /// </summary>
    private List<ScMicrobeWorldObj> microbeObjsInRaycast = new List<ScMicrobeWorldObj>();

    private ScItemData activeMicrobeTool;

    /// <summary>
    /// Total of microbes found in one of the four directions by the last GetMicrobeScanResults
    /// call. It keeps its old value when that call returns early on Miss or Hit.
    /// </summary>
    private int displayFoundCount = 1;

    private ScMicrobeSave microbeSave;
    private ScBulletinBoardMicrobe microbeBoardObj;

    private ScMiniGameManager miniGameManager;
    private ScPlayerRaycaster playerRaycaster;

    /// <summary>
    /// True only while ReopenMicrobeBoardWindow is subscribed, so OnDisable removes the handler
    /// only when it was added.
    /// </summary>
    bool subscribeWindowClosed;
    public ScMicrobeSave GetMicrobeSave() { return microbeSave; }
    /// <summary>
    /// SetActiveMicrobeTool must have been called first, because this reads the tool's data
    /// directly.
    /// </summary>
    public int GetActiveMicrobeToolLevel() { return activeMicrobeTool.toolData.toolLevel; }

    private void OnDisable()
    {
        ScTrackerManager.Instance.OnMicrobeCatchListeners -= CheckForCounterPrizes;
        if (subscribeWindowClosed)
        {
            ScUIManager.Instance.WindowIsClosedListeners -= ReopenMicrobeBoardWindow;
            subscribeWindowClosed = false;
        }
    }

    /// <summary>
    /// Builds a fresh save and caches the minigame manager and raycaster, then listens for catches
    /// so each one can complete goals.
    /// </summary>
    public void SetUpManager()
    {
        SetUpMicrobeSave();
        miniGameManager = ScGameManager.Instance.GetMiniGameManager();
        playerRaycaster = ScGameManager.Instance.GetPlayerRaycaster();
        ScTrackerManager.Instance.OnMicrobeCatchListeners += CheckForCounterPrizes;
    }

    private void SetUpMicrobeSave()
    {
        // The same sorted list sets the order of the group saves and the layout of the board.
        List<ScItemData> microbeGroupSortedList = GetMicrobeGroupListSorted();
        microbeSave = new ScMicrobeSave(microbeGroupSortedList);
        SetAllMicrobeGoalReferences();
        wndMicrobeBoard.SetUpMicrobeBoard(microbeGroupSortedList);
    }

    /// <summary>
    /// Replaces the fresh save with the loaded one. SetMicrobeDataRef then relinks item data and
    /// adds groups the save lacks, before goals and the board are set.
    /// </summary>
    public IEnumerator LoadSave(ScPlayerSave saveData)
    {
        microbeSave = saveData.GetMicrobeSave();
        List<ScItemData> microbeGroupSortedList = GetMicrobeGroupListSorted();
        microbeSave.SetMicrobeDataRef(microbeGroupSortedList);
        SetAllMicrobeGoalReferences();
        wndMicrobeBoard.SetUpMicrobeBoard(microbeGroupSortedList);
        yield return null;
    }

    public void FindAllMicrobes()
    {
        microbeObjsInRaycast = new List<ScMicrobeWorldObj>();
        // Always do this in case a microbe moved
        List<ScInteractable> microbesInRaycast = playerRaycaster.RaycastAtPlayerFeetForMicrobes();
        for (int i = 0; i < microbesInRaycast.Count; i++)
        {
            // The cast requires every interactable from this raycast to be a ScMicrobeWorldObj.
            ScMicrobeWorldObj checkThisMicrobe = (ScMicrobeWorldObj)microbesInRaycast[i];
            microbeObjsInRaycast.Add(checkThisMicrobe);
            // Stores each microbe's distance and its Hit or direction state before the sort below
            // reads it.
            checkThisMicrobe.SetDistanceAndDirection();
        }

        // With zero or one microbe there is nothing to sort.
        if (microbeObjsInRaycast != null && microbeObjsInRaycast.Count > 1)
        {
            microbeObjsInRaycast = microbeObjsInRaycast.OrderBy(dist => dist.GetDistanceFromPlayer()).ToList();
        }
    }

    /// <summary>
    /// Returns the nearest microbe from the last FindAllMicrobes call, or null if none was found.
    /// </summary>
    public ScInteractable GetClosestMicrobeFound()
    {
        if (microbeObjsInRaycast == null || microbeObjsInRaycast.Count < 1)
        {
            return null;
        }
        return microbeObjsInRaycast[0];
    }

    /// <summary>
    /// Returns Miss when nothing was found and Hit when the nearest microbe is within its hit
    /// distance. Otherwise it merges the directions of all found microbes into one result. For
    /// example, two to the left and one above give the key "lu", which returns NearbyLeftUp and
    /// sets displayFoundCount to 3.
    /// </summary>
    public MicrobeResults GetMicrobeScanResults()
    {
        if (microbeObjsInRaycast == null || microbeObjsInRaycast.Count < 1)
        {
            return MicrobeResults.Miss;
        }

        // Only the nearest microbe is checked for Hit; a Hit state on any later microbe falls to
        // the warning branch below and is not counted.
        if (microbeObjsInRaycast[0].GetMicrobeState() == MicrobeResults.Hit)
        {
            return MicrobeResults.Hit;
        }

        int countDown = 0;
        int countLeft = 0;
        int countRight = 0;
        int countUp = 0;

        for (int i = 0; i < microbeObjsInRaycast.Count; i++)
        {
            MicrobeResults microbeDirection = microbeObjsInRaycast[i].GetMicrobeState();
            switch (microbeDirection)
            {
                case MicrobeResults.NearbyDown:
                    countDown++;
                    break;
                case MicrobeResults.NearbyLeft:
                    countLeft++;
                    break;
                case MicrobeResults.NearbyRight:
                    countRight++;
                    break;
                case MicrobeResults.NearbyUp:
                    countUp++;
                    break;
                default:
                    Debug.LogWarning("K: A Microbe Scan results is not returning a cardnial direction: " + microbeObjsInRaycast[i].GetMicrobeState().ToString());
                    break;
            }
        }
        displayFoundCount = countDown + countLeft + countRight + countUp;

        // Letters are added in the fixed order d, l, r, u, so each set of directions has exactly
        // one key. All 15 non-empty keys appear in the switch.
        string resultsID = string.Empty;
        if (countDown > 0) { resultsID += "d";  }
        if (countLeft > 0) { resultsID += "l"; }
        if (countRight > 0) { resultsID += "r"; }
        if (countUp > 0) { resultsID += "u"; }

        switch (resultsID)
        {
            case "d":
                return MicrobeResults.NearbyDown;
            case "dl":
                return MicrobeResults.NearbyDownLeft;
            case "dlr":
                return MicrobeResults.NearbyDownLeftRight;
            case "dlru":
                return MicrobeResults.NearbyDownLeftRightUp;
            case "dlu":
                return MicrobeResults.NearbyDownLeftUp;
            case "dr":
                return MicrobeResults.NearbyDownRight;
            case "dru":
                return MicrobeResults.NearbyDownRightUp;
            case "du":
                return MicrobeResults.NearbyDownUp;
            case "l":
                return MicrobeResults.NearbyLeft;
            case "lr":
                return MicrobeResults.NearbyLeftRight;
            case "lru":
                return MicrobeResults.NearbyLeftRightUp;
            case "lu":
                return MicrobeResults.NearbyLeftUp;
            case "r":
                return MicrobeResults.NearbyRight;
            case "ru":
                return MicrobeResults.NearbyRightUp;
            case "u":
                return MicrobeResults.NearbyUp;
        }

        // Reached only when no microbe reported one of the four directions, which leaves the key
        // empty.
        Debug.LogWarning("K: No direction was set for a nearby Microbe");
        return MicrobeResults.Miss;
    }

    public int DisplayFoundCount()
    {
        return displayFoundCount;
    }

    /// <summary>
    /// Keeps only microbe items of Normal quality and sorts them by microbe type, then by DNA
    /// required. Every kept item must have microbeData for the sort to work.
    /// </summary>
    public List<ScItemData> GetMicrobeGroupListSorted()
    {
        List<ScItemData> allMicrobeData = ScItemDatabase.Instance.GetItemListByType(ItemType.Microbe);
        List<ScItemData> filteredMicrobeData = new List<ScItemData>();
        for (int i = 0; i < allMicrobeData.Count; i++)
        {
            if (allMicrobeData[i].itemQuality == ItemQuality.Normal) { filteredMicrobeData.Add(allMicrobeData[i]); }
        }
        filteredMicrobeData = filteredMicrobeData.OrderBy(microbe => microbe.microbeData.microbeType).ThenBy(microbe => microbe.microbeData.dnaAmountRequired).ToList();
        return filteredMicrobeData;
    }

    /// <summary>
    /// Returns null rather than an enumerator, so the body runs as soon as it is called. All
    /// scenes' saved microbes are dropped, but activeMicrobeList is kept and recounted.
    /// </summary>
    public IEnumerator AdvanceDayReset()
    {
        microbesInWorld = new Dictionary<string, List<ScMicrobeWorldActive>>();
        ResetAllMicrobeCounts();
        return null;
    }

    public void SetActiveMicrobeTool(ScItemData microbeTool)
    {
        activeMicrobeTool = microbeTool;
    }

    /// <summary>
    /// Returns null for a scene with no saved list. Otherwise it makes that list active, recounts
    /// it, and returns the same list object.
    /// </summary>
    public List<ScMicrobeWorldActive> GetSavedMicrobesList(string sceneName)
    {
        if (microbesInWorld.ContainsKey(sceneName))
        {
            SetNewActiveMicrobesList(sceneName);
            return activeMicrobeList;
        }

        return null;        
    }

    /// <summary>
    /// Adds or replaces the scene's list and then makes it active, which refreshes the counts and
    /// the HUD.
    /// </summary>
    public void SaveNewMicrobesInWorldList(string sceneName, List<ScMicrobeWorldActive> newMicrobeList)
    {
        if (microbesInWorld.ContainsKey(sceneName))
        {
            microbesInWorld[sceneName] = newMicrobeList;
        }
        else
        {
            microbesInWorld.Add(sceneName, newMicrobeList);
        }
        SetNewActiveMicrobesList(sceneName);
    }

    private void SetNewActiveMicrobesList(string sceneName)
    {
        activeMicrobeList = microbesInWorld[sceneName];
        ResetAllMicrobeCounts();
    }

    public ScLoot RollForMicrobe()
    {
        int toolLevel = activeMicrobeTool.toolData.toolLevel;
        switch (toolLevel)
        {
            case 4:
                return microbeLootLevel4.RollForLoot();
            case 3:
                return microbeLootLevel3.RollForLoot();
            case 2:
                return microbeLootLevel2.RollForLoot();
            default:
                return microbeLootLevel1.RollForLoot();
        }        
    }

    /// <summary>
    /// Returns the super-table entry whose loot item has the same itemGroupID as currentLoot. If
    /// none matches, it keeps currentLoot and logs a warning.
    /// </summary>
    public ScLoot GetSuperLootMatch(ScLoot currentLoot)
    {
        ScLoot[] entireLootTable = microbeSuperTable.GetEntireLootTable();
        ScLoot newLootItem = currentLoot;
        for (int i = 0; i < entireLootTable.Length; i++)
        {
            if (newLootItem.GetLootItem().itemGroupID == entireLootTable[i].GetLootItem().itemGroupID)
            {
                newLootItem = entireLootTable[i];
                break;
            }
        }

        if (currentLoot == newLootItem)
        {
            Debug.LogWarning("K: Requested super microbe is missing from super loot table on the microbe manager: " + currentLoot.GetLootItem().name + " Awarding the standard microbe.");
        }
        return newLootItem;
    }

    /// <summary>
    /// Empties the active list, so the counts drop to zero and the HUD shows zero.
    /// </summary>
    public void RefreshScene()
    {
        activeMicrobeList = new List<ScMicrobeWorldActive>();
        ResetAllMicrobeCounts();        
    }

    /// <summary>
    /// Finds the entry whose stored position equals microbePos; Unity's Vector3 equality allows a
    /// tiny tolerance. It starts the minigame with that loot, lowers the type count, updates the
    /// HUD and removes the entry, then stops at the first match.
    /// </summary>
    public void MicrobeFound(Vector3 microbePos)
    {
        for (int i = 0; i < activeMicrobeList.Count; i++)
        {
            if (activeMicrobeList[i].GetMicrobePosition() == microbePos)
            {
                miniGameManager.PrepMicrobeGame(activeMicrobeList[i].GetMicrobeLoot());
                AdjustCount(activeMicrobeList[i].GetMicrobeLoot().GetLootItem(), -1);
                UpdateMicrobeHud();
                activeMicrobeList.Remove(activeMicrobeList[i]);
                return;
            }
        }
        Debug.LogWarning("K: A microbe has been found that is not in the active microbe list for this scene. Something is reporting wrong.");
    }

    /// <summary>
    /// Sets all counts to zero, then adds one for each microbe in activeMicrobeList.
    /// </summary>
    private void ResetAllMicrobeCounts()
    {
        goodCount = 0;
        badCount = 0;
        neutralCount = 0;
        wildCount = 0;
        imposterCount = 0;
        List<ScMicrobeWorldActive> microbesInScene = activeMicrobeList;
        for (int i = 0; i < microbesInScene.Count; i++)
        {
            AdjustCount(microbesInScene[i].GetMicrobeLoot().GetLootItem(), +1);
        }
        UpdateMicrobeHud();
    }

    /// <summary>
    /// An item with no microbeData counts as an imposter. An item whose microbeType is None or any
    /// type not listed changes no count.
    /// </summary>
    private void AdjustCount(ScItemData microbeItem, int amount)
    {
        if (microbeItem.microbeData == null)
        {
            imposterCount += amount;
            return;
        }
        switch (microbeItem.microbeData.microbeType)
        {
            case MicrobeType.Good:
                goodCount += amount;
                return;
            case MicrobeType.Bad:
                badCount += amount;
                return;
            case MicrobeType.Neutral:
                neutralCount += amount;
                return;
            case MicrobeType.Wild:
                wildCount += amount;
                return;
        }
    }

    public void UpdateMicrobeHud()
    {
        hudMicrobe.RefreshMicrobeCount();
    }

    public int GetMicrobeCount()
    {
        return goodCount + badCount + neutralCount + wildCount + imposterCount;
    }

    public int GetMicrobeTypeCount(MicrobeType typeToGet)
    {
        switch (typeToGet)
        {
            // None reads the imposter count, matching how AdjustCount files items with no
            // microbeData.
            case MicrobeType.None:
                return imposterCount;
            case MicrobeType.Good:
                return goodCount;
            case MicrobeType.Bad:
                return badCount;
            case MicrobeType.Neutral:
                return neutralCount;
            case MicrobeType.Wild:
                return wildCount;
        }
        return 0;
    }

    /// <summary>
    /// Runs for each catch reported by the tracker and again after each new goal is set. The
    /// group's total Found count is compared with the pending goal's requirement. A completed goal
    /// sets the next goal, which checks again, so one catch can complete several goals in a row:
    /// with 12 found and goals of 5 and 10, both complete.
    /// </summary>
    public void CheckForCounterPrizes(ScItemData microbeFound)
    {
        // The item's group must have a save, since the next line calls a method on it.
        ScMicrobeGroupSave microbeGroup = GetMicrobeSingleSave(microbeFound.itemGroupID);
        if (microbeGroup.GetMicrobePendingGoal() == null) { return; }
        if (GetMicrobeCount(microbeFound) >= microbeGroup.GetMicrobePendingGoal().GetMicrobeCountRequired())
        {
            microbeGroup.PendingGoalComplete();
            SetMicrobeBoardNotification();
            SetNextMicrobeGoalReference(microbeGroup);
        }
    }

    /// <summary>
    /// Reads the tracker's Found count for the whole item group, not only this exact item.
    /// </summary>
    public float GetMicrobeCount(ScItemData microbeData)
    {
        return ScTrackerManager.Instance.GetTrackerItemGroupSave(microbeData).GetTrackerGroupCount(TrackAction.Found);
    }

    public void SetAllMicrobeGoalReferences()
    {
        Dictionary<string, ScMicrobeGroupSave> allMicrobeSave =  microbeSave.GetAllMicrobeGroupSaves();
        foreach (ScMicrobeGroupSave microbeGroup in allMicrobeSave.Values)
        {
            SetNextMicrobeGoalReference(microbeGroup);
        }
    }

    /// <summary>
    /// Picks the first counter prize the group has not earned, or null when all are earned, and
    /// stores it as the pending goal.
    /// </summary>
    public void SetNextMicrobeGoalReference(ScMicrobeGroupSave microbeGroupSave)
    {
        ScMicrobeCounterData goal = null;
        for (int i = 0; i < counterPrizes.Length; i++)
        {
            if (!microbeGroupSave.RewardAlreadyEarned(counterPrizes[i].saveID))
            {
                goal = counterPrizes[i];
                break;
            }
        }

        microbeGroupSave.SetNewPendingGoal(goal);
        if (goal != null)
        {
            //There will be an instance or two where the microbe discovered is already higher then the first goal. Need another check.
            CheckForCounterPrizes(microbeGroupSave.itemData);
        }
    }

    /// <summary>
    /// Updates the board icon, shows the reward text box, and subscribes so the board reopens when
    /// that window closes.
    /// </summary>
    public void AwardMicrobeCounterReward(ScMicrobeCounterData counterData)
    {
        SetMicrobeBoardNotification();

        ScUIManager.Instance.CreateTextBoxForLoot(counterData.GetMicrobeCountLoot(), TrackAction.Reward, BoxType.Reward);
        ScUIManager.Instance.WindowIsClosedListeners += ReopenMicrobeBoardWindow;
        subscribeWindowClosed = true;
    }

    /// <summary>
    /// Sets the icon from whether any group has pending rewards; does nothing until a bulletin
    /// board has registered.
    /// </summary>
    public void SetMicrobeBoardNotification()
    {
        if (microbeBoardObj != null)
        {
            microbeBoardObj.SetIconForBulletin(microbeSave.MicrobeRewardsPending());
        }
    }

    public void SetMicrobeBoardObj(ScBulletinBoardMicrobe microbeBulletin)
    {
        microbeBoardObj = microbeBulletin;
        SetMicrobeBoardNotification();
    }

    /// <summary>
    /// Runs once per reward: it removes itself from the event before opening the board.
    /// </summary>
    public void ReopenMicrobeBoardWindow()
    {
        ScUIManager.Instance.WindowIsClosedListeners -= ReopenMicrobeBoardWindow;
        subscribeWindowClosed = false;
        ScUIManager.Instance.OpenWindow(Window.microbeBoard);
    }

    public ScMicrobeGroupSave GetMicrobeSingleSave(string microbeGroupID)
    {
        return microbeSave.GetMicrobeGroupSave(microbeGroupID);
    }

    /// <summary>
    /// Searches the prizes by saveID and returns null with a warning if none matches.
    /// </summary>
    public ScMicrobeCounterData GetMicrobeCounterReward(string rewardID)
    {
        for (int i = 0; i < counterPrizes.Length; i++)
        {
            if (counterPrizes[i].saveID == rewardID)
            {
                return counterPrizes[i];
            }
        }
        Debug.LogWarning("K: Requesting a microbe counter data reward that does not exist on the microbe manager: " + rewardID);
        return null;
    }


}
