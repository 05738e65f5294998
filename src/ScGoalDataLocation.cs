/*
 * Defines a quest goal asset completed when one particular location is unlocked. Its display name
 * comes from the location manager's save entry for that location. SetUpGoal registers the
 * unlocked, incomplete goal with a ScGoalBhvrLocation component. EvaluateGoalLocationUnlocked
 * completes the goal on a reference match, and CloseGoal marks it closed and unregisters it.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "STA/Goals/New Goal: Unlock Location")]
public class ScGoalDataLocation : ScGoalData
{
    [SerializeField]
    ScLocationData locationToUnlock = default;

    ScGoalBhvrLocation locationBhvr;

    public override string GetGoalDynamicName()
    {
        return ScGameManager.Instance.GetLocationManager().GetLocationSave(locationToUnlock).GetLocationName();
    }

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();

        if (goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {
            locationBhvr = objToAttachTo.GetComponent<ScGoalBhvrLocation>();
            if (locationBhvr == null || locationBhvr.GetGoalListCount() == 0)
            {
                locationBhvr = objToAttachTo.AddComponent<ScGoalBhvrLocation>();
            }
            locationBhvr.AddGoalToList(this);
        }
    }
    public override void EvaluateGoalOnActivation()
    {
        
    }

    /// <summary>
    /// Binary progress: 0 while Incomplete and 1 once Complete or Closed.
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

    //function run to check all values needed to properly update this goal
    public bool EvaluateGoalLocationUnlocked(ScLocationData locationData)
    {
        //check it is the right location being unlocked
        if (locationToUnlock == locationData)
        {
            // Progress is written as 1 to match the fixed required amount. Any other location
            // leaves the state unchanged.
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
