/*
 * Drives one inventory grid slot: selecting it fills the shared details panel and tooltip, and
 * clicks become moves between the slot and the item on the mouse through ScInventoryManager. Which
 * move happens depends on the button, what the mouse holds and the stack limits. SetItemSave must
 * supply the slot's ScItemSave before the slot is selected, filtered or clicked, because each of
 * those paths reads it. Holding right click while the slot is selected repeats right-click pickups
 * from Update, and pickupActive marks those repeats so the click handler can skip moves that
 * shouldn't repeat.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScWndInventorySlot : ScSelectableUI
{
    [Header("INVENTORY SLOT")]
    [SerializeField]
    ScWndInventoryDetails inventoryDetails;
    [SerializeField]
    protected int slotNumber;
    [SerializeField]
    ScItemInSlot itemInSlot;
    ScItemSave itemSaveInSlot;
    Color transparentColor = new Color(1, 1, 1, 0.5f);
    Color fullColor = new Color(1, 1, 1, 1);

    /// <summary>
    /// Hold-to-repeat state. hotZoneActive follows selection, and once right click has been held
    /// for holdMinTime seconds a right click is simulated every pickupRate seconds. For example,
    /// holding for 1.0 s starts repeats at 0.3 s, one about every 0.1 s, for roughly seven pickups.
    /// </summary>
    bool hotZoneActive = false;
    bool rightHold = false;
    float holdMinTime = 0.3f;
    float holdCounter = 0f;
    bool pickupActive = false;
    float pickupRate = 0.1f;
    float pickupCounter = 0f;

    protected override void OnDisable()
    {
        base.OnDisable();

        // OnDisable also runs when the GameObject is deactivated, but enabled stays true then, so
        // the error is logged only when this component itself was switched off.
        if (!enabled)
        {
            Debug.LogError("this inventory slot script has " +
                "been DISABLED!!!!");
        }
    }

    protected override void Start()
    {
        // Taken from the inventory manager at Start, replacing any Inspector value.
        inventoryDetails =
            ScInventoryManager.Instance.GetInventoryDetails();
    }

    public void SetItemSave(ScItemSave itemSave)
    {
        itemSaveInSlot = itemSave;
    }

    public override void Update()
    {
        base.Update();

        InventoryClickHoldLogic();
    }

    /// <summary>
    /// Empty here; ScWndInventorySlotFirstTen overrides it to focus and equip hotbar slots.
    /// </summary>
    public virtual void HudClickSelectSlotAndEquipItem()
    {

    }

    public virtual void InventoryClickHoldLogic()
    {
        if (hotZoneActive)
        {
            // A press only arms the hold while the slot is selected, so a press started on another
            // slot doesn't carry over.
            if (playerInputActions.UI.RightClick.WasPressedThisFrame())
            {
                rightHold = true;
            }

            // Release clears both timers, so the next hold has to wait holdMinTime again.
            if (playerInputActions.UI.RightClick.WasReleasedThisFrame())
            {
                ResetHold();
            }

            if (rightHold)
            {
                holdCounter += Time.deltaTime;

                if (holdCounter >= holdMinTime)
                {
                    // Stays true until ResetHold, which tells InvWindowClick the click is a
                    // repeat.
                    pickupActive = true;
                    pickupCounter += Time.deltaTime;

                    if (pickupCounter >= pickupRate)
                    {
                        SimulatePointerClicked(true);
                        // Resetting to 0 instead of subtracting pickupRate drops the leftover
                        // time, so the gap between repeats is never under pickupRate and grows
                        // with long frames.
                        pickupCounter = 0;
                    }
                }
            }
        }
    }

    public void HotZoneActive()
    {
        hotZoneActive = true;
    }

    public void HotZoneInactive()
    {
        hotZoneActive = false;
        ResetHold();
    }

    public void ResetHold()
    {
        rightHold = false;
        holdCounter = 0;
        pickupActive = false;
        pickupCounter = 0;
    }

    /// <summary>
    /// Clears startDisabled as well as the current disabled state.
    /// </summary>
    public void UnlockSlot()
    {
        if (startDisabled == true)
        {
            startDisabled = false;
        }

        if (IsDisabled() == true)
        {
            SetDisabledState(false);
        }
    }

    /// <summary>
    /// The Museum filter dims and disables unlocked slots whose item has museumNeed false, and
    /// leaves empty or museum-needed slots alone. Any other filter re-enables and restores colour
    /// on every unlocked slot that is disabled. Locked slots are untouched by both branches.
    /// </summary>
    public void FilterSlot(FilterInventory filterType)
    {
        if (filterType == FilterInventory.Museum)
        {
            if (itemSaveInSlot.unlocked &&
                itemSaveInSlot.item != null &&
                !itemSaveInSlot.item.museumNeed)
            {
                AllowDisableSelection(true);
                SetDisabledState(true);
                itemInSlot.DimItem();
            }
        }
        else
        {
            if (itemSaveInSlot.unlocked &&
                IsDisabled())
            {
                AllowDisableSelection(false);
                SetDisabledState(false);
                itemInSlot.FullColor();
            }
        }
    }

    protected override void SelectUI()
    {
        HotZoneActive();

        if (itemSaveInSlot.item != null)
        {
            tooltipText = itemSaveInSlot.item.itemName;
        }
        else
        {
            tooltipText = string.Empty;
        }

        // Details change only with an empty mouse, so dragging doesn't replace the panel. A filled
        // slot updates them only while a window is open, but an empty slot clears them either way.
        if (selectable &&
            ScMouse.Instance.ItemOnMouse.item == null)
        {
            if (itemSaveInSlot.item != null)
            {
                if (ScUIManager.Instance.currentWnd != null)
                {
                    inventoryDetails.UpdateDetails(itemSaveInSlot);
                }
            }
            else
            {
                inventoryDetails.ClearDetails();
            }
        }

        base.SelectUI();
    }

    public override void ClickAction()
    {
        // A Secondary submit action is treated as a right click.
        SimulatePointerClicked(submitAction == SubmitInput.Secondary);
    }

    public virtual void SimulatePointerClicked(bool rightClick)
    {
        InvWindowClick(rightClick);
    }

    protected override void DeselectUI()
    {
        HotZoneInactive();
        base.DeselectUI();
    }

    /// <summary>
    /// Routes by slot contents, then button, then mouse contents. Branches guarded by !pickupActive
    /// are skipped during hold repeats, so holding right click only keeps pulling from this slot
    /// and never drops or swaps the mouse item. A left click into a matching stackable stack checks
    /// the slot's count against stackableMax, since items then move from the mouse into the slot.
    /// </summary>
    public void InvWindowClick(bool rightClick)
    {
        ScItemSave itemOnMouse = ScMouse.Instance.ItemOnMouse;

        if (itemSaveInSlot.item == null)
        {
            // slot empty
            if (itemOnMouse.item != null &&
                !pickupActive)
            {
                // mouse has an item
                ScInventoryManager.Instance.AssignItemToSlot(slotNumber);
            }
        }
        else
        {
            // slot has an item
            if (rightClick)
            {
                // right clicking

                if (itemOnMouse.item == null)
                {
                    // empty mouse
                    if (itemSaveInSlot.itemAmt > 1)
                    {
                        // itemSave in slot is a stack
                        if (ScInventoryManager.Instance.InventorySplit())
                        {
                            // split stack
                            int halfStack =
                                Mathf.CeilToInt(itemSaveInSlot.itemAmt / 2f);
                            // halfStack rounds up, so a stack of 5 sends 3 to the mouse.
                            ScInventoryManager.Instance.
                                SplitStack(slotNumber, halfStack);
                        }
                        else
                        {
                            // pick up single item from itemSave stack
                            ScInventoryManager.Instance.
                                SplitStack(slotNumber, 1);
                        }
                    }
                    else
                    {
                        // itemSave in slot is a single item
                        ScInventoryManager.Instance.
                            AssignItemToMouse(slotNumber);
                    }
                }
                else
                {
                    // mouse has an item
                    if (itemOnMouse.item == itemSaveInSlot.item &&
                        itemOnMouse.item.stackable &&
                        itemOnMouse.itemAmt <
                        ScInventoryManager.Instance.stackableMax)
                    {
                        // mouse has an item stack

                        if (ScInventoryManager.Instance.InventorySplit())
                        {
                            // add half of item save stack to mouse
                            int halfStack = 
                                Mathf.CeilToInt(
                                    itemSaveInSlot.itemAmt / 2f);

                            // The limit check above is on the mouse stack, because right click
                            // moves items from the slot to the mouse. halfStack is then capped at
                            // stackableMax; for example, 7 in the slot asks for 4 unless
                            // stackableMax is smaller.
                            halfStack =
                                Mathf.Min(
                                    halfStack,
                                    ScInventoryManager.Instance.
                                        stackableMax);

                            // Once the mouse stack reaches stackableMax this branch stops
                            // matching, and during a hold the swap below is skipped too, so the
                            // repeat simply stops taking items.
                            ScInventoryManager.Instance.
                                StackOnMouse(slotNumber, halfStack);
                        }
                        else
                        {
                            // add one item to mouse from itemSave
                            ScInventoryManager.Instance.
                                StackOnMouse(slotNumber, 1);
                        }
                    }
                    else if (!pickupActive)
                    {
                        // mouse has an incompatible item
                        // item on mouse will be snapped to item save
                        ScInventoryManager.Instance.
                            SwapItems(slotNumber);
                    }
                }
            }
            else
            {
                // left clicking

                if (itemOnMouse.item == null)
                {
                    // mouse is empty
                    if (ScInventoryManager.Instance.InventorySplit())
                    {
                        // pick up itemSave in slot
                        ScInventoryManager.Instance.
                            AssignItemToMouse(slotNumber);
                    }
                    else
                    {
                        // snap itemSave back to inventory if not adjusted
                        ScInventoryManager.Instance.
                            SnapToList(slotNumber);
                    }
                }
                else
                {
                    // mouse has an item
                    if (itemOnMouse.item == itemSaveInSlot.item &&
                        itemSaveInSlot.item.stackable &&
                        itemSaveInSlot.itemAmt <
                        ScInventoryManager.Instance.stackableMax)
                    {
                        // mouse item item save in slot are compatible

                        ScInventoryManager.Instance.
                            StackItem(slotNumber);
                    }
                    else
                    {
                        // mouse item and item save in slot are not compatible
                        // item on mouse will be snapped to item save
                        ScInventoryManager.Instance.
                            SwapItems(slotNumber);
                    }
                }
            }
        }
    }
}
