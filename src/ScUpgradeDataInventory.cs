/*
 * Runs the base completion steps, then unlocks the inventory slots from startingSlot to
 * endingSlot.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "STA/Upgrade/Inventory Slots")]
public class ScUpgradeDataInventory : ScUpgradeData
{
    [SerializeField] int startingSlot, endingSlot;

    public override void Unlock()
    {
        base.Unlock();
        ScInventoryManager.Instance.UnlockSlots(startingSlot, endingSlot);
    }
}
