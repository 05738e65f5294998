/*
 * Flat floor building that sorts at order 1, can be mirrored to face left, shows a generic info
 * box on primary use and starts a teardown on secondary use unless eating takes over. Removal
 * clears the flat object from the map, drops the building's item, plays sounds and either runs the
 * removal animation or destroys itself at once.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ScFlatBuildObj : ScBuilding
{
    public override void DisableBuilding()
    {
        
    }

    public override void SetUpSortOrder()
    {
        sortGroup.sortingOrder = 1;
    }

    public override void SetUpBuildingType()
    {
        animator.SetTrigger("isPlaced");

        allowToolActions = true;
    }

    public override void SetFacingDirection()
    {
        if (mapTileSave.GetFlatObjFaceDirection() == WalkDirection.Left)
        {
            // Only Left flips the sprite; other directions keep it unflipped.
            body.flipX = true;
        }
    }

    public override void InteractPrimary()
    {
        CreateInfoBox(ItemInfoBoxKey.generic);
    }

    public override void InteractSecondary()
    {
        if(!ScPlayerEquippedManager.Instance.OverrideEatItem())
		{
            StartTearDown();
        }
    }

    public override bool CanTearDown()
    {
        return true;
    }

    public override void RemoveBuildingTypeExtras()
    {

    }

    public override void RemoveBuildingSequence()
    {        
        mapGenerator.RemoveFlatObjectAtPosition(mapCoordinates);

        RemoveBuildingTypeExtras();

        // Drops one of the building's own item back at its position.
        objectSpawner.DropSingleItem(building, 1, transform.position, TrackAction.Retrieve, true, true);
        buildablesManager.PlaySFXTearingDown(false);
        buildablesManager.PlaySFXDestroy();

        if (useDestroyAnim)
        {
            if(collision != null)
            {
                //turn off or the player wont move
                collision.SetActive(false);
            }            

            animator.SetTrigger("isRemoved");
        }
        else
		{
            // Without the destroy animation the object is removed at once.
            Destroy(gameObject);
		}
    }
}
