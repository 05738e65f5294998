/*
 * Stores a silo's custom id and its item saveID. The item data object is not serialized, so it is
 * looked up again lazily from ScItemDatabase by that saveID.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class ScBuildSiloSave {
    private string siloId;
    // Silo
    private string siloItemId;
    [NonSerialized] 
    private ScItemData siloItemData;

    [JsonConstructor]
    private ScBuildSiloSave() {

    }

    public ScBuildSiloSave(string siloCustomId, ScItemData siloItemDataToSet) {
        siloId = siloCustomId;

        siloItemId = siloItemDataToSet.saveID;
        siloItemData = siloItemDataToSet;
    }

    // SiloData can change, need to ensure we're always updating
    public void SetItemData(ScItemData siloData) {
        siloItemData = siloData;

        // Sets the saveID only when it is empty, so an existing id survives a data refresh.
        if (String.IsNullOrEmpty(siloItemId)) {
            siloItemId = siloData.saveID;
        }
    }

    public ScItemData GetBuildingItemData() {
        // Fills the cache on the first request after a load.
        if (siloItemData == null) {
            siloItemData = ScItemDatabase.Instance.GetItemData(siloItemId);
        }
        return siloItemData;
    }
}
