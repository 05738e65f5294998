/*
 * Save state for one treasure chest: its map cell indices and whether it has been collected. A new
 * save has no coordinates and is uncollected.
 */
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class ScTreasureChestSave {
    [SerializeField] private int xIndex;
    [SerializeField] private int yIndex;
    [SerializeField] private bool hasCoordinates;
    [SerializeField] private bool hasCollected;
    [JsonConstructor]
    public ScTreasureChestSave() {
        this.hasCoordinates = false;
        this.hasCollected = false;
    }
    public bool HasCoordinates() {
        return hasCoordinates;
    }
    public void SetTreasureChestMapIndex(int x, int y) {
        this.xIndex = x;
        this.yIndex = y;
        // The flag separates chosen coordinates from unset defaults, since (0,0) is also a valid
        // cell.
        this.hasCoordinates = true;
    }
    public bool HasCollected() {
        return this.hasCollected;
    }
    public void CollectTreasure() {
        this.hasCollected = true;
    }
    public int GetXIndex() {
        return xIndex;
    }
    public int GetYIndex() {
        return yIndex;
    }
}
