/*
 * Holds everything about placed buildings that goes into the player save: a dictionary of saves
 * per building kind keyed by building id, the id order that decides power allocation, and the
 * plant pickup amount. ScBuildablesManager reads and writes these fields directly.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[System.Serializable]
public class ScBuildablesSave {
    public Dictionary<string, ScStorageBinSave> storageDict = new Dictionary<string, ScStorageBinSave>();

    public Dictionary<string, ScMachineSingleSave> machSinglesDict = new Dictionary<string, ScMachineSingleSave>();

    public Dictionary<string, ScMachineProducerSave> machProducersDict = new Dictionary<string, ScMachineProducerSave>();

    public Dictionary<string, ScPlanterSave> plantersDict = new Dictionary<string, ScPlanterSave>();

    public Dictionary<string, ScDecorationSave> decorationDict = new Dictionary<string, ScDecorationSave>();

    public Dictionary<string, ScAnimalPodSave> animalPodDict = new Dictionary<string, ScAnimalPodSave>();

    public List<string> powerOrderMachineID = new List<string>();
    /// <summary>
    /// On load, ScBuildablesManager empties these three id lists and lowers the Power stat by its
    /// base value if any of them held entries.
    /// </summary>
    public List<string> machineGardenBots = new List<string>();
    public List<string> machineSolarPanels = new List<string>();
    public List<string> machineSilos = new List<string>();

    /// <summary>
    /// Starts at 1 for a new save; read and changed through GetPlantPickupAmt and
    /// SetPlantPickupAmt.
    /// </summary>
    public int pickupAmt = 1;

    // HOLDING STUFF
    public Dictionary<string, ScBuildGardenBotSave> machGardenBotsDict = new Dictionary<string, ScBuildGardenBotSave>();
    public Dictionary<string, ScBuildSolarSave> machSolarPanelsDict = new Dictionary<string, ScBuildSolarSave>();
    public Dictionary<string, ScBuildSiloSave> machSilosDict = new Dictionary<string, ScBuildSiloSave>();
    public Dictionary<string, ScDecorTableSave> decorTableDict = new Dictionary<string, ScDecorTableSave>();

    [JsonConstructor]
    public ScBuildablesSave() {

    }
}
