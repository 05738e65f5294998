/*
 * Completes an upgrade that can save a new color palette for a customization part and raise a stat
 * maximum, then runs the base completion steps.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Upgrade/Blocker")]
public class ScUpgradeDataBlocker : ScUpgradeData
{
    [SerializeField] ScItemDataCustomize updateColorPalette;
    [SerializeField] ScStatRewardMaxData increaseMaxStatTo;

    public override bool Restricted()
    {
        return false;
    }

    public override void Unlock()
    {
        if (updateColorPalette != null)
        {
            ScGameManager.Instance.GetPlayerCustomizationManager().SaveNewColorPalette(updateColorPalette.GetCustomPartType(), updateColorPalette);
        }

        if (increaseMaxStatTo != null)
        {
            ScPlayerStats.Instance.AddStatRewardMax(increaseMaxStatTo);
            // Only water also calls AdjustStatMax after its new maximum is added.
            if (increaseMaxStatTo.GetStatToAdjust() == PlayerStat.Water)
            {
                ScPlayerStats.Instance.AdjustStatMax(PlayerStat.Water);
            }
        }

        base.Unlock();
    }
}
