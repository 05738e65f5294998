/*
 * Water tank building. Placing it fires the isPlaced animator trigger. It requires the watering
 * pack tool and replaces that tool's action with a water refill. Primary interaction shows a
 * generic info box, and secondary starts tear-down, which CanTearDown always allows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;

public class ScWaterTank : ScBuilding
{
    public override void DisableBuilding()
    {
            
    }

    public override void SetUpBuildingType()
    {
        animator.SetTrigger("isPlaced");
    }

    public override Tools GetToolNeeded()
    {
        return Tools.WateringPack;
    }

    public override PlayerActions OverwriteToolAction()
    {
        return PlayerActions.UseWaterRefill;
    }

    public override void InteractPrimary()
    {
        CreateInfoBox(ItemInfoBoxKey.generic);
    }
        
    public override void InteractSecondary()
    {
        StartTearDown();
    }

    public override bool CanTearDown()
    {
        return true;
    }

    public override void RemoveBuildingTypeExtras()
    {
        
    }
}
