/*
 * Defines an achievement goal that completes when one chosen upgrade is done, or else when the
 * tracker save's total upgrade count reaches requiredAmount. Setup loads the save, evaluates once,
 * and attaches the goal to a shared upgrade behaviour on the given object only while it is still
 * incomplete. CloseGoal detaches it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Achievements/New Achievement Goal: Upgrade")]
public class ScAchieveGoalDataUpgrade : ScAchieveGoalData
{
    [SerializeField]
    private float requiredAmount = 0;
    [SerializeField]
    private ScUpgradeData specificUpgrade = null;

    private ScAchieveGoalBhvrUpgrade upgradeBhvr = null;
    private ScTrackerSave trackerSave = null;

    public override void SetUpAchievementGoal(GameObject objToAttachTo, ScAchievementData achieveData)
    {
        achievementData = achieveData;
        // Loading the tracker save first is required, because EvaluateGoalUpgrade reads
        // trackerSave.
        LoadTrackerSave();
        goalState = GoalState.Incomplete;
        EvaluateGoalUpgrade();

        if (goalState == GoalState.Incomplete)
        {
            // An existing upgrade behaviour is reused, so one component serves every upgrade goal
            // on the object.
            upgradeBhvr = objToAttachTo.GetComponent<ScAchieveGoalBhvrUpgrade>();

            if (upgradeBhvr == null)
            {
                upgradeBhvr = objToAttachTo.AddComponent<ScAchieveGoalBhvrUpgrade>();
            }

            upgradeBhvr.AddAcheivementGoalToList(this);
        }
    }

    public override void LoadTrackerSave()
    {
        trackerSave = ScTrackerManager.Instance.GetTrackerSave();
    }

    /// <summary>
    /// A set specificUpgrade takes priority and the count is then ignored. Example: with
    /// requiredAmount 2 and 1 upgrade complete, the method returns false and the state is
    /// Incomplete.
    /// </summary>
    public bool EvaluateGoalUpgrade()
    {
        if (specificUpgrade != null)
        {
            if (trackerSave.IsUpgradeComplete(specificUpgrade))
            {
                goalState = GoalState.Complete;
                return true;
            }

            goalState = GoalState.Incomplete;
            return false;
        }

        if (trackerSave.GetUpgradesCompleteCount() >= requiredAmount)
        {
            goalState = GoalState.Complete;
            return true;
        }

        goalState = GoalState.Incomplete;
        return false;
    }

    /// <summary>
    /// upgradeBhvr stays null for goals that were complete at setup.
    /// </summary>
    public override void CloseGoal()
    {
        if (upgradeBhvr != null)
        {
            upgradeBhvr.RemoveGoal(this);
        }
    }
}
