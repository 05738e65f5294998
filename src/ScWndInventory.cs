using UnityEngine;

/// <summary>
/// Handles the behaviour of the inventory window
/// </summary>
public class ScWndInventory : ScWindowBhvr
{
    [Header("WND INVENTORY")]
    [SerializeField] private Transform containerForInventoryDetails = default;
    [SerializeField] private Transform containerForSlots = default;
    [SerializeField] private ScSelectableUI btnLockTools = default;
    [SerializeField] private ScSelectableUI btnUnlockTools = default;

    /// <summary>
    /// Sort toggles: 0 runs the first order (A to Z, category A to Z, high value) and 1 runs the
    /// reverse, and each press flips the counter. They are independent, so one button does not
    /// reset the others.
    /// </summary>
    int sortValueInv = 0; 
    int sortCatInv = 0; 
    int sortAToZInv = 0;
    private bool lockToolSort = false;
    

    /// <summary>
    /// Before opening the inventory window, move the children slots panel and inventory details as a child of the window
    /// because they should always look the same.
    /// </summary>
    public override void BeforeOpening()
    {
        // The slots panel and details are shared objects, moved into this window's containers on
        // each opening. The overflow window moves them into its own.
        base.BeforeOpening();
        // Every opening restarts each sort button at its first order.
        RefreshSortIndex();
        lockToolSort = ScPlayerStats.Instance.GetLockToolSort();
        SetUpLockButtons();
        ScInventoryManager.Instance.MoveSlotsPanel(containerForSlots);
        ScInventoryManager.Instance.MoveInventoryDetails(containerForInventoryDetails); //whenever we bring up the inventory, move the details over.
    }

    /// <summary>
    /// Get the first selection; if one was set, get the object that was selected, otherwise use the inventory item that is in focus in
    /// the overall scene.
    /// </summary>
    public override void SetFirstSelection()
    {
        var newSelection = defaultFirstSelect;
        if (lastSelection != null)
        {
            newSelection = lastSelection;
            // lastSelection is used once and cleared, so the next opening falls back to the
            // inventory slot in focus.
            lastSelection = null;
        }
        else
        {
            newSelection = ScInventoryManager.Instance.GetInventorySlotInFocus();
        }
        
        ScInputManager.Instance.SetSelectable(newSelection);
        base.SetFirstSelection();
    }

    /// <summary>
    /// Toggles and saves the lock setting. SetUpLockButtons hides the pressed button, so the
    /// selection moves to the button just shown.
    /// </summary>
    public void LockOrUnlockToolSorting()
    {
        lockToolSort = !lockToolSort;
        ScPlayerStats.Instance.SetLockToolSort(lockToolSort);
        SetUpLockButtons();
        if (lockToolSort)
            lastSelection = btnLockTools;
        else
            lastSelection = btnUnlockTools;
        SetFirstSelection();
    }

    /// <summary>
    /// Will toggle depending on the notebook and menu navigation in order to work.
    /// </summary>
    private void SetUpLockButtons()
    {
        // Exactly one of the two buttons is active at a time.
        btnLockTools.gameObject.SetActive(lockToolSort);
        btnUnlockTools.gameObject.SetActive(!lockToolSort);
    }
    
    /// <summary>
    /// Pass in the A to Z list to sort in either A to Z or Z to A.
    /// </summary>
    public void SortInventoryAToZ()
    {
        switch (sortAToZInv)
        {
            case 0:
                ScInventoryManager.Instance.SortInventoryAToZ();
                break;
            case 1:
                ScInventoryManager.Instance.SortInventoryZToA();
                break;
        }

        // Example: presses run A to Z, Z to A, A to Z as the counter goes 0, 1, 0.
        sortAToZInv++;
        if (sortAToZInv > 1)
        {
            sortAToZInv = 0;
        }
    }
    
    /// <summary>
    /// Pass in the category list to sort categories in either A to Z or Z to A.
    /// </summary>
    public void SortInventoryCategory()
    {
        switch (sortCatInv)
        {
            case 0:
               ScInventoryManager.Instance.SortInventoryCategoryAZ();
               break;
            case 1:
              ScInventoryManager.Instance.SortInventoryCategoryZA();
              break;
        }
        
        sortCatInv++;
        if (sortCatInv > 1)
        {
            sortCatInv = 0;
        }
    }

    /// <summary>
    /// Pass in the value list to sort by values from high to low or low to high.
    /// </summary>
    public void SortInventoryValue()
    {
        switch (sortValueInv)
        {
            case 0:
                ScInventoryManager.Instance.SortInventoryHighValue();
                break;
            case 1:
                ScInventoryManager.Instance.SortInventoryLowValue();
                break;
        }
        sortValueInv++;
        if (sortValueInv > 1)
        { 
            sortValueInv = 0;
        }
    }

    /// <summary>
    /// Refresh the index every time the inventory window is reopened (and the new game data is flushed)
    /// </summary>
    private void RefreshSortIndex()
    {
        sortAToZInv = 0;
        sortCatInv = 0;
        sortValueInv = 0;
    }

    public override void AfterClosing()
    {
        base.AfterClosing();
    }
}
