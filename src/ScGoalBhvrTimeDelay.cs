/*
 * Completes time-delay goals once per new day. It listens to the game manager's NewDayListeners
 * rather than the tracker. The event carries no data, so each goal still Incomplete decides
 * through EvaluateGoalTimeDelay whether enough time has passed. Passing goals are queued and
 * processed together. Emptying the list destroys the component, and OnDisable removes the handler.
 */
using System.Collections.Generic;

public class ScGoalBhvrTimeDelay : ScGoalBhvr
{
	private List<ScGoalDataTimeDelay> timeDelayGoalsList = new List<ScGoalDataTimeDelay>();

	private void OnDisable()
	{
		ScGameManager.Instance.NewDayListeners -= EvaluateAllGoalsTimeDelay;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScGameManager.Instance.NewDayListeners += EvaluateAllGoalsTimeDelay;
	}

	public override int GetGoalListCount()
	{
		return timeDelayGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataTimeDelay goalTime)
	{
		timeDelayGoalsList.Add(goalTime);
	}

	private void EvaluateAllGoalsTimeDelay()
	{
		for (int i = 0; i < timeDelayGoalsList.Count; i++)
		{
			EvaluateOneGoalTimeDelay(timeDelayGoalsList[i]);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	/// <summary>
	/// No event data is passed in, so any time counting happens inside the goal itself.
	/// </summary>
	private void EvaluateOneGoalTimeDelay(ScGoalDataTimeDelay timeGoal)
	{
		if (timeGoal.GetGoalState() == GoalState.Incomplete && timeGoal.EvaluateGoalTimeDelay())
		{
			GoalCompleteAddToQueue(timeGoal);
		}
	}

	public void RemoveGoal(ScGoalDataTimeDelay timeGoal)
	{
		if (timeDelayGoalsList.Contains(timeGoal))
		{
			timeDelayGoalsList.Remove(timeGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (timeDelayGoalsList.Count < 1)
		{
			Destroy(this);
		}
	}
}
