/*
 * Runs a table decoration whose slots, from one chosen layout, hold single items, restoring them
 * from a per-table save during setup. A primary interaction on a slot places the equipped item
 * after a put-into animation, then records a new tabletop save and spawns its object. A secondary
 * interaction on an occupied slot moves the item to the inventory, clears the save and slot at
 * once, and animates a temporary sprite. The slot methods set activeTableTopSlot, which the add
 * and remove steps read and then null. Teardown is refused while any item is saved, and removal
 * drops the remaining items.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScDecorTable : ScDecoration
{
    [Header("TABLETOP DECORATION")]
    [SerializeField] private ScTableTopLayout[] layouts;
    [SerializeField] private GameObject tableTopObjPrefab;

    /// <summary>
    /// Per-table save from buildablesManager keyed by uniqueId; it supplies the layout index and
    /// every tabletop item save.
    /// </summary>
    private ScDecorTableSave tableSave;

    /// <summary>
    /// Index into layouts; a saved index past the end falls back to 0, e.g. a saved 3 with two
    /// layouts gives 0.
    /// </summary>
    private int activeLayout;

    /// <summary>
    /// Slot from the latest slot interaction; nulled once an item is added or removed.
    /// </summary>
    private ScTableTopSlot activeTableTopSlot;

    /// <summary>
    /// True while a put or pickup animation runs; read through IsItemChangeInProgress.
    /// </summary>
    private bool itemChangeInProgress;

    public override void SetUpBuildingType()
	{
        base.SetUpBuildingType();

        allowToolActions = false;

        tableSave = buildablesManager.AddDecorationTableSave(uniqueId, building);

        activeLayout = tableSave.GetActiveLayout();
        if(activeLayout >= layouts.Length)
		{
            Debug.LogWarning("K: The save is requesting a layout index that does not exist: " + activeLayout);
            activeLayout = 0;
		}

        // Only the active layout is filled and shown.
        layouts[activeLayout].SetUpTableTopItems(tableSave.GetAllTableTopSaves(), tableSave);

        layouts[activeLayout].gameObject.SetActive(true);
	}

	public override void InteractPrimary()
	{
		
	}

    public void InteractPrimaryTableSlot(ScTableTopSlot tableItem)
	{
        activeTableTopSlot = tableItem;

        TryPlaceItemOnTable();
    }

	public void InteractSecondaryTableSlot(ScTableTopSlot tableItem, Vector3 tableTopPos)
	{
        activeTableTopSlot = tableItem;

        // A missing or empty slot falls back to the base secondary interaction; an occupied slot
        // is picked up.
        if (activeTableTopSlot == null || activeTableTopSlot.GetTableItemSave() == null)
		{
            InteractSecondary();
		}
        else
		{
            PickUpItemFromTable();
		}
	}

    //** actions

    /// <summary>
    /// Put the item on a table if it has no items 
    /// </summary>
    public void TryPlaceItemOnTable()
	{
        // An occupied slot does nothing and shows no info box.
        if (activeTableTopSlot.GetTableItemSave() == null)
        {   
            SetEquipItem();

            if (equipItem.item != null && equipItem.item.canPutOnTables)
            {
                itemChangeInProgress = true;

                StartCoroutine(PutItemOnTable());
            }
            else
            {
                CreateInfoBox(ItemInfoBoxKey.invalid_item);
            }
        }
    }

    private IEnumerator PutItemOnTable()
    {
        // Captured before the yield, so the item added is the one equipped when the action began.
        ScItemData pendingItem = equipItem.item;

        yield return ScPlayerEquippedManager.Instance.StartPutIntoAnimation(1);

        // Cleared whether or not the animation succeeded; the item is added only on success.
        itemChangeInProgress = false;

        if (ScPlayerEquippedManager.Instance.interactionSuccessful)
        {            
            ItemAddedToTable(pendingItem);
        }
    }

	/// <summary>
	/// Actually adds the item to the table
	/// </summary>
	public void ItemAddedToTable(ScItemData itemToAdd)
	{
        // Each save gets a new GUID plus the slot's index, tying the item to its position.
        ScTableTopSave saveToAdd = new ScTableTopSave(System.Guid.NewGuid().ToString(), activeTableTopSlot.GetTableTopIndex(), itemToAdd);
        tableSave.AddTableTopSaveToTable(saveToAdd);

        activeTableTopSlot.CreateTableTopObj(saveToAdd, true);

        activeTableTopSlot = null;
    }

    private void PickUpItemFromTable()
    {
        // The inventory add comes first; when it fails, the slot and save stay unchanged and a
        // full-inventory notice appears.
        if (ScInventoryManager.Instance.AddItemToInventory(activeTableTopSlot.GetTableItemSave().GetTableTopItemData(), 1, TrackAction.Retrieve, false))
        {
            ScItemData tableItem = activeTableTopSlot.GetTableItemSave().GetTableTopItemData();

            Vector3 startPos = activeTableTopSlot.gameObject.transform.position;

            // Temporary object at the slot, parented to the table's parent, exists only for the
            // animation.
            GameObject tableObj = Instantiate(tableTopObjPrefab, startPos, Quaternion.identity, transform.parent);
            SpriteRenderer bodyRenderer = tableObj.GetComponent<SpriteRenderer>();
            bodyRenderer.sprite = tableItem.itemSprite;
            bodyRenderer.sortingLayerName = "ForegroundObjs";

            itemChangeInProgress = true;

            // Slot and save are cleared before the animation starts.
            ItemRemovedFromTable();

            StartCoroutine(PickUpSequence(tableObj, tableItem));
        }
        else
        {
            ScNotificationManager.Instance.AddNotificationInventoryFull();
        }
    }

    private IEnumerator PickUpSequence(GameObject tableObj, ScItemData tableItem)
    {
        yield return ScPlayerEquippedManager.Instance.StartPickUpAnimation(tableObj, tableItem, 1, TrackAction.Retrieve);
        if (ScPlayerEquippedManager.Instance.interactionSuccessful)
        {            
            // On failure the flag stays true.
            itemChangeInProgress = false;           
        }
        else
        {
            Debug.LogError("The player is not picking up the produced item properly and this should never happen. More checks are needed before we pick up or we need to restructure the sequence.");
        }

        Destroy(tableObj);
    }

    public bool IsItemChangeInProgress()
    {
        return itemChangeInProgress;
    }

    /// <summary>
    /// Actually removes the item from the table
    /// </summary>
    public void ItemRemovedFromTable()
    {
        tableSave.RemoveItemsFromTable(activeTableTopSlot.GetTableItemSave());

        activeTableTopSlot.RemoveTableTopItem();

        activeTableTopSlot = null;
    }

    public override bool CanTearDown()
    {
        return tableSave.GetTableTopItemsCount() == 0;
    }

    public override void RemoveBuildingTypeExtras()
    {
        buildablesManager.RemoveDecorationTableSave(uniqueId);

        // Only the active layout's slots are checked; each occupied one drops its item at the
        // table's position.
        foreach (ScTableTopSlot slot in layouts[activeLayout].GetAllTableItems())
		{
            if(slot.GetTableItemSave() != null)
			{
                objectSpawner.DropSingleItem(slot.GetTableItemSave().GetTableTopItemData(), 1, transform.position, TrackAction.Retrieve, true, true);
            }
		}
	}
}
