/*
 * Defines an achievement goal that completes once the tracker save's hatched-animal count reaches
 * requiredAmount. When mustBeDifferent is set, it uses the count of different animals instead.
 * Setup loads the tracker save, evaluates once, and registers with a hatch behaviour on the given
 * object only if the goal is still incomplete. CloseGoal later unregisters it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Achievements/New Achievement Goal: Hatch")]
public class ScAchieveGoalDataHatch : ScAchieveGoalData
{
    [SerializeField]
    private float requiredAmount = 0;
    [Header("OPTIONAL: Must be different items to count")]
    [SerializeField]
    private bool mustBeDifferent = false;

    private ScAchieveGoalBhvrHatch hatchBhvr = null;
    private ScTrackerSave trackerSave = null;

    /// <summary>
    /// LoadTrackerSave must run before EvaluateGoalHatch, because the evaluation reads trackerSave.
    /// </summary>
    public override void SetUpAchievementGoal(GameObject objToAttachTo, ScAchievementData achieveData)
    {
        achievementData = achieveData;
        LoadTrackerSave();
        goalState = GoalState.Incomplete;
        EvaluateGoalHatch();

        if (goalState == GoalState.Incomplete)
        {
            // Reuses an existing hatch behaviour so that several hatch goals on one object share a
            // single component.
            hatchBhvr = objToAttachTo.GetComponent<ScAchieveGoalBhvrHatch>();

            if (hatchBhvr == null)
            {
                hatchBhvr = objToAttachTo.AddComponent<ScAchieveGoalBhvrHatch>();
            }

            hatchBhvr.AddAcheivementGoalToList(this);
        }
    }

    public override void LoadTrackerSave()
    {
        trackerSave = ScTrackerManager.Instance.GetTrackerSave();
    }

    /// <summary>
    /// Example: with requiredAmount 5, a count of 4 sets Incomplete and returns false, while a
    /// count of 5 or more sets Complete and returns true.
    /// </summary>
    public bool EvaluateGoalHatch()
    {
        float hatchedCount;

        if (mustBeDifferent)
        {
            hatchedCount = trackerSave.GetAnimalsHatchCountDifferent();
        }
        else
        {
            hatchedCount = trackerSave.GetAnimalsHatchedCount();
        }

        if (hatchedCount >= requiredAmount)
        {
            goalState = GoalState.Complete;
            return true;
        }

        goalState = GoalState.Incomplete;
        return false;
    }

    /// <summary>
    /// The null check covers goals that were already complete at setup and therefore never got a
    /// behaviour.
    /// </summary>
    public override void CloseGoal()
    {
        if (hatchBhvr != null)
        {
            hatchBhvr.RemoveGoal(this);
        }
    }
}
