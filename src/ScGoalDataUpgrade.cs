/*
 * Quest goal asset that completes when one particular upgrade is finished. SetUpGoal registers an
 * unlocked incomplete goal with a shared ScGoalBhvrUpgrade, which reports finished upgrades to
 * EvaluateGoalUpgrade. EvaluateGoalOnActivation also hands the goal to that behavior's activation
 * check.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Goals/New Goal: Expansion")]
public class ScGoalDataUpgrade : ScGoalData
{
    [SerializeField] private ScUpgradeData upgrade;

    private ScGoalBhvrUpgrade upgradeBehavior;

    public ScUpgradeData GetUpgradeData()
    {
        return upgrade;
    }

    public override string GetGoalDynamicName()
    {
        return upgrade.GetUpgradeName();
    }

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();

        if (goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {
            upgradeBehavior = objToAttachTo.GetComponent<ScGoalBhvrUpgrade>();
            if (upgradeBehavior == null || upgradeBehavior.GetGoalListCount() == 0)
            {
                upgradeBehavior = objToAttachTo.AddComponent<ScGoalBhvrUpgrade>();
            }
            upgradeBehavior.AddGoalToList(this);
        }
    }

    public override void EvaluateGoalOnActivation() 
    {
        // Only SetUpGoal sets the behavior, and only for an unlocked incomplete goal, so every
        // other goal skips the activation check.
        if (upgradeBehavior != null)
        {
            upgradeBehavior.EvaluateOnActivation(this);
        }
    }

    public override float GetCurrentAmount()
    {
        if (goalSave.GetGoalState() == GoalState.Incomplete)
        {
            return 0f;
        }
        else
        {
            return 1f;
        }
    }

    public override float GetRequiredAmount()
    {
        return 1f;
    }

    /// <summary>
    /// This is separate due to the need to pass in the upgrade data.
    /// </summary>
    /// <param name="upgradeCompleted"></param>
    /// <returns></returns>
    public bool EvaluateGoalUpgrade(ScUpgradeData upgradeCompleted)
    {
        // The upgrade is matched by reference to the configured asset. A match stores Complete and
        // progress 1 and returns true; anything else leaves the save untouched.
        if(upgrade == upgradeCompleted)
        {
            goalSave.SetGoalState(GoalState.Complete);
            goalSave.UpdateGoalProgress(1);
            return true;
        }

        return false;
    }

    public override void PreCloseCheck() { }

    public override void CloseGoal()
    {
        goalSave.SetGoalState(GoalState.Closed);

        if (upgradeBehavior != null)
        {
            upgradeBehavior.RemoveGoal(this);
        }
    }
}
