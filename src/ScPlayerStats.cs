/*
 * Owns the player's live stats and everything driven by them. It sets the stats up at start or
 * swaps in a loaded save, clamps and reports each change through AdjustStat, refills energy and
 * health each day, and queues stat gains that are applied later together with captain XP. Every
 * change updates the HUD, and most also notify the tracker, notifications, the player controller
 * or the microbe tool. The statsSave object is the single shared state; SetUpManager or LoadSave
 * must run before any other method reads it. Tool and house upgrades are stored there and pushed
 * back out to dependents whenever they change.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScPlayerStats : MonoBehaviour, IManager {
    //Get instance
    public static ScPlayerStats Instance { get; set; }

    /// <summary>
    /// Replaced wholesale by LoadSave, so anything else that reads it should call
    /// GetPlayerStatsSave again after a load.
    /// </summary>
    private ScPlayerStatsSave statsSave;
    //Character's stats
    [SerializeField]
    private ScStatBase[] characterStats;
    [SerializeField]
    private ScSaveIDDatabase statRewardMaxDatabase;
    [SerializeField]
    private int levelUpCaptnEveryPts = 5000;
    [SerializeField]
    private ScFloatVariable maxCaptnLvPtsPerStat;
    [SerializeField]
    private ScCaptainLevelData[] captainLevels;
    [SerializeField]
    private ScCaptainEvalData[] captainEvals;
    [SerializeField]
    private int lowEnergyLastWarning;
    [SerializeField]
    private int exhaustedEnergyPenalty;
    [SerializeField]
    private int lateNightEnegeryPenalty;
    [SerializeField]
    private ScNPCData catDataRef;
    [SerializeField]
    private ScCinematicData engagementCine;
    [SerializeField]
    private ScCinematicData weddingCine;
    //Notify the player that they are exhausted.
    [SerializeField]
    private string exhaustedNotifyKey;
    [SerializeField]
    private Sprite exhaustedSupportSprite;
    //Notify the player that they are almost out of energy.
    [SerializeField]
    private string lowEnergyKey;
    [SerializeField]
    private Sprite lowEnergySprite;
    //Debug Upgrades
    [SerializeField]
    private GameObject microbeRadiusNormal;
    [SerializeField]
    private GameObject microbeRadiusUpgrd;

    private Dictionary<string, ScStatRewardMaxData> statMaxDict = new Dictionary<string, ScStatRewardMaxData>();
    /// <summary>
    /// Set by ExhaustedPenalty and LateNightPenalty, then consumed and reset on the next day
    /// advance.
    /// </summary>
    private bool exhaustedPenalty;
    private bool lateNightPenalty;
    private ScGeneralText exhaustedText;
    //Total real-time playtime.
    private float lastPlaytimeSaved;

    private ScCalendar calendar;
    private ScPlayerController playerController;

    /// <summary>
    /// Order matters. Stats are set up before statsSave is built from them, and the controller and
    /// calendar are fetched before anything can call AdjustStat or AdvanceDayStats, which use them.
    /// </summary>
    public void SetUpManager() {
        //Singleton
        if(Instance != null && Instance != this)
            Destroy(gameObject);
        else
            Instance = this;
        
        //Update the time since the game was started.
        UpdateLastPlaytimeNow();

        //Set up Stats
        for(int i = 0; i < characterStats.Length; i++) {
            characterStats[i].SetUpStatBase();
        }
        BuildStatRewardMaxDatabase();

        //Save the initial data for stats.
        statsSave = new ScPlayerStatsSave(characterStats);

        //Set up the localized strings for necessary data.
        exhaustedText = ScLocalizationManager.Instance.GetText(exhaustedNotifyKey);

        //Notify other necessary scripts.
        playerController = ScGameManager.Instance.GetPlayerController();
        calendar = ScGameManager.Instance.GetCalendarManager();

        //Update HUD stats
        UpdateHudStats();
        //Notify dependencies of the current upgrade levels.
        NotifyDependentsOfPlayerUpgrade();
    }

    /// <summary>
    /// Call once: entries are added with Dictionary.Add, so a repeated saveID, or a second call,
    /// throws. Each entry is cast to ScStatRewardMaxData, so an entry of another type throws too.
    /// </summary>
    public void BuildStatRewardMaxDatabase() {
        List<ScSaveIDData> boosterList = statRewardMaxDatabase.GetAllData();

        for(int i = 0; i < boosterList.Count; i++) {
            ScStatRewardMaxData aData = (ScStatRewardMaxData)boosterList[i];
            statMaxDict.Add(aData.saveID, aData);
        }
    }

   public System.Collections.IEnumerator LoadSave(ScPlayerSave playerSave) {
        // The loaded stats replace the fresh ones built in SetUpManager.
        statsSave = playerSave.GetPlayerStatsSave();

        //Update the time since the game was started.
        UpdateLastPlaytimeNow();

        // Runs before the HUD update so the HUD shows maxima matching the current inspector base
        // maxima and reward maxima.
        ReconcileStatMaxLevels();
        UpdateHudStats();
        // Writes the saved cat name onto the shared cat NPC data, so other systems show it.
        catDataRef.OverwriteName(statsSave.GetCatName());
        NotifyDependentsOfPlayerUpgrade();

        yield return null;
    }

    /// <summary>
    /// Energy is topped up to max minus any penalties. For example, with max 100, current 30 and an
    /// exhausted penalty of 20, the difference is 70 - 20 = 50, giving 80. The difference goes
    /// through AdjustStat, so it is still clamped to 0..max.
    /// </summary>
    public System.Collections.IEnumerator AdvanceDayStats() {
        //Energy
        ScStatBase energyStat = statsSave.statsDict[PlayerStat.Energy];
        float energyDifference = energyStat.maxValue - energyStat.baseValue;
        if(exhaustedPenalty) {
            energyDifference -= exhaustedEnergyPenalty;

            //Notify the player that they are now exhausted.
            ScNotificationManager.Instance.AddNotification(exhaustedText, exhaustedSupportSprite, false);
            exhaustedPenalty = false;
        }
        if(lateNightPenalty) {
            energyDifference -= lateNightEnegeryPenalty;

            //Notify the player that they are exhausted from being up late.
            ScNotificationManager.Instance.AddNotification(exhaustedText, exhaustedSupportSprite, false);
            lateNightPenalty = false;
        }
        AdjustStat(PlayerStat.Energy, energyDifference);

        //Health
        ScStatBase healthStat = statsSave.statsDict[PlayerStat.Health];
        // Health is refilled fully, with no penalties.
        float healthDifference = healthStat.maxValue - healthStat.baseValue;
        AdjustStat(PlayerStat.Health, healthDifference);

        //Track Playtime
        calendar.GetDateInternal();
        // Converts seconds of real time since the last stamp into minutes. For example, 900 s
        // gives 15 minutes added to the saved playtime.
        float minutesSinceLastSaved = (Time.realtimeSinceStartup - lastPlaytimeSaved) / 60f;
        statsSave.AddPlaytimeMinutes(minutesSinceLastSaved);

        //Update the time since the game was started. We must call this here because sleep garbage but also just in case manual save is not called before totalTime is accessed.
        UpdateLastPlaytimeNow();

        yield return null;
    }

    //Update the time since the game was started.
    private void UpdateLastPlaytimeNow() {
        lastPlaytimeSaved = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Credits go to their own counter; every other stat goes through the generic HUD stat update.
    /// </summary>
    private void UpdateHudStats() {
        foreach(PlayerStat statEnum in statsSave.statsDict.Keys) {
            if(statEnum == PlayerStat.Credits)
                ScUIManager.Instance.creditsCounter.UpdateValue(statsSave.statsDict[statEnum].baseValue);
            else
                ScUIManager.Instance.UpdateHudStat(statsSave.statsDict[statEnum]);
        }
    }

    public ScPlayerStatsSave GetPlayerStatsSave() {
        return statsSave;
    }

    public bool GetLockToolSort() {
        return statsSave.GetLockToolSort();
    }

    public void SetLockToolSort(bool lockTools) {
       statsSave.LockToolSort(lockTools);
    }

    /// <summary>
    /// Unknown name kinds are ignored. The cat name is also written onto the cat NPC data so
    /// dialogue and UI match the save.
    /// </summary>
    public void SetCustomName(CustomNames nameToSave, string newName) {
        switch (nameToSave) {
            case CustomNames.Player: {
                statsSave.SetPlayerName(newName);
                break;
            }
            case CustomNames.Ship: {
                statsSave.SetShipName(newName);
                break;
            }
            case CustomNames.Cat: {
                statsSave.SetCatName(newName);
                catDataRef.OverwriteName(newName);
                break;
            }

            default: {
                break;
            }
        }
    }

    /// <summary>
    /// Unknown kinds return a fixed fallback text instead of throwing.
    /// </summary>
    public string GetCustomName(CustomNames nameToGet) {
        switch (nameToGet) {
            case CustomNames.Player: {
                return statsSave.GetPlayerName();
            }
            case CustomNames.Ship: {
                return statsSave.GetShipName();
            }
            case CustomNames.Cat: {
                return statsSave.GetCatName();
            }
            default: {
                return "name not found";
            }
        }
    }

    public string GetFileName() {
        return statsSave.GetPlayerFileName();
    }

    public bool IsPlayerSingle() {
        return (!statsSave.IsMarried() && !statsSave.IsEngaged());
    }

    public bool IsPlayerMarried() {
        return statsSave.IsMarried();
    }

    /// <summary>
    /// Adds the wedding cinematic to the save list, then the engagement one.
    /// </summary>
    public void GetEngaged(ScNPCData spouseData) {
        statsSave.SetIsEngaged(spouseData);
        ScCinematicManager cineMgr = ScGameManager.Instance.GetCinematicManager();
        cineMgr.AddCinematicToSaveList(weddingCine);
        cineMgr.AddCinematicToSaveList(engagementCine);
    }

    /// <summary>
    /// Pathfinding is set up again only when a map generator currently exists, then the spouse NPC
    /// is set up.
    /// </summary>
    public void GetMarried(string spouseID) {
        statsSave.SetIsMarried(spouseID);
        ScMapGenerator mapGeneratorScript = ScGameManager.Instance.GetMapManager().GetMapGenerator();
        if(mapGeneratorScript != null)
            mapGeneratorScript.SetUpAStar();
        ScGameManager.Instance.GetNPCManager().SetUpSpouse(spouseID, true);
    }

    public void AddChild(int childNumber, ScNPCData childData) {
        statsSave.SetHasChild(childNumber, childData.saveID);
    }

    /// <summary>
    /// Returns false only on the very first call and records that it happened. Every later call
    /// returns true.
    /// </summary>
    public bool FirstNightMessage() {
        if(!statsSave.firstNightMessage) {
            statsSave.firstNightMessage = true;
            return false;
        } else
            return true;
    }

    /// <summary>
    /// Adds the full max as the amount; the clamp in AdjustStat then leaves the stat exactly at
    /// max.
    /// </summary>
    public void AdjustStatMax(PlayerStat statToMax) {
        AdjustStat(statToMax, statsSave.statsDict[statToMax].maxValue);
    }

    /// <summary>
    /// Energy losses during an event are dropped entirely. The low-energy check sees the unclamped
    /// target value, so a drop below zero still counts as drained.
    /// </summary>
    public void AdjustStat(PlayerStat statToAdjust, float amount) {
        ScStatBase stat = statsSave.statsDict[statToAdjust];
        if(statToAdjust == PlayerStat.Energy) {
            //Cut scenes specifically ask to ignore negative energy.
            if(ScGameManager.Instance.GetGameControllerStat(GameControllers.InEvent) && amount < 0)
                return;
            //Check if the energy is low.
            CheckForLowEnergy(stat.baseValue, stat.baseValue + amount);
        }
        //max stat = 0 means no max should exist
        if(stat.maxValue != 0) {
            // When a stat is already above its max, the change is only floored at 0. For example,
            // with max 100 and base 120, -10 gives 110, so the excess drains down gradually
            // instead of being cut to 100.
            if(stat.baseValue > stat.maxValue) {
                stat.baseValue = Mathf.Clamp(stat.baseValue + amount, 0, stat.baseValue + amount);
                if(amount > 0)
                    Debug.LogWarning("K: You are adjusting a stat that has exceeded it's max value and is not being reduced: " + statToAdjust.ToString() + " " + amount.ToString() + " maxValue: " + stat.maxValue.ToString());
            } else
                stat.baseValue = Mathf.Clamp(stat.baseValue + amount, 0, stat.maxValue);
        } else {
            // A max of 0 means the stat has no cap. For example, credits at 50 with -80 become 0.
            if((stat.baseValue + amount) >= 0)
                stat.baseValue += amount;
            else
                stat.baseValue = 0;
        }
        // The HUD and the tracker get the requested amount, not the amount actually applied after
        // clamping.
        ScUIManager.Instance.UpdateHudStat(stat);
        ScTrackerManager.Instance.PlayerStatChange(statToAdjust, amount);
    }

    /// <summary>
    /// Queued gains are capped so that current plus pending never exceeds the per-stat limit. For
    /// example, with a limit of 1000, 950 already counted and 100 requested, only 50 is queued. If
    /// the stat is already at or over the limit, nothing is queued.
    /// </summary>
    public void AdjustStatQuarterlyQueue(PlayerStat playerStat, float amount) {

        float currentPoints = GetStatValue(playerStat) + GetStatPendingValue(playerStat);

        float addPoints = amount;
        if(currentPoints + addPoints > maxCaptnLvPtsPerStat.floatValue) {
            addPoints = maxCaptnLvPtsPerStat.floatValue - currentPoints;
        }

        if(addPoints > 0f) {
            statsSave.AddStatPending(playerStat, addPoints);
        }
    }

    /// <summary>
    /// Each positive pending value is applied to its stat and also added as captain XP. Pending
    /// values are not cleared here; ClearPendingStatsList does that.
    /// </summary>
    public void ProcessStatQuarterlyQueue() {
        int startCaptainLv = GetCaptainLevel();
        foreach(PlayerStat statKey in statsSave.pendingStatsDict.Keys) {
            float pendingValue = statsSave.pendingStatsDict[statKey];
            if(pendingValue > 0f) {
                AdjustStat(statKey, pendingValue);

                AdjustStat(PlayerStat.CaptainXP, pendingValue);
            }
        }

        int endCaptainLv = GetCaptainLevel();
        if(startCaptainLv != endCaptainLv) {
            // Unlocks rewards for every level crossed, not just the final one. For example, going
            // from level 2 to 4 unlocks levels 3 and 4 in order.
            while(startCaptainLv < endCaptainLv) {
                startCaptainLv++;
                captainLevels[startCaptainLv].UnlockCaptainLevelRewards();
            }
        }
    }

    public int GetCaptainLevel() {
        // For example, 12345 XP / 5000 = 2.469, which floors to level 2. The result is held within
        // 0..10.
        return Mathf.Clamp(Mathf.FloorToInt(GetStatValue(PlayerStat.CaptainXP) / levelUpCaptnEveryPts), 0, 10);
    }
    public string GetCaptainTitle(int captnLevel) {
        return captainLevels[captnLevel].GetCaptainTile();
    }

    public void ClearPendingStatsList() {
        statsSave.ClearPendingStatsDict();
    }

    /// <summary>
    /// A saved index past the end of the array falls back to the first evaluation.
    /// </summary>
    public ScCaptainEvalData GetCaptainEvalNext() {
        int savedIndex = statsSave.GetCaptnEvalIndex();
        if(savedIndex > captainEvals.Length - 1) {
            Debug.LogWarning("K: The saved captain eval index is out of range for the captain eval data array on player stats. Defaulting to index 0.");
            return captainEvals[0];
        }

        return captainEvals[savedIndex];
    }

    /// <summary>
    /// Wraps around: after the last evaluation the index returns to 0.
    /// </summary>
    public void AdvanceCaptainEval() {
        int nextCaptainIndex = statsSave.GetCaptnEvalIndex();
        nextCaptainIndex++;
        if(nextCaptainIndex > captainEvals.Length - 1) {
            nextCaptainIndex = 0;
        }

        statsSave.SetCaptnEvalIndex(nextCaptainIndex);
    }

    /// <summary>
    /// The warning fires only when energy crosses the threshold going down. With a threshold of 20,
    /// a drop from 25 to 18 warns, but 18 to 10 does not. Reaching 0 or below calls EnergyDrained
    /// on every such change.
    /// </summary>
    public void CheckForLowEnergy(float startValue, float endValue) {
        if(startValue > lowEnergyLastWarning && endValue <= lowEnergyLastWarning) {
            ScPlayerEquippedManager.Instance.FireLowEnergy();
            ScNotificationManager.Instance.AddNotification(lowEnergyKey, lowEnergySprite, true);
        }
        if(endValue <= 0) {
            playerController.EnergyDrained();
        }
    }

    public void ExhaustedPenalty() {
        exhaustedPenalty = true;
    }

    public void LateNightPenalty() {
        lateNightPenalty = true;
    }

    public float GetStatValue(PlayerStat statToGet) {
        return statsSave.GetStat(statToGet);
    }

    public float GetStatPendingValue(PlayerStat statToGet) {
        return statsSave.GetStatPending(statToGet);
    }

    public ScStatBase GetStat(PlayerStat statToGet) {
        return statsSave.statsDict[statToGet];
    }

    /// <summary>
    /// Exact float equality, so a stat only fractionally under its max is not reported as at max.
    /// </summary>
    public bool IsStatAtMax(PlayerStat statToGet) {
        return statsSave.statsDict[statToGet].baseValue == statsSave.statsDict[statToGet].maxValue;
    }

    public void AddStatRewardMax(ScStatRewardMaxData statRewardMaxToAdd) {
        ScStatBase statToAdjust = GetStat(statRewardMaxToAdd.GetStatToAdjust());
        statToAdjust.AddStatRewardMax(statRewardMaxToAdd);
        ScUIManager.Instance.UpdateHudStat(statToAdjust);
    }

    public void RemoveStatRewardMax(ScStatRewardMaxData statRewardMaxToRemove) {
        ScStatBase statToAdjust = GetStat(statRewardMaxToRemove.GetStatToAdjust());
        statToAdjust.RemoveStatRewardMax(statRewardMaxToRemove);
        ScUIManager.Instance.UpdateHudStat(statToAdjust);
    }

    /// <summary>
    /// Only permanent boosters, marked by a duration of -1, that raise a stat maximum are applied.
    /// The max is raised first, then the current value rises by the same amount so the extra room
    /// is filled. Other boosters only log a warning.
    /// </summary>
    public void AddNewBooster(ScItemDataBooster booster) {
        ScStatRewardMaxData statRewardMax = booster.GetStatRewardMax();
        if(booster.BoosterDuration() == -1) {
            if(booster.AdjustMaxStat()) {
                ScStatBase statToAdjust = statsSave.statsDict[statRewardMax.GetStatToAdjust()];
                AddStatRewardMax(statRewardMax);
                AdjustStat(statToAdjust.statEnum, statRewardMax.GetAmountToAdjust());
            } else {
                Debug.LogWarning("K: You are trying to save a permanent booster that is not max stat related. We have not implemented this case yet. Need to design further is we want this feature.");
            }
        } else {
            Debug.LogWarning("K: You are trying to set up a temporary booster which has not been implemented yet. Need to design further if we want this feature.");
        }
    }

    public void UpdatePlayerHouseLv(int houseLv) {
        statsSave.SetHouseLevel(houseLv);
        NotifyDependentsOfPlayerUpgrade();
    }

    /// <summary>
    /// The active tool is replaced only when the saveID differs, which avoids needless dependent
    /// updates.
    /// </summary>
    public void UpdatePlayerHighestToolLv(ScItemData playerTool) {
        //Only update if the saveID has changed.
        if(statsSave.GetActiveToolData(playerTool.toolData.toolType).saveID != playerTool.saveID) {
            statsSave.SetToolLevel(playerTool.toolData.toolType, playerTool.saveID);
            NotifyDependentsOfPlayerUpgrade();
        }
    }

    /// <summary>
    /// Pushes the current upgrade state to the HUD icons and the microbe manager. The tool level
    /// picks the radius object: below 3 shows the normal radius, and 3 or more shows the upgraded
    /// one.
    /// </summary>
    private void NotifyDependentsOfPlayerUpgrade() {
        ScUIManager.Instance.UpdatePlayerUpgradeIcons();
        ScItemData playerMicrobeTool = statsSave.GetActiveToolData(Tools.MicrobeDetector);
        ScGameManager.Instance.GetMicrobeManager().SetActiveMicrobeTool(playerMicrobeTool);

        if(playerMicrobeTool.toolData.toolLevel < 3) {
            microbeRadiusNormal.SetActive(true);
            microbeRadiusUpgrd.SetActive(false);
        } else {
            microbeRadiusNormal.SetActive(false);
            microbeRadiusUpgrd.SetActive(true);
        }
    }

    /// <summary>
    /// Returns null for an unknown ID, so callers must handle a missing entry.
    /// </summary>
    public ScStatRewardMaxData GetStatRewardMaxData(string statID) {
        if(statMaxDict.ContainsKey(statID)) {
            return statMaxDict[statID];
        } else {
            Debug.LogWarning("K: A Stat Reward Max data file was not found: " + statID);
            return null;
        }
    }

    /// <summary>
    /// Each loaded stat is reconciled against the inspector baseMaxValue of the stat at the same
    /// index, matched by its statEnum.
    /// </summary>
    private void ReconcileStatMaxLevels() {
        for(int i = 0; i < characterStats.Length; i++) {
            GetStat(characterStats[i].statEnum).ReconcileMaxValueOnLoad(this, characterStats[i].baseMaxValue);
        }
    }
}
