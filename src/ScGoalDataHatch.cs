/*
 * Defines a quest goal asset that counts hatchlings, either of one animal species or of any
 * species, up to a required number. SetUpGoal restores saved progress and registers the unlocked,
 * incomplete goal with a ScGoalBhvrHatch component, whose hatch events are evaluated through
 * EvaluateGoalHatch.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "STA/Goals/New Goal: Hatch")]
public class ScGoalDataHatch : ScGoalData
{
    [SerializeField]
    float amountOfHatchlings = default;

    [Header("OPTIONAL SPECIFIC PET TYPE OR ANY TYPE")]
    [SerializeField]
    ScAnimalData specificAnimal = default;

    float currentAmount = 0;
    ScGoalBhvrHatch hatchBhvr;

    public override string GetGoalDynamicName()
    {
        return specificAnimal.GetSpeciesNameText();
    }

    public override string GetGoalAmountString()
    {
        return amountOfHatchlings.ToString();
    }

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();
        currentAmount = goalSave.GetGoalProgress();

        if (goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {
            hatchBhvr = objToAttachTo.GetComponent<ScGoalBhvrHatch>();
            if (hatchBhvr == null || hatchBhvr.GetGoalListCount() == 0)
            {
                hatchBhvr = objToAttachTo.AddComponent<ScGoalBhvrHatch>();
            }
            hatchBhvr.AddGoalToList(this);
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
        return amountOfHatchlings;
    }

    //function run to check all values needed to properly update this goal
    public bool EvaluateGoalHatch(ScAnimalData hatchling)
    {
        // With no species set, any hatchling counts. A non-matching hatchling adds nothing, but
        // progress is still rewritten and the threshold rechecked.
        if (specificAnimal == null)
        {
            currentAmount++;
        }else if (specificAnimal == hatchling)
        {
            currentAmount++;
        }
        goalSave.UpdateGoalProgress(currentAmount);

        // Example: with 2 required and 1 counted, a matching hatchling makes 2, completes the goal
        // and returns true.
        if (currentAmount >= amountOfHatchlings)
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
        if (hatchBhvr != null)
        {
            hatchBhvr.RemoveGoal(this);
        }
    }
}
