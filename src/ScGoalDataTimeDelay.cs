/*
 * Counts up to a target and marks the quest goal Complete, keeping the count in the goal save.
 * SetUpGoal must run first: it loads the saved count and, for an unlocked incomplete goal,
 * registers the goal with a ScGoalBhvrTimeDelay component. EvaluateGoalTimeDelay advances the
 * count, and CloseGoal unregisters the goal.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Goals/New Goal: Time Delay")]
public class ScGoalDataTimeDelay : ScGoalData
{
    [SerializeField] private int daysToWait;

    private int daysWaitedAlready;

    private ScGoalBhvrTimeDelay timeGoalBhvr;

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();
        daysWaitedAlready = (int)goalSave.GetGoalProgress();

        if(goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {
            timeGoalBhvr = objToAttachTo.GetComponent<ScGoalBhvrTimeDelay>();
            // An existing component is reused only if it already holds goals; otherwise another is
            // added.
            if (timeGoalBhvr == null || timeGoalBhvr.GetGoalListCount() == 0)
            {
                timeGoalBhvr = objToAttachTo.AddComponent<ScGoalBhvrTimeDelay>();
            }
            timeGoalBhvr.AddGoalToList(this);
        }
    }

    public override void EvaluateGoalOnActivation() { }

    public override float GetCurrentAmount()
    {
        return daysWaitedAlready;
    }

    public override float GetRequiredAmount()
    {
        return daysToWait;
    }

    public bool EvaluateGoalTimeDelay()
    {
        daysWaitedAlready++;
        goalSave.UpdateGoalProgress(daysWaitedAlready);
        // With daysToWait 3 and 2 already saved, this call makes 3, marks Complete and returns
        // true.
        if (daysWaitedAlready >= daysToWait)
        {
            goalSave.SetGoalState(GoalState.Complete);
            return true;
        }

        return false;
    }

    public override void PreCloseCheck() { }

    public override void CloseGoal()
    {
        goalSave.SetGoalState(GoalState.Closed);

        // This is null when setup found the goal locked or not incomplete.
        if(timeGoalBhvr != null)
        {
            timeGoalBhvr.RemoveGoal(this);
        }
    }
}
