/*
 * Holds one store's saved progress: a set save per store set, the items chosen for today's
 * catalog, and an alert flag. The asset reference is excluded from serialization. After
 * deserialization through the private JSON constructor, LoadStoreDataReferences must therefore run
 * before anything reads storeCatelogData. The public constructor instead builds a set save for
 * each set in the asset directly.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;


[Serializable]
public class ScStoreCatelogSave
{
    public Store storeName;
    public List<ScStoreSetSave> storeSetSaves = new List<ScStoreSetSave>();
    public List<ScStoreItemSave> todaysCatelog = new List<ScStoreItemSave>();

    /// <summary>
    /// Raised by the store manager when an item unlocker adds items to this store.
    /// </summary>
    private bool storeAlert;

    [NonSerialized]
    public ScStoreCatalogData storeCatelogData;


    [JsonConstructor]
    private ScStoreCatelogSave() { }

    public ScStoreCatelogSave(Store newStore, ScStoreCatalogData storeCatelog)
    {
        storeName = newStore;
        storeCatelogData = storeCatelog;

        ScStoreSetData[] storeSets = storeCatelog.GetAllStoreSets();
        if(storeSets != null) {
            for(int i = 0; i < storeSets.Length; i++) {
                AddStoreSetSave(storeSets[i]);
            }
        }
    }

    public void LoadStoreDataReferences(ScStoreCatalogData storeCatelog)
    {
        storeCatelogData = storeCatelog;

        ScStoreSetData[] storeSetDatas = storeCatelog.GetAllStoreSets();
        if(storeSetDatas != null) {
            for(int i = 0; i < storeSetDatas.Length; i++) {
                // Lookup is by key, so a set added to the asset after the save was written gets a
                // fresh set save here.
                ScStoreSetSave setSave = GetStoreSetSave(storeSetDatas[i]);
                if(setSave == null) {
                    setSave = AddStoreSetSave(storeSetDatas[i]);
                    Debug.Log("K: A new store set was created and added to this store catalog: " + storeSetDatas[i].name + " in:  " + storeName);
                }
                setSave.LoadStoreSetDataReference(storeSetDatas[i]);
            }
        }

        // Drops set saves whose set data is still null after relinking. Walking backwards keeps
        // each removal from shifting entries not yet visited.
        for(int i = storeSetSaves.Count - 1; i > -1; i--) {
            if(storeSetSaves[i].storeSetData == null) {
                storeSetSaves.Remove(storeSetSaves[i]);
            }
        }
    }

    public ScStoreSetSave AddStoreSetSave(ScStoreSetData storeSetData)
    {
        ScStoreSetSave newSave = new ScStoreSetSave(storeSetData);
        storeSetSaves.Add(newSave);
        return newSave;
    }

    public ScStoreSetSave GetStoreSetSave(ScStoreSetData storeSetData)
    {
        for(int i = 0; i < storeSetSaves.Count; i++) {
            // Matches on the stored string key rather than the asset reference, which is not part
            // of the save.
            if(storeSetSaves[i].GetStoreSetKey() == storeSetData.stringKeyValue) {
                return storeSetSaves[i];
            }
        }

        return null;
    }

    public void StoreItemNowAvailable(ScStoreItemData saveToUnlock)
    {
        // Routes the unlock to the set save named by the item's own storeSet field.
        ScStoreSetSave storeSetSaveToUnlock = GetStoreSetSave(saveToUnlock.storeSet);
        if(storeSetSaveToUnlock == null) {
            Debug.LogError("K: You are trying to unlock a store item that does not have a store set assigned. All store items must belong to a store set.");
        }
        storeSetSaveToUnlock.StoreItemNowAvailable(saveToUnlock);
    }

    public List<ScStoreSetSave> GetAllStoreSets()
    {
        return storeSetSaves;
    }

    public int GetStoreSetsCount()
    {
        return storeSetSaves.Count;
    }

    public void SetTodaysCatelog(List<ScStoreItemSave> todaysCatelog)
    {
        this.todaysCatelog = todaysCatelog;
    }

    public void ClearTodaysCatelog()
    {
        // An empty list makes the manager rebuild the daily catalog on its next query.
        todaysCatelog = new List<ScStoreItemSave>();
    }

    public bool GetStoreAlert()
    {
        return storeAlert;
    }

    public void SetStoreAlert(bool on)
    {
        storeAlert = on;
    }
}
