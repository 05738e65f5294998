/*
 * Defines a quest goal asset that completes when the player builds either one chosen item or any
 * item of a chosen item type. The item-type match can be narrowed further by decoration type or
 * machine type. SetUpGoal restores the goal's save and, while the goal is unlocked and incomplete,
 * registers it with a ScGoalBhvrBuild component on the given object. EvaluateGoalBuilding takes a
 * built item and marks the goal complete on a match. Progress is a single step, 0 or 1, and
 * CloseGoal marks the goal closed and unregisters it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Goals/New Goal: Build")]
public class ScGoalDataBuild : ScGoalData
{
    [Header("OPTIONAL SPECIFIC BUILDING OR BY TYPE")]
    [SerializeField]
    bool useSpecificBuilding = false;
    [SerializeField]
    ScItemData specificBuilding = default;

    [Header("OPTIONAL SPECIFIC TYPE")]
    [SerializeField]
    bool useBuildingType = false;
    [SerializeField]
    ItemType itemTypeToBuild = ItemType.Decoration;
    [SerializeField]
    DecorationType decoTypeToBuild = DecorationType.None;
    [SerializeField]
    MachineType machineTypeToBuild = MachineType.None;

    ScGoalBhvrBuild buildBhvr;


    public override string GetGoalDynamicName()
    {
        // A specific building takes priority over type mode. With neither flag set, control falls
        // through to the warning and the empty string.
        if (useSpecificBuilding)
        {
            return specificBuilding.itemName;
        }else if (useBuildingType)
        {
            string textID = "itemtype_" + itemTypeToBuild.ToString();
            // A decoration type overrides a machine type when both are set. Example: Decoration
            // with both sub-types None gives the key "itemtype_Decoration".
            if(decoTypeToBuild != DecorationType.None)
            {
                //doesn't use the item type due to differences in string names so need to request the string below
                textID = "decotype_" + decoTypeToBuild.ToString();
            }else if(machineTypeToBuild != MachineType.None)
            {
                textID = "machinetype_" + machineTypeToBuild.ToString();
            }
            return ScLocalizationManager.Instance.GetUIText(textID).InterfaceText;
        }
        Debug.LogWarning("K: You are requesting a dynamic string for a buildable goal decription that does not have a specific building or type specified.");
        return string.Empty; //should not correspond to any string in the xml, will result in an error if string is missing
    }

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();

        if (goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {
            buildBhvr = objToAttachTo.GetComponent<ScGoalBhvrBuild>();
            // An existing component is reused only while its goal list is non-empty. One with an
            // empty list is bypassed and a new component is added beside it.
            if (buildBhvr == null || buildBhvr.GetGoalListCount() == 0)
            {
                buildBhvr = objToAttachTo.AddComponent<ScGoalBhvrBuild>();
            }
            buildBhvr.AddGoalToList(this);
        }
    }
    public override void EvaluateGoalOnActivation()
    {
        
    }

    /// <summary>
    /// Binary progress: 0 while Incomplete and 1 in any other state, measured against the fixed
    /// required amount of 1.
    /// </summary>
    public override float GetCurrentAmount()
    {
        if(goalSave.GetGoalState() == GoalState.Incomplete)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    public override float GetRequiredAmount()
    {
        return 1;
    }

    public bool EvaluateGoalBuilding(ScItemData buildingItem)
    {
        //check for specific item
        if (specificBuilding== buildingItem)
        {
            goalSave.SetGoalState(GoalState.Complete);
            goalSave.UpdateGoalProgress(1);
            return true;
        }

        bool foundGoal = true;
        //check for building type
        bool itemTypeFound = buildingItem.itemType == itemTypeToBuild;

        //check for deco type (if requested)
        bool decoTypeFound = true;
        // A sub-type of None means no filter, so the check stays true.
        if(decoTypeToBuild != DecorationType.None)
        {
            decoTypeFound = decoTypeToBuild == buildingItem.buildData.decoType;
        }

        //check for machine type (if requested)
        bool machineTypeFound = true;
        if(machineTypeToBuild != MachineType.None)
        {
            machineTypeFound = machineTypeToBuild == buildingItem.buildData.machineType;
        }

        //if all items match, goal is complete
        foundGoal = useBuildingType && itemTypeFound && decoTypeFound && machineTypeFound;
        // useBuildingType is required on this path, so a goal set only to a specific building
        // never completes through the type checks. Example: type mode with Decoration and both
        // sub-types None completes on any Decoration item.
        if (foundGoal)
        {
            goalSave.SetGoalState(GoalState.Complete);
            goalSave.UpdateGoalProgress(1);
            return true;
        }
        
        return false;
    }
    
    public override void PreCloseCheck()
    {
        //nothing to do
    }

    /// <summary>
    /// buildBhvr is null when SetUpGoal skipped registration, so the removal is guarded.
    /// </summary>
    public override void CloseGoal()
    {
        goalSave.SetGoalState(GoalState.Closed);
        if (buildBhvr != null)
        {
            buildBhvr.RemoveGoal(this);
        }
    }
}
