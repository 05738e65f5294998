/*
 * Defines a quest goal asset that counts caught microbes until a required amount is reached. It
 * filters by one specific microbe or by microbe type, or accepts any microbe. SetUpGoal restores
 * saved progress and registers the unlocked, incomplete goal with a ScGoalBhvrMicrobe component,
 * and each catch is evaluated through EvaluateGoalMicrobe. Timed quests switch the goal into type
 * mode with their own amount through SetUpTimedQuest.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "STA/Goals/New Goal: Catch Microbe")]
public class ScGoalDataMicrobe : ScGoalData
{
    [SerializeField]
    float amtOfMicrobes = default;

    [Header("OPTIONAL SPECIFIC MICROBE OR BY TYPE")]
    [SerializeField]
    bool useSpecificMicrobe = false;
    [SerializeField]
    bool includeGroupItems = false;
    [SerializeField]
    ScItemData specificMicrobe = default;

    [Header("OPTIONAL SPECIFIC TYPE")]
    [SerializeField]
    bool useSpecificType = false;
    [SerializeField]
    MicrobeType microbeType = default;

    float currentAmount = 0;
    ScGoalBhvrMicrobe microbeBhvr;


    public override string GetGoalDynamicName()
    {
        // The specific microbe takes priority over type mode. With neither flag set, control falls
        // through to the warning and the empty string.
        if (useSpecificMicrobe)
        {
            return specificMicrobe.itemName;
        }else if (useSpecificType)
        {
            // Example: a microbeType named X gives the key "microbe_type_X" for the localization
            // lookup.
            string textID = "microbe_type_" + microbeType.ToString();
            return ScLocalizationManager.Instance.GetUIText(textID).InterfaceText;
        }
        Debug.LogWarning("K: You are requesting a dynamic string for a microbe goal decription that does not have a specific microbe or type specified.");
        return string.Empty; //should not correspond to any string in the xml, will result in an error if string is missing
    }
    public override string GetGoalAmountString()
    {
        return amtOfMicrobes.ToString();
    }
    public override void SetUpTimedQuest(ScQuestSaveTertiary questSaveTertiary)
    {
        amtOfMicrobes = questSaveTertiary.GetAmountRequired();
        // Type mode is switched on here. If useSpecificMicrobe is also set, its check still runs
        // first in EvaluateGoalMicrobe.
        useSpecificType = true;
        microbeType = questSaveTertiary.GetMicrobeType();
    }
    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();
        currentAmount = goalSave.GetGoalProgress();

        if (goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {
            microbeBhvr = objToAttachTo.GetComponent<ScGoalBhvrMicrobe>();
            if (microbeBhvr == null || microbeBhvr.GetGoalListCount() == 0)
            {
                microbeBhvr = objToAttachTo.AddComponent<ScGoalBhvrMicrobe>();
            }
            microbeBhvr.AddGoalToList(this);
        }
    }

    public override void EvaluateGoalOnActivation()
    {
        
    }

    public override float GetCurrentAmount()
    {
        return currentAmount;
    }

    public override float GetRequiredAmount()
    {
        return amtOfMicrobes;
    }

    //function run to check all values needed to properly update this goal
    public bool EvaluateGoalMicrobe(ScItemData microbe)
    {
        // Filters apply in this order: specific microbe, then type, then any microbe. With group
        // items on, any item sharing specificMicrobe's itemGroupID counts; otherwise the saveID
        // must match.
        if (useSpecificMicrobe)
        {
            if (includeGroupItems)
            {
                if (specificMicrobe.itemGroupID == microbe.itemGroupID)
                {
                    currentAmount++;
                }
            }
            else
            {
                if (specificMicrobe.saveID == microbe.saveID)
                {
                    currentAmount++;
                }
            }
        }else if (useSpecificType)
        {
            if(microbeType == microbe.microbeData.microbeType)
            {
                currentAmount++;
            }
        }
        else
        {
            currentAmount++;
        }

        // Progress is saved on every call, even when the microbe did not count.
        goalSave.UpdateGoalProgress(currentAmount);

        // Example: with 3 required and 2 counted, a matching microbe makes 3, completes the goal
        // and returns true.
        if (currentAmount >= amtOfMicrobes)
        {
            goalSave.SetGoalState(GoalState.Complete);
            return true;
        }

        return false;       
    }
    
    public override void PreCloseCheck()
    {
        //nothing to do
    }

    public override void CloseGoal()
    {
        goalSave.SetGoalState(GoalState.Closed);
        if (microbeBhvr != null)
        {
            microbeBhvr.RemoveGoal(this);
        }
    }
}
