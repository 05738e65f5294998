/*
 * Save state for one store set: its key and a list of item saves, plus a link to the set asset
 * that is marked NonSerialized. The asset constructor creates one item save per item in the set.
 * After a load, LoadStoreSetDataReference re-links the asset, adds saves for items new to the set,
 * refreshes each item's data link and index, and marks saves left without an item as no longer in
 * the catalog. Both paths end by sorting the list by sort order.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;

[System.Serializable]
public class ScStoreSetSave
{
    //STORE KEY
    private string storeSetKey;

    //STATIC DATA
    [System.NonSerialized]
    public ScStoreSetData storeSetData;

    //DATA ACCESSOR
    public string GetStoreSetKey()
    {
        return storeSetKey;
    }

    public List<ScStoreItemSave> GetAllStoreSetItems()
    {
        return storeItemSaves;
    }

    //STORE ITEMS
    private List<ScStoreItemSave> storeItemSaves = new List<ScStoreItemSave>();

    //DEFAULT CONSTRUCTOR
    [JsonConstructor]
    private ScStoreSetSave()
    {
    }

    //CONSTRUCTORS
    public ScStoreSetSave(ScStoreSetData storeSetDataToSet)
    {
        storeSetData = storeSetDataToSet;
        // The save key is copied from the asset's UI string key.
        storeSetKey = storeSetData.stringKeyValue;

        ScStoreItemData[] itemsInThisSet = storeSetData.GetStoreItemsInSet();

        if (itemsInThisSet != null)
        {
            for (int i = 0; i < itemsInThisSet.Length; i++)
            {
                // The item's position in the set's array is passed as its catalog index.
                AddStoreItemSave(itemsInThisSet[i], i);
            }

            OrganizeStoreItemSaves();
        }
    }

    public void LoadStoreSetDataReference(ScStoreSetData storeSetDataToSet)
    {
        storeSetData = storeSetDataToSet;

        ScStoreItemData[] itemsInThisSet = storeSetData.GetStoreItemsInSet();

        if (itemsInThisSet != null)
        {
            for (int i = 0; i < itemsInThisSet.Length; i++)
            {
                // Found by saveID, so an item moved within the array keeps its save and only
                // receives its new index below.
                ScStoreItemSave currentItem = GetStoreItemSave(itemsInThisSet[i]);

                // If the save does not have an item, then add it...
                if (currentItem == null)
                {
                    currentItem = AddStoreItemSave(itemsInThisSet[i], i);

                    Debug.Log("K: A new store item save was created and added to this store set: " + itemsInThisSet[i].name + " in:  " + storeSetKey);
                }

                // Set the store data reference and sort order.
                currentItem.SetStoreDataReference(itemsInThisSet[i], i);
            }
        }

        // This clears out data if an item is removed from a schedule after it has been published
        for (int i = 0; i < storeItemSaves.Count; i++)
        {
            // A save with no data link at this point is marked as no longer in the catalog but
            // stays in the list.
            if (storeItemSaves[i].storeItemData == null)
            {
                storeItemSaves[i].NoLongerActiveInCatalog();
            }
        }

        OrganizeStoreItemSaves();
    }

    public ScStoreItemSave AddStoreItemSave(ScStoreItemData storeItemData, int indexInCatelog)
    {
        ScStoreItemSave storeItem = new ScStoreItemSave(storeItemData, indexInCatelog);

        storeItemSaves.Add(storeItem);

        return storeItem;
    }

    public ScStoreItemSave GetStoreItemSave(ScStoreItemData storeItemData)
    {
        for (int i = 0; i < storeItemSaves.Count; i++)
        {
            // storeItemData must not be null, because its saveID is read on every pass.
            if (storeItemSaves[i].GetStoreItemSaveID() == storeItemData.saveID)
            {
                return storeItemSaves[i];
            }
        }

        return null;
    }

    public void OrganizeStoreItemSaves()
    {
        // OrderBy is a stable sort, so equal sort orders keep their current order. The list is
        // replaced by a new one, so a list fetched earlier through GetAllStoreSetItems does not
        // see the new order.
        storeItemSaves = storeItemSaves.OrderBy(storeItem => storeItem.GetSortOrder()).ToList();
    }

    public void StoreItemNowAvailable(ScStoreItemData storeItemToUnlock)
    {
        // Throws NullReferenceException when the item has no save in this set, because
        // GetStoreItemSave returns null for it.
        GetStoreItemSave(storeItemToUnlock).StoreItemNowAvailable();
    }

    // Is "this" store set available to the player based on the item's in the set
    public bool ItemsAvailableInSet()
    {
        // A set with no linked asset counts as unavailable, even if it has item saves.
        if (storeSetData == null)
        {
            return false;
        }

        // Returns true at the first available item. An empty list gives false.
        for (int i = 0; i < storeItemSaves.Count; i++)
        {
            if (storeItemSaves[i].IsStoreItemAvailable())
            {
                return true;
            }
        }

        return false;
    }
}
