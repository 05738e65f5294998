/*
 * Keeps one garden bot's custom id and item saveID. The item data is not serialized; after a load
 * it is fetched again by saveID from ScItemDatabase on first use.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class ScBuildGardenBotSave {
    private string botId;
    // Garden Bot
    private string botItemId;
    [NonSerialized]
    private ScItemData botItemData;

    [JsonConstructor]
    private ScBuildGardenBotSave() {

    }

    public ScBuildGardenBotSave(string botCustomId, ScItemData gardenBotItemData) {
        botId = botCustomId;
        botItemId = gardenBotItemData.saveID;
        botItemData = gardenBotItemData;
    }

    // GardenBotItemData can change, we want to ensure we are updating this just in case
    public void SetItemData(ScItemData botData) {
        botItemData = botData;

        // Only fills a missing saveID. A saveID that is already stored is kept, even when the new
        // item data has a different one.
        if (String.IsNullOrEmpty(botItemId)) {
            botItemId = botData.saveID;
        }
    }

    public ScItemData GetBuildingItemData() {
        // The lookup runs only when nothing is cached, so later calls reuse the same object.
        if (botItemData == null) {
            botItemData = ScItemDatabase.Instance.GetItemData(botItemId);
        }
        return botItemData;
    }
}
