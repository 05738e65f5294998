/*
 * State of one inventory or storage slot. An empty itemID marks the slot as empty. The item
 * reference is not serialized and LoadItem resolves it from itemID. itemSlot is the optional UI
 * view. Every method that changes the contents finishes with UpdateItemInUI so the view stays in
 * step with the data.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class ScItemSave
{
    string itemID = string.Empty;
    public int itemAmt;
    public bool unlocked;
    [System.NonSerialized] public ScItemData item;
    [System.NonSerialized] ScItemInSlot itemSlot;

    public GameObject GetItemSlotObj()
    {
        // Throws if no slot view was attached.
        return itemSlot.gameObject;
    }
    public string ItemID()
    {
        return itemID;
    }

    [JsonConstructor]
    private ScItemSave() { }

    /// <summary>
    /// No item returns -2. A sellValue of -1 is returned as 1000000000. Any other value is returned
    /// unchanged.
    /// </summary>
    public int GetValue()
    {
        if(item == null)
        {
            return -2;
        }
        if (item.sellValue == -1)
        {
            return 1000000000;
        }
        return item.sellValue;
    }

    public string GetName()
    {
        if (item == null)
        {
            return "";
        }
        return item.itemName;
    }

    public string GetGroupID()
    {
        if (item == null)
        {
            return "";
        }
        return item.itemGroupID;
    }

    public string GetItemCategory()
    {
        if (item == null)
        {
            return "";
        }
        return item.itemCategory;
    }

    public string GetItemType()
    {
        if (item == null)
        {
            return "";
        }
        return item.itemType.ToString();
    }

    public string GetObjectName()
    {
        if (item == null)
        {
            return "";
        }
        return item.name;
    }

    public ScItemSave(bool slotUnlocked, ScItemInSlot itemSlot)
    {
        itemID = string.Empty;
        itemAmt = 0;
        unlocked = slotUnlocked;
        SetUpItemSave(itemSlot);
    }

    public void SetUpItemSave(ScItemInSlot itemSlotRef)
    {
        // Loads before telling the slot, because the slot's UpdateItem reads item and hides itself
        // when item is null.
        LoadItem();
        itemSlot = itemSlotRef;
        if (itemSlot)
        {
            itemSlot.SetUpItemInSlot(this);
        }
    }

    public void LoadItem()
    {
        if (item == null && itemID != string.Empty)
        {
            item = ScItemDatabase.Instance.GetItemData(itemID);
        }
    }

    public void UnlockSlot()
    {
        unlocked = true;
    }

    /// <summary>
    /// A slot is free only when it is both empty and unlocked.
    /// </summary>
    public bool IsSlotAvailable()
    {
        return (itemID == string.Empty && unlocked == true);
    }

    /// <summary>
    /// True when the IDs match and the slot is below stackMax, regardless of how many are being
    /// added. At 99 with stackMax 100 it still returns true.
    /// </summary>
    public bool CanStack(ScItemData itemToAdd, int stackMax)
    {
        return (itemID == itemToAdd.saveID && itemAmt < stackMax);
    }

    /// <summary>
    /// Copies item, ID and amount from another save. unlocked and the slot view stay with this
    /// save.
    /// </summary>
    public void UpdateItem(ScItemSave saveItem)
    {
        item = saveItem.item;
        itemID = saveItem.itemID;
        itemAmt = saveItem.itemAmt;
        UpdateItemInUI();
    }

    public void UpdateItem(ScItemData itemToUpdate, int amount)
    {
        item = itemToUpdate;
        itemID = itemToUpdate.saveID;
        itemAmt = amount;
        UpdateItemInUI();
    }

    public void ClearItem()
    {
        item = null;
        itemID = string.Empty;
        itemAmt = 0;
        UpdateItemInUI();
    }

    /// <summary>
    /// Signed change. Reaching zero does not clear itemID, so the slot still counts as occupied.
    /// </summary>
    public void AdjustItemAmount(int amountToAdjust)
    {
        itemAmt += amountToAdjust;
        UpdateItemInUI();
    }

    public void UpdateItemInUI()
    {
        if (itemSlot)
        {
            itemSlot.UpdateItem();
        }
    }
}
