/*
 * Inspector-authored asset describing one store: its Store value, owner NPC and new-item
 * notification key. It also sets whether the day's catalog is kept and whether sets are split in
 * the UI, holds a markup value, and lists the store sets whose items make up the stock.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Store/Create Store Catalog")]
public class ScStoreCatalogData : ScriptableObject
{
    [SerializeField]
    private Store store;
    [SerializeField]
    private ScNPCData storeOwner;
    [SerializeField]
    private string notifyNewItemsKey;
    [SerializeField]
    private bool saveDailyCatelog;
    [SerializeField]
    private bool splitSetsInUI;
    /// <summary>
    /// The editor slider keeps the markup between 1 and 10.
    /// </summary>
    [Range(1f, 10f)]
    [SerializeField]
    private float markupPercent;
    [SerializeField]
    private ScStoreSetData[] storeSets;


    public Store GetStore()
    {
        return store;
    }

    public ScNPCData GetStoreOwner()
    {
        return storeOwner;
    }

    public string GetNewItemNotifyKey()
    {
        return notifyNewItemsKey;
    }

    public bool SaveDailyCatelog()
    {
        return saveDailyCatelog;
    }

    public bool SplitSets()
    {
        return splitSetsInUI;
    }

    public float GetMarkupForStore()
    {
        return markupPercent;
    }

    public ScStoreSetData[] GetAllStoreSets()
    {
        return storeSets;
    }

    public List<ScStoreItemData> GetAllItemsInCatelog()
    {
        List<ScStoreItemData> items = new List<ScStoreItemData>();

        // Flattens the items of every set in array order; with no sets assigned, the result is an
        // empty list.
        if(storeSets != null) {
            for(int i = 0; i < storeSets.Length; i++) {
                ScStoreItemData[] setItems = storeSets[i].GetStoreItemsInSet();
                for(int j = 0; j < setItems.Length; j++) {
                    items.Add(setItems[j]);
                }
            }
        }

        return items;
    }
}
