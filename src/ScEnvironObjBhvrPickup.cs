/*
 * Environment object the player picks up with either interaction button. It finds the item,
 * falling back to the item database by object name. Animal products are tracked as produced and
 * everything else as found. The pick-up animation then runs as a coroutine, and the object leaves
 * the map only if the interaction succeeded.
 */
using System.Collections;
using UnityEngine;

public class ScEnvironObjBhvrPickup : ScEnvironObjBhvr
{
    [Header("OPTIONAL")]
    [SerializeField]
    private BoxCollider2D triggerDetectorBoxCollider;

    private ScItemData itemToPickUp;
    private TrackAction actionForItem;

    public override void InteractPrimary()
    {
        InteractWithPickup();
    }

    public override void InteractSecondary()
    {
        InteractWithPickup();
    }

    public void InteractWithPickup()
    {
        itemToPickUp = mapObjData.GetPickUpItem();

        if (!itemToPickUp)
        {
            itemToPickUp = ScItemDatabase.Instance.GetMissingData(gameObject.name);
        }

        if (itemToPickUp.itemType == ItemType.AnimalProduct)
        {
            actionForItem = TrackAction.Produced;
        }
        else
        {
            actionForItem = TrackAction.Found;
        }

        StartCoroutine(PickUpEnvironObj());
    }

    public override void ProjectileHitEnvironmentObj(float damageAmt)
    {
        /// not in use
    }

    private IEnumerator PickUpEnvironObj()
    {
        if (triggerDetectorBoxCollider != null)
        {
            triggerDetectorBoxCollider.enabled = false;
        }
        // Hidden while the animation runs; restored below if the pick-up fails.
        sortGroup.enabled = false;

        // Waits for the equipped manager's pick-up routine, whose result is read from
        // interactionSuccessful afterward.
        yield return ScPlayerEquippedManager.Instance.StartPickUpAnimation(gameObject, itemToPickUp, 1, actionForItem);

        if (ScPlayerEquippedManager.Instance.interactionSuccessful)
        {
            RemoveObjectFromMap();
            Destroy(gameObject);
        }
        else
        {
            if (triggerDetectorBoxCollider != null)
            {
                triggerDetectorBoxCollider.enabled = true;
            }
            sortGroup.enabled = true;
        }

        yield return null;
    }
}
