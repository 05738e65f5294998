/*
 * Defines a quest goal asset completed when the player arrives at one particular location, named
 * through the location manager's save entry. SetUpGoal registers the unlocked, incomplete goal
 * with a ScGoalBhvrLocationArrive component. EvaluateGoalLocationArrive completes the goal on a
 * reference match, and CloseGoal closes and unregisters it.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "STA/Goals/New Goal: Arrive At Location")]
public class ScGoalDataLocationArrive : ScGoalData
{
    [SerializeField]
    ScLocationData locationToArrive = default;

    ScGoalBhvrLocationArrive locationBhvr;

    public override string GetGoalDynamicName()
    {
        return ScGameManager.Instance.GetLocationManager().GetLocationSave(locationToArrive).GetLocationName();
    }

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();

        // Registration happens only while the goal is unlocked and still Incomplete, so goals
        // already completed or closed are not tracked again on setup.
        if (goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {
            locationBhvr = objToAttachTo.GetComponent<ScGoalBhvrLocationArrive>();
            if (locationBhvr == null || locationBhvr.GetGoalListCount() == 0)
            {
                locationBhvr = objToAttachTo.AddComponent<ScGoalBhvrLocationArrive>();
            }
            locationBhvr.AddGoalToList(this);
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
    public bool EvaluateGoalLocationArrive(ScLocationData locationData)
    {
        //check it is the right location being arrived at
        if (locationToArrive == locationData)
        {
            // Completes only on the exact location asset. Any other location returns false without
            // changing the state.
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
        if (locationBhvr != null)
        {
            locationBhvr.RemoveGoal(this);
        }
    }
}
