/*
 * Handles an overflow slot that items can only be taken out of. It reads its ScItemSave from
 * ScInventoryManager by slot number, disables itself when empty or emptied, and on click moves
 * all, half or one of its items onto the mouse. Nothing moves into the slot, and a left click with
 * a full mouse does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScWndInventorySlotOverflow : ScSelectableUI
{
    [SerializeField]
    ScWndInventoryDetails inventoryDetails;
    [SerializeField]
    protected int slotNumber;

    ScItemSave itemSaveInSlot;

    /// <summary>
    /// Must run before the slot is selected or clicked, since both read itemSaveInSlot; it also
    /// refreshes the disabled state and tooltip from the item.
    /// </summary>
    public void SetUpOverflowItems()
    {
        itemSaveInSlot = 
            ScInventoryManager.Instance.GetSaveItemBySlot(slotNumber);

        if (itemSaveInSlot.item == null)
        {
            SetDisabledState(true);

            tooltipText = string.Empty;
        }
        else
        {
            SetDisabledState(false);

            tooltipText = itemSaveInSlot.item.itemName;
        }
    }

    protected override void SelectUI()
    {
        // Unlike inventory slots, details update whenever the mouse is empty, with no open-window
        // check.
        if (selectable &&
            ScMouse.Instance.ItemOnMouse.item == null)
        {
            inventoryDetails.UpdateDetails(itemSaveInSlot);
        }

        base.SelectUI();
    }

    public override void ClickAction()
    {
        OverflowSlotClicked();
    }

    public void OverflowSlotClicked()
    {
        ScItemSave itemOnMouse = ScMouse.Instance.ItemOnMouse;

        // The button is read from submitAction rather than a parameter, and this class has no
        // hold-repeat path.
        if (submitAction == SubmitInput.Secondary)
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
                        // halfStack rounds up, so with 3 in the slot it asks SplitStack for 2, and
                        // the slot is left enabled.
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

                    // A single item leaves the slot empty, so it is disabled right after.
                    SetDisabledState(true);
                }
            }
            else
            {
                // mouse has an item
                if (itemOnMouse.item == itemSaveInSlot.item &&
                    itemOnMouse.itemAmt <
                    ScInventoryManager.Instance.stackableMax)
                {
                    // mouse has an item stack

                    if (itemSaveInSlot.itemAmt == 1)
                    {
                        // The count is read before StackOnMouse runs, so a slot holding exactly
                        // one item is disabled because that item is going to the mouse.
                        SetDisabledState(true);
                    }

                    if (ScInventoryManager.Instance.InventorySplit())
                    {
                        // add half of item save stack to mouse
                        int halfStack =
                            Mathf.CeilToInt(
                                itemSaveInSlot.itemAmt / 2f);

                        halfStack =
                            Mathf.Min(
                                halfStack,
                                ScInventoryManager.Instance.
                                    stackableMax);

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
            }
        }
        else
        {
            // left clicking

            if (itemOnMouse.item == null)
            {
                // mouse is empty

                //pick up itemSave in slot and disable slot
                ScInventoryManager.Instance.
                    AssignItemToMouse(slotNumber);

                // Left click takes the whole slot, leaving it empty.
                SetDisabledState(true);
            }
        }
    }
}
