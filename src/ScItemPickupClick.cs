/*
 * Turns both primary and secondary interaction into a clicked pickup attempt on the linked drop,
 * which never adds it to the wait list.
 */
using UnityEngine;

public class ScItemPickupClick : ScInteractable
{
    [SerializeField] ScItemPickup itemPickupMain;

    public override void InteractPrimary()
    {
        PickupFromClick();
    }

    public override void InteractSecondary()
    {
        PickupFromClick();
    }

    void PickupFromClick()
    {
        itemPickupMain.TryToPickup(ScGameManager.Instance.GetPlayerController(), true);
    }
}
