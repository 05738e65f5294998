/*
 * Represents one position on a decor table. It holds the slot's save and spawned item object,
 * forwards interactions to the owning ScDecorTable, and drives the shared highlight on hover.
 * ScTableTopLayout assigns its index and optional save. CreateTableTopObj spawns the item, and
 * RemoveTableTopItem clears it.
 */
using UnityEngine;

public class ScTableTopSlot : ScInteractable
{
    [Header("TABLE TOP SLOT")]
    [SerializeField] private ScDecorTable mainTable;
    [SerializeField] private ScTableTopHighlight tableHighlight;
    [SerializeField] private GameObject tableTopBasicPrefab;
    [SerializeField] private int sortOrder;

    // Table Top
    private int tableTopIndex;
    private ScTableTopSave tableTopSave;
    private string tableItemID;
    private ScTableTopObj tableTopObj;


    public int GetTableTopIndex()
    {
        return tableTopIndex;
    }

    public ScTableTopSave GetTableItemSave()
    {
        return tableTopSave;
    }

    public int GetSortOrder()
    {
        return sortOrder;
    }

    public void SetUpTableTopSlot(int activeIndex, ScTableTopSave tableTopSave)
    {
        allowToolActions = true;
        tableTopIndex = activeIndex;
        if (tableTopSave != null)
        {
            CreateTableTopObj(tableTopSave, false);
        }
        else
        {
            ResetTableTopSlot();
        }
    }

    // INTERACTABLE

    // Basic Interact
    public override void InteractPrimary()
    {
        mainTable.InteractPrimaryTableSlot(this);
    }

    // Alt Interact
    public override void InteractSecondary()
    {
        mainTable.InteractSecondaryTableSlot(this, transform.position);
    }

    public override void InteractableHover(bool enabled)
    {
        if (enabled)
        {
            // The highlight shows as active only while the table has no item change in progress.
            tableHighlight.TableItemHighlight(!mainTable.IsItemChangeInProgress(), this, tableItemID);
        }
        else
        {
            tableHighlight.TableItemHighlight(enabled, this, tableItemID);
        }
    }

    public void CreateTableTopObj(ScTableTopSave newTableTopSave, bool newObj)
    {
        tableTopSave = newTableTopSave;
        ScItemData tableItemData = tableTopSave.GetTableTopItemData();
        tableItemID = tableItemData.saveID;

        // Item data may name its own prefab; otherwise the basic prefab is used.
        GameObject tablePrefab = tableTopBasicPrefab;

        if(tableItemData.tablePrefabOverride != null)
        {
            tablePrefab = tableItemData.tablePrefabOverride;
        }

        // Placed at the slot's x and y with z fixed at -1, as a child of the slot so it moves with
        // it.
        Vector3 newObjPos = new Vector3(transform.position.x, transform.position.y, -1);
        GameObject tableObj = Instantiate(tablePrefab, newObjPos, Quaternion.identity, this.transform);
        tableTopObj = tableObj.GetComponent<ScTableTopObj>();

        // SetUpTableTopSlot always passes false for newObj.
        tableTopObj.SetUpTableTopObj(tableTopSave, this, newObj);
    }


    // Remove Obj
    public void RemoveTableTopItem()
    {
        ResetTableTopSlot();
        // Clears the save and ID first, then destroys the spawned object. ResetTableTopSlot on its
        // own leaves any object in place.
        Destroy(tableTopObj.gameObject);
    }

    private void ResetTableTopSlot()
    {
        tableTopSave = null;
        tableItemID = string.Empty;
    }
}
