/*
 * Solar panel building that registers itself with the buildables manager when placed, raising the
 * power cap. On removal it unregisters and lowers the cap by the same amount. Primary interaction
 * shows a generic info box, and secondary interaction always starts teardown.
 */
using UnityEngine;
using TMPro;

public class ScSolarPanel : ScBuilding
{
    [Header("SOLAR PANEL FIELDS")]
    [SerializeField] private TextMeshPro statText;

    public override void DisableBuilding()
    {
    }

    public override void SetUpBuildingType()
    {
        // only trigger Placed when the data is first set - this can only happen once.
        if (buildablesManager.AddSolarPanel(uniqueId, building))
        {
            // trigger the "build" anim
            string diaLogKey = building.GetItemInfoBox(ItemInfoBoxKey.on_build).TextSet[0].Text;
            statText.text = diaLogKey;
            animator.SetTrigger("isPlaced");

            // Reached only when AddSolarPanel returns true, and it mirrors the PowerDecreased call
            // in RemoveBuildingTypeExtras.
            buildablesManager.PowerIncreased(building.buildData.powerCapIncrease);
        }

        // Set on every setup, not just the first placement, so a reloaded panel also plays its
        // working animation.
        animator.SetBool("isWorking", true);
    }

    // Interactables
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
        string diaLogKey = building.GetItemInfoBox(ItemInfoBoxKey.on_destroy).TextSet[0].Text;
        statText.text = diaLogKey;

        buildablesManager.RemoveSolarPanel(uniqueId);
        buildablesManager.PowerDecreased(building.buildData.powerCapIncrease);
    }
}
