/*
 * Serializable snapshot of a world drop. It stores the item's saveID, amount, tracked action and
 * x/y position. The item reference is not serialized and is resolved from the database on first
 * request.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class ScItemPickupSave
{
    string itemID;
    int itemAmt;
    TrackAction trackAction;
    float xCoord;
    float yCoord;
    [System.NonSerialized] public ScItemData item;

    /// <summary>
    /// Parameterless constructor for Newtonsoft deserialization. It leaves item null, so
    /// GetPickupItem looks it up.
    /// </summary>
    [JsonConstructor]
    private ScItemPickupSave() { }

    public ScItemPickupSave(ScItemPickup pickupItem)
    {
        item = pickupItem.GetPickupItem();
        itemID = item.saveID;
        itemAmt = pickupItem.GetPickupItemAmt();
        trackAction = pickupItem.GetPickupItemAction();
        xCoord = pickupItem.GetPickupItemPosition().x;
        yCoord = pickupItem.GetPickupItemPosition().y;
    }

    public ScItemData GetPickupItem()
    {
        if(item == null)
        {
            // Resolves lazily from itemID. An unknown ID returns the database's fallback item.
            item = ScItemDatabase.Instance.GetItemData(itemID);
        }
        return item;
    }

    public int GetPickupItemAmt()
    {
        return itemAmt;
    }

    public TrackAction GetPictkupItemAction()
    {
        return trackAction;
    }

    public Vector3 GetPickupItemPosition()
    {
        // Only x and y are saved, so a restored drop always has z = 0.
        Vector3 itemPos = new Vector3(xCoord, yCoord, 0);
        return itemPos;
    }
}
