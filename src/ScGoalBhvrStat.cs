/*
 * Completes goals based on player stats, driven by stat-increase events and by a check when a goal
 * is activated. Goals that keep tracking their stat are evaluated on every event whatever their
 * state. All others are evaluated only while Incomplete. Passing goals are queued and then
 * processed. Removing the last goal destroys the component, which unsubscribes in OnDisable.
 */
using System.Collections.Generic;

public class ScGoalBhvrStat : ScGoalBhvr
{
	private List<ScGoalDataStat> statGoalsList = new List<ScGoalDataStat>();

	private void OnDisable()
	{
		ScTrackerManager.Instance.OnPlayerStatIncreaseListeners -= EvaluateAllGoalsStat;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScTrackerManager.Instance.OnPlayerStatIncreaseListeners += EvaluateAllGoalsStat;
	}

	public override int GetGoalListCount()
	{
		return statGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataStat goalToAdd)
	{
		statGoalsList.Add(goalToAdd);
	}

	/// <summary>
	/// The goal is checked against its own stat, so its current value counts as soon as the goal
	/// becomes active.
	/// </summary>
	public void EvaluateOnActivation(ScGoalDataStat goalToCheck)
	{
		EvaluateOneGoal(goalToCheck, goalToCheck.GetStatForGoal());
		ProcessNewGoalsAndCompletedQuests();
	}

	public void EvaluateAllGoalsStat(PlayerStat playerStat)
	{
		for (int i = 0; i < statGoalsList.Count; i++)
		{
			EvaluateOneGoal(statGoalsList[i], playerStat);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateOneGoal(ScGoalDataStat goalStat, PlayerStat playerStat)
	{
		// When ContinueTrackingStat is true, the Incomplete check is skipped. The goal can then be
		// queued again on any later stat event for which EvaluateGoalStat returns true.
		if (goalStat.ContinueTrackingStat())
		{
			if (goalStat.EvaluateGoalStat(playerStat))
			{
				GoalCompleteAddToQueue(goalStat);
			}
		}
		else if (goalStat.GetGoalState() == GoalState.Incomplete && goalStat.EvaluateGoalStat(playerStat))
		{
			GoalCompleteAddToQueue(goalStat);
		}
	}

	public void RemoveGoal(ScGoalDataStat statGoal)
	{
		if (statGoalsList.Contains(statGoal))
		{
			statGoalsList.Remove(statGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (statGoalsList.Count < 1)
		{
			Destroy(this);
		}
	}
}
