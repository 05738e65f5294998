/*
 * Inspector data for one planet level: its scene name, rarity data, treasure chest, and whether it
 * is a checkpoint. The checkpoint name and index are serialized but hidden from the inspector and
 * filled through the setters.
 */
using UnityEngine;

[System.Serializable]
public class ScPlanetLevel {
    [SerializeField] private string planetScene;
    [SerializeField] private bool isCheckpoint;
    [SerializeField] private ScMapRarityData planetRarityData;
    [SerializeField] private ScMapObjData treasureChest;
    /// <summary>
    /// Hidden from the inspector, so these values come only from SetCheckpointName and
    /// SetCheckpointIndex.
    /// </summary>
    [HideInInspector][SerializeField] private string checkpointName;
    [HideInInspector][SerializeField] private int checkpointIndex;
    

    public string GetPlanetScene() {
        return planetScene;
    }
    public ScMapRarityData GetPlanetRarityData() {
        return planetRarityData;
    }
    public ScMapObjData GetTreasureChest() {
        return treasureChest;
    }
    public bool IsCheckpoint() {
        return isCheckpoint;
    }
    public int GetCheckpointIndex() {
        return checkpointIndex;
    }
    public string GetCheckPointName() {
        return checkpointName;
    }
    public void SetCheckpointName(string name) {
        checkpointName = name;
    }
    public void SetCheckpointIndex(int index) {
        checkpointIndex = index;
    }
}
