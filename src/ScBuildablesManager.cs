/*
 * Keeps the directory of save data for every placed building and drives their timed progress.
 * SetUpManager or LoadSave supplies the ScBuildablesSave that all Get, Create, Add and Delete
 * methods read and write by building id. The day and minute listener lists are walked by
 * AdvanceMachinesDay and by AdvanceMachinesQuarterHour, which is subscribed to the time manager.
 * Power is shared out by SetPowerStates in powerOrderMachineID order. Garden bot coverage lives in
 * runtime grids that are not saved and are rebuilt as bots register after each load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;


public class ScBuildablesManager : MonoBehaviour, IManager {
    [SerializeField]
    private ScSoundData sfxBuild;
    [SerializeField]
    private ScSoundData sfxDestroy;
    [SerializeField]
    private ScSoundData sfxTearingDown;
    [SerializeField]
    private ScSaveIDDatabase buildingUpgdDatabase;

    // Machine Directories
    private ScBuildablesSave builtSave;
    /// <summary>
    /// Machines advanced per day change. The list is filled and emptied through
    /// AddMachineToDayListeners and RemoveMachineFromDayListeners and is not part of builtSave.
    /// </summary>
    List<ScMachineSave> advanceDayMachines = new List<ScMachineSave>();
    /// <summary>
    /// Machines advanced by elapsed minutes on each quarter-hour tick, and by whole skipped days in
    /// AdvanceMachinesDay.
    /// </summary>
    List<ScMachineSave> advanceMinutesMachines = new List<ScMachineSave>();
    /// <summary>
    /// Runtime-only garden bot registration. LoadSave empties both this list and
    /// activeGardenBotGrid, so bots must register again after a load.
    /// </summary>
    List<string> registeredGardenBots = new List<string>();
    List<ScGardenBotGrid> activeGardenBotGrid = new List<ScGardenBotGrid>();
    /// <summary>
    /// Set by UpgradeAnimalPod and cleared at the end of BuildingUpgradeSequence.
    /// activeBuildingUpgdId names the building that IsBuildingInActiveUpgrade reports as upgrading.
    /// </summary>
    ScBuildingUpgradeData activeBuildingUpgd = null;
    string activeBuildingUpgdId = string.Empty;
    /// <summary>
    /// The sell bin lives outside builtSave. It is replaced wholesale by SaveSellBinList and
    /// emptied by ResetSellBin.
    /// </summary>
    List<ScItemSave> sellBin = new List<ScItemSave>();

    /// <summary>
    /// Clock value at the previous quarter-hour tick, used to measure elapsed minutes.
    /// </summary>
    float lastTimeStamp;

    ScTime timeManager;

    #region Unity Functions / Scene Management
    public bool IsBuildingInActiveUpgrade(string buildingID) {
        return buildingID == activeBuildingUpgdId;
    }

    private void OnDisable() {
        // Relies on SetUpManager having assigned timeManager and subscribed this handler.
        timeManager.QuarterUpdateListeners -= AdvanceMachinesQuarterHour;
    }
    #endregion

    // get all the data needed to save machine gameObject

    public ScBuildablesSave GetBuildablesSave() {
        return builtSave;
    }


    public void SetUpManager() {
        // Starts from an empty directory; LoadSave replaces it when a player save exists.
        builtSave = new ScBuildablesSave();

        timeManager = ScGameManager.Instance.GetTimeManager();
        // Seeding the timestamp before subscribing makes the first tick measure from the current
        // time.
        lastTimeStamp = timeManager.GetTime();
        timeManager.QuarterUpdateListeners += AdvanceMachinesQuarterHour;

        SetUpBuildingUpgrades();
    }

    private void SetUpBuildingUpgrades() {
        // Every entry is cast to ScBuildingUpgradeData, so the database must hold only that type
        // or the cast throws.
        List<ScSaveIDData> allUpgds = buildingUpgdDatabase.GetAllData();
        for (int i = 0; i < allUpgds.Count; i++) {
            ((ScBuildingUpgradeData)allUpgds[i]).BuildText();
        }
    }

    public IEnumerator LoadSave(ScPlayerSave playerSave) {
        // Replaces the whole directory. The loops below reconnect the loaded saves to this
        // manager, to the animal manager and to their stored items.
        builtSave = playerSave.GetBuildablesSave();

        foreach (ScMachineSingleSave singleMachSave in builtSave.machSinglesDict.Values) {
            singleMachSave.SetUpMachineSave(this);
        }
        foreach (ScMachineProducerSave producerSave in builtSave.machProducersDict.Values) {
            producerSave.SetUpMachineSave(this);
        }
        foreach (ScPlanterSave planterMachSave in builtSave.plantersDict.Values) {
            planterMachSave.SetUpMachineSave(this);
        }

        ScAnimalManager animalManager = ScGameManager.Instance.GetAnimalManager();
        foreach (ScAnimalPodSave animalPodSave in builtSave.animalPodDict.Values) {
            animalPodSave.SetUpAnimalPod(animalManager);
        }

        foreach (ScStorageBinSave storageSave in builtSave.storageDict.Values) {
            storageSave.LoadItemsInStorageList();
        }

        // Runs after every machine save is set up, because SetPowerStates looks machines up in
        // these dictionaries.
        OnLoadRefreshBuildables();
        
        // Garden bot grids are not in the save, so they start empty and refill as bots register.
        registeredGardenBots = new List<string>();
        activeGardenBotGrid = new List<ScGardenBotGrid>();

        yield return null;
    }

    private void OnLoadRefreshBuildables() {
        SetPowerStates();

        // If any of the three id lists still holds entries, the code lowers the Power stat by its
        // base value, empties the lists and refreshes the preload-dependent scenes. When all three
        // are empty, nothing happens.
        if (builtSave.machineGardenBots.Count != 0
            || builtSave.machineSolarPanels.Count != 0
            || builtSave.machineSilos.Count != 0) {
            ScStatBase powerStat = ScPlayerStats.Instance.GetStat(PlayerStat.Power);
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Power, -powerStat.baseValue);

            builtSave.machineGardenBots = new List<string>();
            builtSave.machineSilos = new List<string>();
            builtSave.machineSolarPanels = new List<string>();

            ScGameManager.Instance.RefreshPreloadDependentScenes();
        }
    }
    #region Advance Machines Timed
    /// <summary>
    /// Duplicates are ignored, so a machine is advanced once per call even if it is added twice.
    /// </summary>
    public void AddMachineToDayListeners(ScMachineSave machineToAdd) {
        if (!advanceDayMachines.Contains(machineToAdd)) {
            advanceDayMachines.Add(machineToAdd);
        }
    }

    public void RemoveMachineFromDayListeners(ScMachineSave machineToRemove) {
        if (advanceDayMachines.Contains(machineToRemove)) {
            advanceDayMachines.Remove(machineToRemove);
        }
    }

    /// <summary>
    /// These machines advance on the quarter-hour tick and in AdvanceMachinesDay; duplicates are
    /// ignored.
    /// </summary>
    public void AddMachineToHourListeners(ScMachineSave machineToAdd) {
        if (!advanceMinutesMachines.Contains(machineToAdd)) {
            advanceMinutesMachines.Add(machineToAdd);
        }
    }

    public void RemoveMachineFromHourListeners(ScMachineSave machineToRemove) {
        if (advanceMinutesMachines.Contains(machineToRemove)) {
            advanceMinutesMachines.Remove(machineToRemove);
        }
    }

    /// <summary>
    /// Measures the minutes since the previous tick on a 1440-minute day and passes them to every
    /// minute machine.
    /// </summary>
    public void AdvanceMachinesQuarterHour(float time) {
        if (advanceMinutesMachines.Count > 0) {
            float passedTime = time - lastTimeStamp;

            // A wrap past midnight is counted across it: a last value of 1430 and a time of 15
            // give (1440 - 1430) + 15 = 25 minutes. An unchanged time also takes this branch and
            // gives 1440.
            if (time <= lastTimeStamp) {
                passedTime = (1440f - lastTimeStamp) + time;
            }

            // Iterating from the end keeps the loop valid if a machine removes itself from the
            // list during AdvanceProgress.
            for (int i = advanceMinutesMachines.Count - 1; i >= 0; i--) {
                advanceMinutesMachines[i].AdvanceProgress(passedTime);
            }
        }
        // Updated even when no minute machines exist, so time that passed while the list was empty
        // is never applied later.
        lastTimeStamp = time;
    }

    /// <summary>
    /// Advances day machines, empties planter water and advances animal pods. For multi-day jumps
    /// it also gives minute machines the skipped whole days.
    /// </summary>
    public IEnumerator AdvanceMachinesDay(int advanceDays) {

        for (int i = advanceDayMachines.Count - 1; i >= 0; i--) {
            advanceDayMachines[i].AdvanceProgress(advanceDays);
        }
        // Planters lose their water on every day advance.
        foreach (ScPlanterSave planterSave in builtSave.plantersDict.Values) {
            planterSave.ResetWater();
        }
        foreach (ScAnimalPodSave podSave in builtSave.animalPodDict.Values) {
            // needs to always advance animals even if its 0
            podSave.AdvanceDays(advanceDays);
        }

        // Minute machines receive only the days beyond the first. Three days give (3 - 1) * 1440 =
        // 2880 minutes; one day adds nothing here.
        if (advanceDays > 1) {
            int minutesToAdvanceFarAway = (advanceDays - 1) * 1440;
            for (int i = advanceMinutesMachines.Count - 1; i >= 0; i--) {
                advanceMinutesMachines[i].AdvanceProgress(minutesToAdvanceFarAway);
            }
        }
        yield return null;
    }

    #endregion
    #region General Buildables
    public IEnumerator ResetSellBin() {
        sellBin = new List<ScItemSave>();
        yield return null;
    }

    public List<ScItemSave> GetSellBinList() {
        return sellBin;
    }

    public void SaveSellBinList(List<ScItemSave> sellBinList) {
        sellBin = sellBinList;
    }

    // storage manager will manage max item limits at this point
    public ScStorageBinSave GetStorageBinItemList(string id, ScItemData storageItem) {
        // An existing bin only gets its item data refreshed. A new bin is built with 0 as its
        // second constructor argument and stored under id before it is returned.
        if (builtSave.storageDict.ContainsKey(id)) {
            builtSave.storageDict[id].SetItemData(storageItem);
            return builtSave.storageDict[id];
        }
        else {
            ScStorageBinSave newStorageSave = new ScStorageBinSave(id, 0, storageItem);
            builtSave.storageDict.Add(id, newStorageSave);
            return builtSave.storageDict[id];
        }
    }

    /// <summary>
    /// Returns the first bin of the given type in dictionary enumeration order, or null when none
    /// matches.
    /// </summary>
    public ScStorageBinSave GetStorageBinSaveByType(StorageType storageType) {
        foreach (ScStorageBinSave storageBin in builtSave.storageDict.Values) {
            if (storageBin.GetStorageType() == storageType) {
                return storageBin;
            }
        }
        return null;
    }

    public void SaveStorageBinList(string id, List<ScItemSave> updatedList) {
        // Unknown ids are ignored.
        if (builtSave.storageDict.ContainsKey(id)) {
            builtSave.storageDict[id].UpdateStorageItems(updatedList);
        }
    }

    public void DeleteStorageBinSave(string id) {
        if (builtSave.storageDict.ContainsKey(id)) {
            builtSave.storageDict.Remove(id);
        }
    }

    /// <summary>
    /// GetMachineProducerSave creates a save when the id is missing, so this check is the way to
    /// tell new from existing.
    /// </summary>
    public bool IsNewMachineProducer(string id) {
        return !builtSave.machProducersDict.ContainsKey(id);
    }

    // get save data from sceneObject
    public ScMachineProducerSave GetMachineProducerSave(string id, ScItemData buildingData) {
        if (builtSave.machProducersDict.ContainsKey(id)) {
            return builtSave.machProducersDict[id];
        }
        else {
            // A new producer is connected to this manager before SetUpSelfProduction runs, and
            // only then is it stored.
            ScMachineProducerSave newProducerMachineSave = new ScMachineProducerSave(buildingData);
            newProducerMachineSave.SetUpMachineSave(this);
            newProducerMachineSave.SetUpSelfProduction();
            builtSave.machProducersDict.Add(id, newProducerMachineSave);
            return builtSave.machProducersDict[id];
        }
    }

    public void DeleteMachineProducerSave(string id) {
        if (builtSave.machProducersDict.ContainsKey(id)) {
            // PrepSaveForRemoval runs while the save is still registered, before the entry is
            // dropped.
            builtSave.machProducersDict[id].PrepSaveForRemoval();
            builtSave.machProducersDict.Remove(id);
        }
    }

    public bool IsNewMachineSingle(string id) {
        return !builtSave.machSinglesDict.ContainsKey(id);
    }

    // get save data from sceneObject
    public ScMachineSingleSave GetMachineSingleSave(string id, ScItemData buildingData) {
        // Creates and connects a save on the first request for an id; later requests return the
        // same instance.
        if (builtSave.machSinglesDict.ContainsKey(id)) {
            return builtSave.machSinglesDict[id];
        }
        else {
            ScMachineSingleSave newSingleMachineSave = new ScMachineSingleSave(buildingData);
            newSingleMachineSave.SetUpMachineSave(this);
            builtSave.machSinglesDict.Add(id, newSingleMachineSave);
            return builtSave.machSinglesDict[id];
        }
    }

    public void DeleteMachineSingleSave(string id) {
        if (builtSave.machSinglesDict.ContainsKey(id)) {
            // The save is prepared for removal before it leaves the dictionary.
            builtSave.machSinglesDict[id].PrepSaveForRemoval();
            builtSave.machSinglesDict.Remove(id);
        }
    }

    // get save data from sceneObject
    public ScPlanterSave GetPlantersSave(string id) {
        // Returns null for unknown ids; callers then use CreateNewPlanterSave.
        if (builtSave.plantersDict.ContainsKey(id)) {
            return builtSave.plantersDict[id];
        }
        return null;
    }

    /// <summary>
    /// Dictionary.Add throws on an id that already exists, so use this only after GetPlantersSave
    /// has returned null.
    /// </summary>
    public ScPlanterSave CreateNewPlanterSave(string id, ScItemData planterItemData) {
        ScPlanterSave newPlanterSave = new ScPlanterSave(planterItemData);
        newPlanterSave.SetUpMachineSave(this);
        builtSave.plantersDict.Add(id, newPlanterSave);
        return builtSave.plantersDict[id];
    }

    public void DeletePlanterSave(string id) {
        if (builtSave.plantersDict.ContainsKey(id)) {
            builtSave.plantersDict[id].PrepSaveForRemoval();
            builtSave.plantersDict.Remove(id);
        }
    }

    /// <summary>
    /// Works as an upsert: an existing save keeps its stored index and only refreshes its item
    /// data.
    /// </summary>
    public ScDecorationSave AddDecorationSave(string id, ScItemData decoData) {
        if (builtSave.decorationDict.ContainsKey(id)) {
            builtSave.decorationDict[id].SetItemData(decoData);
        }
        else {
            ScDecorationSave newSave = new ScDecorationSave(id, decoData);
            builtSave.decorationDict.Add(id, newSave);
        }
        return builtSave.decorationDict[id];
    }

    public void RemoveDecorationSave(string id) {
        if (builtSave.decorationDict.ContainsKey(id)) {
            builtSave.decorationDict.Remove(id);
        }
    }

    public ScDecorTableSave AddDecorationTableSave(string id, ScItemData decoData) {
        if (builtSave.decorTableDict.ContainsKey(id)) {
            builtSave.decorTableDict[id].SetItemData(decoData);
        }
        else {
            ScDecorTableSave newSave = new ScDecorTableSave(id, decoData);
            builtSave.decorTableDict.Add(id, newSave);
        }

        return builtSave.decorTableDict[id];
    }

    public void RemoveDecorationTableSave(string id) {
        if (builtSave.decorTableDict.ContainsKey(id)) {
            builtSave.decorTableDict.Remove(id);
        }
    }

    /// <summary>
    /// Returns true only when a new bot save was created. An existing id just gets its item data
    /// refreshed.
    /// </summary>
    public bool AddGardenBot(string id, ScItemData botData) {
        if (builtSave.machGardenBotsDict.ContainsKey(id)) {
            builtSave.machGardenBotsDict[id].SetItemData(botData);
            return false;
        }
        else {
            ScBuildGardenBotSave newBotSave = new ScBuildGardenBotSave(id, botData);
            builtSave.machGardenBotsDict.Add(id, newBotSave);
            return true;
        }
    }

    public void RemoveGardenBot(string id) {
        if (builtSave.machGardenBotsDict.ContainsKey(id)) {
            builtSave.machGardenBotsDict.Remove(id);
        }
    }

    public bool IsGardenBotRegisteredOnGrid(string gardenBotID) {
        return registeredGardenBots.Contains(gardenBotID);
    }

    /// <summary>
    /// Adds the bot id without a duplicate check; IsGardenBotRegisteredOnGrid lets callers avoid a
    /// second registration. Each tile gets one grid shared by every bot covering it, and any
    /// planter on a covered tile takes the bot as a sprinkler.
    /// </summary>
    public void RegisterGardenBotOnGrid(List<ScMapTileSave> mapTileSave, string gardenBotID) {
        registeredGardenBots.Add(gardenBotID);
        for (int i = 0; i < mapTileSave.Count; i++) {
            ScGardenBotGrid grid = GetMatchingGardenBotGrid(mapTileSave[i]);

            if (grid == null) {
                ScGardenBotGrid newGrid = new ScGardenBotGrid(mapTileSave[i], gardenBotID);
                activeGardenBotGrid.Add(newGrid);
            }
            else {
                grid.AddGardenBotToList(gardenBotID);
            }

            string guid = mapTileSave[i].GetBuildingGuid();
            // A tile with a non-empty building guid is looked up as a planter; guids not found in
            // plantersDict are skipped.
            if (guid != String.Empty) {
                // it has a guid so its a planter
                if (builtSave.plantersDict.ContainsKey(guid)) {
                    builtSave.plantersDict[guid].SetUpSprinkler(gardenBotID);
                }

            }
        }
    }

    /// <summary>
    /// Removes the id from every grid and drops grids left with no bots; iterating backward keeps
    /// indexes valid during removal. Every planter is then asked to remove this bot's sprinkler.
    /// </summary>
    public void UnregisterGardenBotOnGrid(string gardenBotID) {
        registeredGardenBots.Remove(gardenBotID);

        for (int i = activeGardenBotGrid.Count - 1; i > -1; i--) {
            activeGardenBotGrid[i].RemoveGardenBotFromList(gardenBotID);

            if (activeGardenBotGrid[i].GetGardenBotIDList().Count < 1) {
                activeGardenBotGrid.Remove(activeGardenBotGrid[i]);
            }
        }

        foreach (string key in builtSave.plantersDict.Keys) {
            builtSave.plantersDict[key].RemoveSprinkler(gardenBotID);
        }
    }

    /// <summary>
    /// Returns the first grid whose tile equals the given tile under ==, or null.
    /// </summary>
    public ScGardenBotGrid GetMatchingGardenBotGrid(ScMapTileSave mapTileToGet) {
        for (int i = 0; i < activeGardenBotGrid.Count; i++) {
            if (activeGardenBotGrid[i].GetMapTileSave() == mapTileToGet) {
                return activeGardenBotGrid[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Gives a newly placed planter the sprinklers of every bot already covering any of its tiles.
    /// The planter must already be in plantersDict, or the indexer throws.
    /// </summary>
    public void SetPlanterSprinklerCoverage(string planterGuid, List<ScMapTileSave> planterTiles) {
        for (int i = 0; i < planterTiles.Count; i++) {
            ScGardenBotGrid gridToCheck = GetMatchingGardenBotGrid(planterTiles[i]);
            if (gridToCheck != null) {
                List<string> gardenBotIDs = gridToCheck.GetGardenBotIDList();
                for (int j = 0; j < gardenBotIDs.Count; j++) {
                    builtSave.plantersDict[planterGuid].SetUpSprinkler(gardenBotIDs[j]);
                }

            }
        }
    }

    /// <summary>
    /// Shares the Power maximum in powerOrderMachineID order. Each machine gets its full
    /// requirement while enough remains, the first one that doesn't fit gets what is left, and
    /// later ones get 0. With a maximum of 10 and requirements of 4, 5 and 3, the machines get 4, 5
    /// and 1.
    /// </summary>
    public void SetPowerStates() {
        int totalPowerUsed = 0;
        int tempPower = (int)ScPlayerStats.Instance.GetStat(PlayerStat.Power).maxValue;

        for (int i = 0; i < builtSave.powerOrderMachineID.Count; i++) {
            string machineID = builtSave.powerOrderMachineID[i];
            ScMachineSave machineSaveToSet = GetMachineSaveByID(machineID);
            int powerRequired = machineSaveToSet.machineItemData.buildData.powerRequired;
            // The full requirement is counted even when a machine is underpowered, so the example
            // above totals 12.
            totalPowerUsed += powerRequired;
            if (tempPower >= powerRequired) {
                machineSaveToSet.SetPower(powerRequired);
                tempPower -= powerRequired;
            }
            else {
                machineSaveToSet.SetPower(tempPower);
                tempPower = 0;
            }
        }

        // Use this to check if power needed is over max limit. Updates stat display
        float currentPowerNeeded = ScPlayerStats.Instance.GetStatValue(PlayerStat.PowerNeeded);
        // PowerNeeded moves by the difference so it ends equal to totalPowerUsed: a current value
        // of 9 and a total of 12 give +3.
        float adjustAmt = totalPowerUsed - currentPowerNeeded;

        ScPlayerStats.Instance.AdjustStat(PlayerStat.PowerNeeded, adjustAmt);
    }

    /// <summary>
    /// Appending puts the new machine last in line for power.
    /// </summary>
    public void AddPowerMachine(string machineIDToAdd) {
        builtSave.powerOrderMachineID.Add(machineIDToAdd);
        SetPowerStates();
    }

    public void RemovePowerMachine(string machineIDToRemove) {
        builtSave.powerOrderMachineID.Remove(machineIDToRemove);
        SetPowerStates();
    }

    /// <summary>
    /// Changes the Power maximum, then reruns the allocation so machines pick up the new budget.
    /// </summary>
    public void PowerIncreased(ScStatRewardMaxData amountToIncrease) {
        ScPlayerStats.Instance.AddStatRewardMax(amountToIncrease);
        SetPowerStates();
        ScNotificationManager.Instance.AlertIconOn(AlertIcons.Power, true);
    }

    public void PowerDecreased(ScStatRewardMaxData amountToDecrease) {
        ScPlayerStats.Instance.RemoveStatRewardMax(amountToDecrease);
        SetPowerStates();
        ScNotificationManager.Instance.AlertIconOn(AlertIcons.Power, true);
    }

    /// <summary>
    /// Searches planters, then single machines, then producers. An unknown id logs an error and
    /// returns null.
    /// </summary>
    private ScMachineSave GetMachineSaveByID(string buildingID) {

        if (builtSave.plantersDict.ContainsKey(buildingID)) {
            return builtSave.plantersDict[buildingID];
        }
        else if (builtSave.machSinglesDict.ContainsKey(buildingID)) {
            return builtSave.machSinglesDict[buildingID];
        }
        else if (builtSave.machProducersDict.ContainsKey(buildingID)) {
            return builtSave.machProducersDict[buildingID];
        }
        else {
            Debug.LogError("K: You are requesting a machine save for a building that does not exist in planters, single, or producing machines. Need to add another machine type to check?");
            return null;
        }
    }
    #endregion

    #region Decorations!
    #region Solar - vistage from another era
    /// <summary>
    /// Follows the same contract as AddGardenBot: returns true only when a new entry is created.
    /// </summary>
    public bool AddSolarPanel(string id, ScItemData solarData) {
        if (builtSave.machSolarPanelsDict.ContainsKey(id)) {
            builtSave.machSolarPanelsDict[id].SetItemData(solarData);
            return false;
        }
        else {
            ScBuildSolarSave newSolarSave = new ScBuildSolarSave(id, solarData);
            builtSave.machSolarPanelsDict.Add(id, newSolarSave);
            return true;
        }
    }

    public void RemoveSolarPanel(string id) {
        if (builtSave.machSolarPanelsDict.ContainsKey(id)) {
            builtSave.machSolarPanelsDict.Remove(id);
        }
    }
    #endregion
    #region Silo
    /// <summary>
    /// Returns true only for a new silo id; an existing silo just refreshes its item data.
    /// </summary>
    public bool AddSilo(string id, ScItemData siloData) {
        if (builtSave.machSilosDict.ContainsKey(id)) {
            builtSave.machSilosDict[id].SetItemData(siloData);
            return false;
        }
        else {
            ScBuildSiloSave newSiloSave = new ScBuildSiloSave(id, siloData);
            builtSave.machSilosDict.Add(id, newSiloSave);
            return true;
        }
    }

    public void RemoveSilo(string id) {
        if (builtSave.machSilosDict.ContainsKey(id)) {
            builtSave.machSilosDict.Remove(id);
        }
    }

    /// <summary>
    /// Only the stat maximum changes; unlike PowerIncreased, no reallocation runs.
    /// </summary>
    public void FeedCapacityIncreased(ScStatRewardMaxData statRewardMaxData) {
        ScPlayerStats.Instance.AddStatRewardMax(statRewardMaxData);
    }

    public void FeedCapacityDecreased(ScStatRewardMaxData statRewardMaxData) {
        ScPlayerStats.Instance.RemoveStatRewardMax(statRewardMaxData);
    }
    #endregion

    public int GetPlantPickupAmt() {
        return builtSave.pickupAmt;
    }

    public void SetPlantPickupAmt(int newAmt) {
        builtSave.pickupAmt = newAmt;
    }
    #endregion

    #region Animal Buildings
    // animals are their own module, but their storages exist here 
    public ScAnimalPodSave GetAnimalPodSave(string id) {
        if (builtSave.animalPodDict.ContainsKey(id)) {
            return builtSave.animalPodDict[id];
        }
        else {
            return null;
        }
    }

    /// <summary>
    /// Throws on a duplicate id, like CreateNewPlanterSave, so check GetAnimalPodSave first.
    /// </summary>
    public ScAnimalPodSave CreateNewAnimalPodSave(string id, ScItemData podData) {
        ScSceneManager scManager = ScGameManager.Instance.GetSceneManager();
        ScAnimalPodSave newAnimalPodSave = new ScAnimalPodSave(id, podData);
        builtSave.animalPodDict.Add(id, newAnimalPodSave);
        return builtSave.animalPodDict[id];
    }

    public void DeleteAnimalPodSave(string id) {
        if (builtSave.animalPodDict.ContainsKey(id)) {
            builtSave.animalPodDict.Remove(id);
        }
    }
    #endregion

    public Dictionary<string, ScAnimalPodSave> GetAllAnimalPods() {
        return builtSave.animalPodDict;
    }

    #region Building Upgrade
    /// <summary>
    /// Marks the building as upgrading, then rewrites its map tile to the upgraded item under the
    /// same unique id, facing and layout index. After that it spawns the new building and destroys
    /// the old one. activeBuildingUpgd stays set for BuildingUpgradeSequence.
    /// </summary>
    public void UpgradeAnimalPod(ScBuilding curBuilding, ScItemData upgdBuilding, ScBuildingUpgradeData buildingUpgradeData) {
        this.activeBuildingUpgdId = curBuilding.GetBuildingUniqueID();
        this.activeBuildingUpgd = buildingUpgradeData;
        ScObjectSpawner objectSpawner = curBuilding.GetObjSpawner();
        ScMapTileSave mapTileSave = curBuilding.GetMapTileSave();

        Vector3 buildingCoord = curBuilding.GetMapCoodinates();

        // update map tile state with new upgrade item
        mapTileSave.SetBuiltTileStateAndObject(upgdBuilding, curBuilding.GetBuildingUniqueID(), mapTileSave.GetBuildingFaceDirection(), mapTileSave.GetActiveAreaLayoutIndex());

        // create the upgraded building
        objectSpawner.CreateBuildingObject(upgdBuilding, mapTileSave, buildingCoord);

        // destroy old building
        curBuilding.DestroyBuilding();
    }

    /// <summary>
    /// Must follow UpgradeAnimalPod, because the sequence reads activeBuildingUpgd for its text
    /// box. The MiniSequence controller stays active until the coroutine finishes.
    /// </summary>
    public void StartBuildingUpgradeSequence(ScBuilding curBuilding) {
        ScGameManager.Instance.TimeAndControls(setActive: true, GameControllers.MiniSequence);
        StartCoroutine(BuildingUpgradeSequence(curBuilding));
    }

    public IEnumerator BuildingUpgradeSequence(ScBuilding curBuilding) {
        curBuilding.StartUpgradeBuildingAnim();
        // The VFX and the text box start 1.2 seconds after the upgrade animation begins.
        yield return new WaitForSeconds(1.2f);
        curBuilding.StartUpgradeVFX();
        ScUIManager.Instance.CreateTextBox(activeBuildingUpgd.GetPurchaseResponse(), null);
        activeBuildingUpgd = null;
        activeBuildingUpgdId = string.Empty;
        ScGameManager.Instance.TimeAndControls(setActive: false, GameControllers.MiniSequence);
    }
    #endregion

    #region SFX
    public void PlaySFXBuild() {
        sfxBuild.PlaySound();
    }


    public void PlaySFXDestroy() {
        sfxDestroy.PlaySound();
    }


    /// <summary>
    /// true plays the tearing-down sound and false stops it.
    /// </summary>
    public void PlaySFXTearingDown(bool tearingDown) {
        if (tearingDown) {
            sfxTearingDown.PlaySound();
        }
        else {
            sfxTearingDown.StopSound();
        }
    }

    #endregion
}
