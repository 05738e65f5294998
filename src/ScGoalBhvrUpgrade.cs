/*
 * Completes upgrade goals from the tracker's upgrade event and from a check when a goal is
 * activated. On an event, every goal still Incomplete is checked against the reported upgrade. On
 * activation, the upgrade manager is asked whether the goal's own upgrade is already complete. The
 * manager is fetched in SubscribeToTrackerDelegate, so that call has to happen before any
 * activation check.
 */
using System.Collections.Generic;

public class ScGoalBhvrUpgrade : ScGoalBhvr
{
	private List<ScGoalDataUpgrade> upgradeGoalsList = new List<ScGoalDataUpgrade>();

	private ScUpgradeManager upgradeManager;

	private void OnDisable()
	{
		ScTrackerManager.Instance.OnUpgradeListeners -= EvaluateAllGoalsUpgrade;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScTrackerManager.Instance.OnUpgradeListeners += EvaluateAllGoalsUpgrade;
		upgradeManager = ScGameManager.Instance.GetUpgradeManager();
	}

	public override int GetGoalListCount()
	{
		return upgradeGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataUpgrade goalExpand)
	{
		upgradeGoalsList.Add(goalExpand);
	}

	/// <summary>
	/// The goal is evaluated only if its upgrade is already done. Processing runs in either case,
	/// so goals queued earlier are still handled.
	/// </summary>
	public void EvaluateOnActivation(ScGoalDataUpgrade goalExpand)
	{
		if (upgradeManager.IsUpgradeCompleted(goalExpand.GetUpgradeData()))
		{
			EvaluateOneGoalUpgrade(goalExpand, goalExpand.GetUpgradeData());
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateAllGoalsUpgrade(ScUpgradeData upgrade)
	{
		for (int i = 0; i < upgradeGoalsList.Count; i++)
		{
			EvaluateOneGoalUpgrade(upgradeGoalsList[i], upgrade);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateOneGoalUpgrade(ScGoalDataUpgrade upgradeGoal, ScUpgradeData upgradeData)
	{
		if (upgradeGoal.GetGoalState() == GoalState.Incomplete && upgradeGoal.EvaluateGoalUpgrade(upgradeData))
		{
			GoalCompleteAddToQueue(upgradeGoal);
		}
	}

	public void RemoveGoal(ScGoalDataUpgrade upgradeGoal)
	{
		if (upgradeGoalsList.Contains(upgradeGoal))
		{
			upgradeGoalsList.Remove(upgradeGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (upgradeGoalsList.Count < 1)
		{
			Destroy(this);
		}
	}
}
