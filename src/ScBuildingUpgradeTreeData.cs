/*
 * Maps a set of building upgrades to the item data of the upgraded building by asking each branch
 * in order; the first branch that matches wins.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Buildings/Building Upgrade/New Build Upgrade Tree")]
public class ScBuildingUpgradeTreeData : ScriptableObject
{
    [SerializeField] private ScBuildingUpgradeTreeBranch[] treeBranches;

    public ScItemData GetBuildingUgradeItemData(List<ScBuildingUpgradeData> allUpgrades)
    {
        for(int i = 0; i < treeBranches.Length; ++i)
        {
            if (treeBranches[i].DoesBranchMatchUpgradeList(allUpgrades))
            {
                return treeBranches[i].GetUpgradedBuildingData();
            }
        }

        // With no match, each upgrade name is logged before the error, and null is returned to the
        // caller.
        for(int i = 0; i < allUpgrades.Count; ++i)
        {
            Debug.LogWarning($"K: upgrade in list: {allUpgrades[i].name}");
        }

        Debug.LogError($"K: A building tree is missing an itemdata branch for this upgrade list");
        return null;
    }
}
