/*
 * Saved purchase state for one store item, keyed by the item's save ID. The asset reference is not
 * serialized and is relinked with SetStoreDataReference. A limitedPurchase of -1 means unlimited.
 * Availability combines the avail flag with activeInCatalog.
 */
using System;
using Newtonsoft.Json;

[Serializable]
public class ScStoreItemSave
{
    private string storeItemID;
    private int sortOrder;
    private int amtItemPurch;
    private bool avail;
    private bool activeInCatalog = true;
    private bool newFlag;

    [NonSerialized]
    public ScStoreItemData storeItemData;


    public string GetStoreItemSaveID()
    {
        return storeItemID;
    }

    public int GetSortOrder()
    {
        return sortOrder;
    }

    public int GetAmountPurchased()
    {
        return amtItemPurch;
    }

    public bool IsNewItem()
    {
        return newFlag;
    }

    [JsonConstructor]
    private ScStoreItemSave() { }

    public ScStoreItemSave(ScStoreItemData storeItemDataToSet, int indexInCatelog)
    {
        storeItemID = storeItemDataToSet.saveID;
        // Items not marked as in store at start begin unavailable and count as waiting to unlock.
        avail = storeItemDataToSet.inStoreAtStart;
        amtItemPurch = 0;
        newFlag = false;

        SetStoreDataReference(storeItemDataToSet, indexInCatelog);
    }

    public void SetStoreDataReference(ScStoreItemData storeItemDatatToLink, int indexInCatelog)
    {
        storeItemData = storeItemDatatToLink;
        sortOrder = indexInCatelog;
    }

    public void StoreItemNowAvailable()
    {
        // Unlocking is refused once the limit is reached, so a sold-out item does not come back.
        if(storeItemData.limitedPurchase == -1 || storeItemData.limitedPurchase > amtItemPurch) {
            avail = true;
            newFlag = true;
        } else {
            UnityEngine.Debug.LogWarning("K: You are trying to activate a store item that has already reached the purchase limit: " + storeItemData.saveID);
        }
    }

    public void BuyStoreItem(int amountPurchased)
    {
        amtItemPurch += amountPurchased;
        // Example: the limit is 3, two are bought, then one more is bought. The count becomes 3, 3
        // > 3 fails, and the item becomes unavailable.
        if(storeItemData.limitedPurchase == -1 || storeItemData.limitedPurchase > amtItemPurch) {
            avail = true;
        } else {
            avail = false;
        }
    }

    public int AmountCanBuy()
    {
        // Unlimited items report 1000. Limited ones report the remainder; a limit of 3 with 2
        // bought gives 1.
        if(storeItemData.limitedPurchase == -1) {
            return 1000;
        }

        return storeItemData.limitedPurchase - amtItemPurch;
    }

    public bool IsStoreItemAvailable()
    {
        return activeInCatalog && avail;
    }

    public bool IsStoreItemSoldOut()
    {
        // Items removed from the catalog never count as sold out.
        if(activeInCatalog && storeItemData.limitedPurchase != -1 && storeItemData.limitedPurchase <= amtItemPurch) {
            return true;
        } else {
            return false;
        }
    }

    public bool WaitingToUnlock()
    {
        // Unavailable but not sold out means the item has not been unlocked yet.
        if(!avail && !IsStoreItemSoldOut()) {
            return true;
        }
        return false;
    }

    public void UserSeen()
    {
        newFlag = false;
    }

    public void NoLongerActiveInCatalog()
    {
        activeInCatalog = false;
    }
}
