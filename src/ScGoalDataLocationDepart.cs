/*
 * Defines a quest goal asset completed when the player departs for one particular location, named
 * through the location manager's save entry. SetUpGoal registers the unlocked, incomplete goal
 * with a ScGoalBhvrLocationDepart component. EvaluateGoalLocationDepart completes the goal on a
 * reference match, and CloseGoal closes and unregisters it.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "STA/Goals/New Goal: Depart For Location")]
public class ScGoalDataLocationDepart : ScGoalData
{
    [SerializeField]
    ScLocationData locationDepartingFor = default;

    ScGoalBhvrLocationDepart locationDepartBhvr;

    public override string GetGoalDynamicName()
    {
        return ScGameManager.Instance.GetLocationManager().GetLocationSave(locationDepartingFor).GetLocationName();
    }

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();

        // Registration happens only while the goal is unlocked and still Incomplete, so goals
        // already completed or closed are not tracked again on setup.
        if (goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {
            locationDepartBhvr = objToAttachTo.GetComponent<ScGoalBhvrLocationDepart>();
            if (locationDepartBhvr == null || locationDepartBhvr.GetGoalListCount() == 0)
            {
                locationDepartBhvr = objToAttachTo.AddComponent<ScGoalBhvrLocationDepart>();
            }
            locationDepartBhvr.AddGoalToList(this);
        }
    }
    public override void EvaluateGoalOnActivation()
    {
        
    }

    public override float GetCurrentAmount()
    {
        if (goalSave.GetGoalState() == GoalState.Incomplete)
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

    //function run to check all values needed to properly update this goal
    public bool EvaluateGoalLocationDepart(ScLocationData locationData)
    {
        //check it is the right location being departed for
        if (locationDepartingFor == locationData)
        {
            // Completes only on the exact destination asset; progress is written as 1 to match the
            // fixed required amount.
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

    public override void CloseGoal()
    {
        goalSave.SetGoalState(GoalState.Closed);
        if (locationDepartBhvr != null)
        {
            locationDepartBhvr.RemoveGoal(this);
        }
    }
}
