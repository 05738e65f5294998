/*
 * Singleton manager that builds an item lookup when SetUpManager runs. It reads every asset from
 * the save-ID database, runs each one's SetUpItem, sorts them by itemName and indexes them by
 * saveID. Lookups for unknown IDs log a warning and return the "item_92" entry, so that key must
 * be present.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ScItemDatabase : MonoBehaviour, IManager
{
    [SerializeField] ScSaveIDDatabase itemDatabase;
    public static ScItemDatabase Instance { get; set; }

    private Dictionary<string, ScItemData> itemDataDict = new Dictionary<string, ScItemData>();

    /// <summary>
    /// Returns the live dictionary, not a copy, so callers that modify it change every later
    /// lookup.
    /// </summary>
    public Dictionary<string, ScItemData> GetAllItemData()
    {
        return itemDataDict;
    }

    public void SetUpManager()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
        // Runs after either branch. Calling it twice on one instance would hit Dictionary.Add with
        // existing keys and throw.
        BuildItemDatabase();
    }

    void BuildItemDatabase()
    {
        List<ScSaveIDData> assetData = itemDatabase.GetAllData();
        List<ScItemData> itemData = new List<ScItemData>();
        for (int i = 0; i < assetData.Count; ++i)
        {
            // The cast throws InvalidCastException if the save-ID database holds a non-item asset.
            ScItemData item = (ScItemData)assetData[i];
            item.SetUpItem();
            itemData.Add(item);
        }
        itemData = itemData.OrderBy((item) => item.itemName).ToList();
        for (int i = 0; i < itemData.Count; ++i)
        {
            // Two items sharing a saveID make Add throw ArgumentException.
            itemDataDict.Add(itemData[i].saveID, itemData[i]);
        }
    }
    public ScItemData GetItemData(string itemID)
    {
        ScItemData item;
        // A null itemID makes TryGetValue throw ArgumentNullException. Any other missing key
        // leaves item null and falls through to the fallback entry.
        itemDataDict.TryGetValue(itemID, out item);
        if (item == null)
        {
            Debug.LogWarning(itemID + " item does not exist.");
            item = itemDataDict["item_92"];
        }
        return item;
    }

    public ScItemData GetMissingData(string dataFileName)
    {
        Debug.LogWarning(dataFileName + " is missing it's item data.");
        return itemDataDict["item_92"];
    }

    public List<ScItemData> GetItemListByType(ItemType itemType)
    {
        List<ScItemData> items = new List<ScItemData>();
        foreach (ScItemData item in itemDataDict.Values)
        {
            if (item.itemType == itemType)
            {
                items.Add(item);
            }
        }
        return items;
    }

    /// <summary>
    /// Scans every item and keeps those with an equal itemGroupID. The result includes itemToRef
    /// itself when it is in the database.
    /// </summary>
    public List<ScItemData> GetItemListByGroupID(ScItemData itemToRef)
    { 
        List<ScItemData> items = new List<ScItemData>();
        {
            foreach (ScItemData item in itemDataDict.Values)
            {
                if (item.itemGroupID == itemToRef.itemGroupID)
                {
                    items.Add(item);
                }
            }
        }
        return items;
    }
}
