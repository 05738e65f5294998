/*
 * Defines a quest goal asset completed when a chosen location reaches at least a given exploration
 * level, counted from 0. The location and level are exposed through getters.
 * EvaluateGoalOnActivation hands this goal to its ScGoalBhvrLocationExplored component for an
 * immediate re-check. SetUpGoal registers the goal only while it is unlocked and incomplete.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "STA/Goals/New Goal: Location Explored")]
public class ScGoalDataLocationExplored : ScGoalData
{
    [Header("LOCATION DATA. EXPLORE LEVEL INT STARTS AT 0")]
    [SerializeField]
    ScLocationData locationToExplore;

    [SerializeField]
    int exploreLevelIndex = default;

    ScGoalBhvrLocationExplored locationExploreBhvr;

    public ScLocationData GetLocationToExplore()
    {
        return locationToExplore;
    }

    public int GetLocationIndexRequired()
    {
        return exploreLevelIndex;
    }
    public override string GetGoalDynamicName()
    {
        return ScGameManager.Instance.GetLocationManager().GetLocationSave(locationToExplore).GetLocationName();
    }

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();

        if (goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {
            locationExploreBhvr = objToAttachTo.GetComponent<ScGoalBhvrLocationExplored>();
            if (locationExploreBhvr == null || locationExploreBhvr.GetGoalListCount() == 0)
            {
                locationExploreBhvr = objToAttachTo.AddComponent<ScGoalBhvrLocationExplored>();
            }
            locationExploreBhvr.AddGoalToList(this);
        }
    }
    public override void EvaluateGoalOnActivation()
    {
        // Skipped when SetUpGoal did not register the goal, leaving locationExploreBhvr null.
        if (locationExploreBhvr != null)
        {
            locationExploreBhvr.EvaluateOnActivation(this);
        }
    }

    public override float GetCurrentAmount()
    {
        // Binary progress: 0 while Incomplete and 1 once Complete or Closed.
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
    public bool EvaluateGoalLocationExplored(ScLocationData locationData, int exploreLevel)
    {
        //check it is the right location being explored
        if (locationToExplore == locationData && exploreLevel >= exploreLevelIndex)
        {
            // The level is a minimum, not an exact match. Example: index 2 is met by level 2 or 3
            // but not by level 1.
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
        if (locationExploreBhvr != null)
        {
            locationExploreBhvr.RemoveGoal(this);
        }
    }
}
