/*
 * Records a solar panel's custom id and item saveID. The item data is left out of serialization
 * and is reloaded from ScItemDatabase by saveID the first time GetBuildingItemData needs it.
 */
using System;
using Newtonsoft.Json;

[Serializable]
public class ScBuildSolarSave {
    private string solarId;
    // Solar Panel
    private string solarItemId;
    [NonSerialized] 
    private ScItemData solarItemData;

    [JsonConstructor]
    private ScBuildSolarSave() {

    }

    public ScBuildSolarSave(string solarCustomId, ScItemData solarPanelItem) {
        solarId = solarCustomId;

        solarItemId = solarPanelItem.saveID;
        solarItemData = solarPanelItem;
    }

    // SolarPanelItemData can change, we want to ensure we are updating this just in case
    public void SetItemData(ScItemData solarData) {
        solarItemData = solarData;

        // Leaves any saveID that is already stored untouched.
        if (String.IsNullOrEmpty(solarItemId)) {
            solarItemId = solarData.saveID;
        }
    }

    public ScItemData GetBuildingItemData() {
        // A null cache means the data has not been reloaded since deserialization.
        if (solarItemData == null) {
            solarItemData = ScItemDatabase.Instance.GetItemData(solarItemId);
        }
        return solarItemData;
    }

}
