/*
 * Hotbar version of an inventory slot. Inside an open window it acts like any slot, but with no
 * window open a click makes it the single focused slot of the first ten and equips it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScWndInventorySlotFirstTen : ScWndInventorySlot
{
    [SerializeField]
    ScWndInventorySlotFirstTen[] first10Slots;

    ScUIManager uiManager;

    protected override void Start()
    {
        base.Start();

        // Slot 0 focuses and equips itself at Start.
        if (slotNumber == 0)
        {
            HudClickSelectSlotAndEquipItem();
        }
    }

    public override void HudClickSelectSlotAndEquipItem()
    {
        for (int slot = 0; slot < 10; slot++)
        {
            first10Slots[slot].FocusSelectable(false);
        }

        FocusSelectable(true);

        ScPlayerEquippedManager.Instance.EquipSlot(slotNumber);
    }

    public override void SimulatePointerClicked(bool rightClick)
    {
        if (ScUIManager.Instance.currentWnd != null)
        {
            InvWindowClick(rightClick);
        }
        else
        {
            HudClickSelectSlotAndEquipItem();
        }
    }
}
