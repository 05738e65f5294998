/*
 * Keeps the save state of every store and answers the store UI's queries. SetUpManager must run
 * first: it fetches the upgrade and location managers and builds a fresh save with one catalog
 * save per catalog asset. LoadSave can then replace that save with the loaded one and relink it.
 * Unlocks come from item unlockers, from purchases that reach a limit, and from day changes, with
 * wait-a-day items queued until AdvanceDayStoreItems. Queries filter each set by availability and
 * location, optionally trim it by a random roll, and may cache the result as the day's catalog.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ScStoreManager : MonoBehaviour, IManager
{
    /// <summary>
    /// Each asset gets its own catalog save, looked up later by its Store value.
    /// </summary>
    [SerializeField]
    private ScStoreCatalogData[] storeCatalogs;


    /// <summary>
    /// Set from the scene through SetUpLocalRegister; OpenActiveRegister does nothing while it is
    /// null.
    /// </summary>
    [HideInInspector]
    public ScStoreRegister activeRegister;

    /// <summary>
    /// Filled by ActivateStoreItem for items that wait a day and emptied by AdvanceDayStoreItems.
    /// </summary>
    private List<ScStoreItemData> storeItemsToUnlockNextDay = new List<ScStoreItemData>();

    private ScStoreSave storeSave;

    /// <summary>
    /// Starts as the grey planet ID in SetUpManager.
    /// </summary>
    private string activeStorePlanet;

    private ScUpgradeManager upgradeManager;
    private ScLocationManager locationManager;

    private void SetUpStoreSave()
    {
        // Discards any existing save state and rebuilds it from the catalog assets.
        storeSave = new ScStoreSave();

        for(int i = 0; i < storeCatalogs.Length; i++) {
            SetUpCatalogSave(storeCatalogs[i]);
        }
    }

    public void SetUpCatalogSave(ScStoreCatalogData storeCatalogData)
    {
        Store newStoreCatalogName = storeCatalogData.GetStore();
        ScStoreCatelogSave newCatalogSave = new ScStoreCatelogSave(newStoreCatalogName, storeCatalogData);
        storeSave.AddStoreCatalog(newStoreCatalogName, newCatalogSave);
    }

    public IEnumerator LoadSave(ScPlayerSave loadData)
    {
        // The loaded save replaces the fresh one built in SetUpManager.
        storeSave = loadData.GetStoreSave();

        // Set up store catalogs based on what's in the save file
        for(int i = 0; i < storeCatalogs.Length; i++) {
            // A catalog asset with no matching save, such as one added after the save was written,
            // gets a new save. Every catalog is then relinked to its asset.
            ScStoreCatelogSave catelogSave = GetStoreCatalogSave(storeCatalogs[i].GetStore());
            if(catelogSave == null) {
                SetUpCatalogSave(storeCatalogs[i]);
                Debug.Log("K: A new store catalog is being set up: " + storeCatalogs[i]);
                catelogSave = GetStoreCatalogSave(storeCatalogs[i].GetStore());
            }

            catelogSave.LoadStoreDataReferences(storeCatalogs[i]);
        }

        /// After loading the items in, check to see if any items are working to unlock a new item
        /// There is potential for error if a new item is added after the item should have unlocked
        for(int catalog = 0; catalog < storeCatalogs.Length; catalog++) {
            // Second pass: for each sold-out item with a follow-up, a follow-up still waiting to
            // unlock is unlocked now. This honours progress made before the follow-up existed.
            var storeSetSaves = GetStoreCatalogSave(storeCatalogs[catalog].GetStore()).GetAllStoreSets();
            for(int stSet = 0; stSet < storeSetSaves.Count; stSet++) {
                var storeSetItems = storeSetSaves[stSet].GetAllStoreSetItems();
                for(int i = 0; i < storeSetItems.Count; i++) {
                    if(storeSetItems[i].IsStoreItemSoldOut() && storeSetItems[i].storeItemData.unlockNewStoreItem != null) {
                        ScStoreItemData storeDataToCheck = storeSetItems[i].storeItemData.unlockNewStoreItem;
                        ScStoreItemSave storeItemSaveToCheck = GetStoreItemSave(storeDataToCheck);
                        if(storeItemSaveToCheck == null) {
                            Debug.LogError("K: You have added a new store item but have not added it to a store set: " + storeDataToCheck.name);
                        }
                        if(storeItemSaveToCheck.WaitingToUnlock()) {
                            StoreItemNowAvailable(storeDataToCheck);
                            Debug.Log("K: A new store item was added that is unlocking based on save progress: " + storeDataToCheck.name);
                        }
                    }
                }
            }
        }
        // All work happens before this single yield, so the caller gets one coroutine step.
        yield return null;
    }

    public IEnumerator AdvanceDayStoreItems()
    {
        // Queued items unlock directly here, bypassing the wait-a-day check in ActivateStoreItem.
        for(int i = 0; i < storeItemsToUnlockNextDay.Count; i++) {
            StoreItemNowAvailable(storeItemsToUnlockNextDay[i]);
        }

        storeItemsToUnlockNextDay = new List<ScStoreItemData>();

        // Only the Robuy catalog's daily list is cleared, so its next query builds a new
        // selection.
        GetStoreCatalogSave(Store.Robuy).ClearTodaysCatelog();
        yield return null;
    }

    public void ProcessItemUnlocker(ScItemData itemUnlockerData)
    {
        ScStoreItemData[] storeItemsToUnlock = itemUnlockerData.unlockerData.GetStoreItemsToUnlock();

        // Should only have one catalog that needs checking during the day
        if(storeItemsToUnlock != null && storeItemsToUnlock.Length > 0) {
            ScStoreCatelogSave catelogToNotify;

            for(int i = 0; i < storeItemsToUnlock.Length; i++) {
                ActivateStoreItem(storeItemsToUnlock[i]);
            }

            // The alert and notification go only to the store of the first item; items from other
            // stores unlock without their own alert.
            catelogToNotify = GetStoreCatalogSave(storeItemsToUnlock[0].store);
            catelogToNotify.SetStoreAlert(true);
            ScNotificationManager.Instance.AddNotificationWithItemByItem(catelogToNotify.storeCatelogData.GetNewItemNotifyKey(), itemUnlockerData, false);
        }
    }

    public void ActivateStoreItem(ScStoreItemData storeItemToActivate)
    {
        // Will check after the day changes to allow items to be available
        if(storeItemToActivate.waitDayToUnlock) {
            storeItemsToUnlockNextDay.Add(storeItemToActivate);
        } else {
            StoreItemNowAvailable(storeItemToActivate);
        }
    }

    public void StoreItemNowAvailable(ScStoreItemData storeItemDataToUnlock)
    {
        // Passes through the catalog save and set save to the item save's own unlock, which
        // refuses items at their limit.
        GetStoreCatalogSave(storeItemDataToUnlock.store).StoreItemNowAvailable(storeItemDataToUnlock);
    }

    public ScStoreCatelogSave GetStoreCatalogSave(Store storeRequesting)
    {
        return storeSave.GetStoreCatalog(storeRequesting);
    }

    public ScStoreSetSave GetStoreSetSave(ScStoreItemData storeItemData)
    {
        return GetStoreCatalogSave(storeItemData.store).GetStoreSetSave(storeItemData.storeSet);
    }

    public ScStoreItemSave GetStoreItemSave(ScStoreItemData storeItemData)
    {
        // Resolution runs from store to catalog save to set save to item save, each step keyed by
        // the item's own store and set fields.
        return GetStoreSetSave(storeItemData).GetStoreItemSave(storeItemData);
    }

    public ScNPCData GetStoreOwner(Store store)
    {
        return GetStoreCatalogSave(store).storeCatelogData.GetStoreOwner();
    }

    public bool IsStoreAlert(Store store)
    {
        return GetStoreCatalogSave(store).GetStoreAlert();
    }

    public void SetUpLocalRegister(ScStoreRegister sceneRegister)
    {
        activeRegister = sceneRegister;
    }

    public void OpenActiveRegister()
    {
        if(activeRegister != null) {
            activeRegister.OpenRegisterWindow();
        }
    }

    public void SetActivePlanetInStores(string activePlanetID)
    {
        activeStorePlanet = activePlanetID;
    }

    public string GetActivePlanetInStore()
    {
        return activeStorePlanet;
    }

    public List<ScStoreItemSave> QueryStoreCatelogList(ScStoreCatelogSave catelogSave)
    {
        // If it's the daily catelog, check to see if it's already been set for the day
        if(catelogSave.storeCatelogData.SaveDailyCatelog() && catelogSave.todaysCatelog.Count > 0) {
            // A cached daily list is returned as the same list object.
            return catelogSave.todaysCatelog;
        }

        // Otherwise the list is rebuilt from every set in save order. For a daily catalog, even an
        // empty result is stored, so an empty list gets rebuilt on the next query.
        List<ScStoreItemSave> items = new List<ScStoreItemSave>();

        List<ScStoreSetSave> storeSetSaves = catelogSave.GetAllStoreSets();
        for(int i = 0; i < storeSetSaves.Count; i++) {
            List<ScStoreItemSave> setItems = QueryStoreSetList(catelogSave, storeSetSaves[i].storeSetData);
            for(int j = 0; j < setItems.Count; j++) {
                items.Add(setItems[j]);
            }
        }

        if(catelogSave.storeCatelogData.SaveDailyCatelog()) {
            catelogSave.SetTodaysCatelog(items);
        }

        return items;
    }

    public List<ScStoreItemSave> QueryStoreSetList(ScStoreCatelogSave catalogSave, ScStoreSetData storeSet)
    {
        // Items are checked against the location manager's current location, so SetUpManager must
        // have run first.
        List<ScStoreItemSave> availableStoreItems = catalogSave.GetStoreSetSave(storeSet).GetAllStoreSetItems();
        List<ScStoreItemSave> filteredOutResults = new List<ScStoreItemSave>();

        // Keep items that are available and pass the location check
        ScLocationData curLocationData = locationManager.GetCurLocationSave().locationData;
        for(int i = 0; i < availableStoreItems.Count; i++) {
            if(availableStoreItems[i].IsStoreItemAvailable() && availableStoreItems[i].storeItemData != null && availableStoreItems[i].storeItemData.PassLocationCheck(curLocationData)) {
                filteredOutResults.Add(availableStoreItems[i]);
            }
        }

        // If random roll is set to true. Remove items randomly until we're at the right number
        if(storeSet.rndRollActive) {
            // Example: five items pass and rndRollAmount is 3, so two random items are removed;
            // with three or fewer, nothing changes. Each call rolls again, which is why daily
            // catalogs keep their result.
            while(filteredOutResults.Count > storeSet.rndRollAmount) {
                int rnd = Random.Range(0, filteredOutResults.Count);
                filteredOutResults.Remove(filteredOutResults[rnd]);
            }
        }

        return filteredOutResults;
    }

    public List<ScStoreSetData> GetStoreSetsAvailForList(ScStoreCatelogSave catalogSave)
    {
        var all = catalogSave.GetAllStoreSets();
        List<ScStoreSetData> results = new List<ScStoreSetData>();

        for(int i = 0; i < all.Count; i++) {
            // A set is listed only when it is flagged for the store list and holds an available
            // item. OrderBy then sorts by sortOrder and keeps save order on ties.
            if(all[i].storeSetData.IncludeInStoreList() && all[i].ItemsAvailableInSet()) {
                results.Add(all[i].storeSetData);
            }
        }

        results = results.OrderBy(storeSet => storeSet.sortOrder).ToList();
        return results;
    }

    public void BuyStoreItemByData(ScStoreItemData storeData, int amountPurchased)
    {
        BuyStoreItem(GetStoreItemSave(storeData), amountPurchased);
    }

    public void BuyStoreItem(ScStoreItemSave storeItemSave, int amountPurchased)
    {
        storeItemSave.BuyStoreItem(amountPurchased);

        // Reaching the limit makes the item unavailable, which activates its follow-up, possibly
        // queued for the next day.
        if(!storeItemSave.IsStoreItemAvailable()) {
            ScStoreCatelogSave catelogSave = GetStoreCatalogSave(storeItemSave.storeItemData.store);

            ScStoreItemData unlockStoreItem = storeItemSave.storeItemData.unlockNewStoreItem;
            if(unlockStoreItem != null) {
                ActivateStoreItem(unlockStoreItem);
            }
        }

        // Upgrades are applied through the upgrade manager, and the owner speaks the upgrade's
        // purchase response. Other items speak only when they define a buy response.
        if(storeItemSave.storeItemData.storeDepartment == StoreDepartments.Upgrades) {
            upgradeManager.PurchaseUpgrade(storeItemSave.storeItemData.upgradeForSale);

            var purchaseText = storeItemSave.storeItemData.upgradeForSale.GetPurchaseResponse();
            ScUIManager.Instance.CreateTextBox(purchaseText, GetStoreOwner(storeItemSave.storeItemData.store));
        } else {
            if(storeItemSave.storeItemData.itemForSale.GetItemInfoBox(ItemInfoBoxKey.buy_response) != null) {
                var buyText = storeItemSave.storeItemData.itemForSale.GetItemInfoBox(ItemInfoBoxKey.buy_response);
                ScUIManager.Instance.CreateTextBox(buyText, GetStoreOwner(storeItemSave.storeItemData.store));
            }
        }
    }

    public List<ScStoreItemData> GetAllStoreItemsByDepartment(StoreDepartments storeDepartment)
    {
        List<ScStoreItemData> storeItemsInDepartment = new List<ScStoreItemData>();

        for(int i = 0; i < storeCatalogs.Length; i++) {
            // Scans the catalog assets rather than the saves, so the result ignores unlock state
            // and location.
            List<ScStoreItemData> catalogItems = storeCatalogs[i].GetAllItemsInCatelog();
            for(int j = 0; j < catalogItems.Count; j++) {
                if(catalogItems[j].storeDepartment == storeDepartment) {
                    storeItemsInDepartment.Add(catalogItems[j]);
                }
            }
        }

        return storeItemsInDepartment;
    }

    //*** GAME MANAGER FUNCTIONS

    public ScStoreSave GetStoreSave()
    {
        return storeSave;
    }

    public void SetUpManager()
    {
        upgradeManager = ScGameManager.Instance.GetUpgradeManager();
        locationManager = ScGameManager.Instance.GetLocationManager();

        // The store planet starts as the grey planet before the save is built.
        activeStorePlanet = ScLocationManager.GREY_PLANET_ID;
        SetUpStoreSave();
    }

}
