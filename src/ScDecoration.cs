/*
 * A placed decoration that fires its placement trigger and allows tool actions. It shows a generic
 * info box on primary use and always starts tear-down on secondary use.
 */
using UnityEngine;

public class ScDecoration : ScBuilding {
    public override void DisableBuilding() {
        // do nothing
    }

    public override void SetUpBuildingType() {
        animator.SetTrigger("isPlaced");
        allowToolActions = true;
    }

    public override void InteractPrimary() {
        CreateInfoBox(ItemInfoBoxKey.generic);
    }

    public override void InteractSecondary() {
        StartTearDown();
    }

    public override bool CanTearDown() {
        return true;
    }

    public override void RemoveBuildingTypeExtras() {
        
    }
}
