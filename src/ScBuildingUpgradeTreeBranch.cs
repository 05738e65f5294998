/*
 * Maps one exact set of completed upgrades to the item data of the upgraded building.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ScBuildingUpgradeTreeBranch
{
    [SerializeField] ScBuildingUpgradeData[] upgradesRequired = null;
    [SerializeField] ScItemData upgradedBuildingData = null;

    public ScItemData GetUpgradedBuildingData()
    {
        return upgradedBuildingData;
    }

    public bool DoesBranchMatchUpgradeList(List<ScBuildingUpgradeData> upgradesCompleted)
    {
        // A branch matches only when the counts are equal and every required upgrade appears in
        // the completed list, in any order. For example, required {A, B} matches completed {B, A}
        // but not {A, B, C}.
        if(upgradesRequired.Length == upgradesCompleted.Count)
        {
            for(int i = 0; i < upgradesRequired.Length; ++i)
            {
                if(HasUpgrade(upgradesCompleted, upgradesRequired[i]) == false)
                {
                    return false;
                }
            }
            return true;
        }

        return false;
    }

    private bool HasUpgrade(List<ScBuildingUpgradeData> upgradesCompleted, ScBuildingUpgradeData upgradeRequired)
    {
        for(int i = 0; i < upgradesCompleted.Count; ++i)
        {
            // Compares asset references, so the same upgrade asset must be in the list, not just
            // one with the same data.
            if(upgradeRequired == upgradesCompleted[i])
            {
                return true;
            }
        }
        return false;
    }
}
