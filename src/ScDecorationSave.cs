using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class ScDecorationSave {
    /// <summary>
    /// Same id used as the key for this save.
    /// </summary>
    private string decorationId;
    private int firstIndex;
    // Decoration Building
    private string decoItemId;
    /// <summary>
    /// Not serialized, so after a load it is null and fetched by decoItemId.
    /// </summary>
    [NonSerialized]
    private ScItemData decoItemData;

    [JsonConstructor]
    private ScDecorationSave() {

    }

    public ScDecorationSave(string decoID, ScItemData decoData) {
        decorationId = decoID;
        // New decorations always start at option index 0.
        firstIndex = 0;

        decoItemId = decoData.saveID;
        decoItemData = decoData;
    }

    // in case we need multiple sets of options on one displayed object, here we can grab the first option index
    // this would look like - lightSetting # 1, bedSetting # 1, etc and then the 2nd update index would be for these objects
    public int GetFirstIndex() {
        return firstIndex;
    }

    /// <summary>
    /// Stores the value as given, with no range check.
    /// </summary>
    public void SetFirstIndex(int colorIndexToSet) {
        firstIndex = colorIndexToSet;
    }

    // Decoration Data can change, we want to ensure we are updating this just in case
    public void SetItemData(ScItemData decoData) {
        decoItemData = decoData;

        // Keeps an existing id, so only a missing one is filled from decoData.
        if (String.IsNullOrEmpty(decoItemId)) {
            decoItemId = decoData.saveID;
        }
    }

    public ScItemData GetBuildingItemData() {
        if (decoItemData == null) {
            decoItemData = ScItemDatabase.Instance.GetItemData(decoItemId);
        }
        return decoItemData;
    }
}
