/*
 * Completes goals that depend on map objects being removed, listening to the tracker's removed
 * event. Each reported object is checked against every goal still Incomplete, and passing goals
 * are queued. The base class processes the queue once per event. The component subscribes in
 * SubscribeToTrackerDelegate and unsubscribes in OnDisable.
 */
using System.Collections.Generic;

public class ScGoalBhvrRemove : ScGoalBhvr
{
	private List<ScGoalDataRemove> removeGoalsList = new List<ScGoalDataRemove>();

	private void OnDisable()
	{
		ScTrackerManager.Instance.OnRemovedListeners -= EvaluateAllGoalsRemove;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScTrackerManager.Instance.OnRemovedListeners += EvaluateAllGoalsRemove;
	}

	public override int GetGoalListCount()
	{
		return removeGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataRemove goalToAdd)
	{
		removeGoalsList.Add(goalToAdd);
	}

	private void EvaluateAllGoalsRemove(ScMapObjData mapObject)
	{
		for (int i = 0; i < removeGoalsList.Count; i++)
		{
			EvaluateOneGoalRemove(removeGoalsList[i], mapObject);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateOneGoalRemove(ScGoalDataRemove removeGoal, ScMapObjData mapObject)
	{
		if (removeGoal.GetGoalState() == GoalState.Incomplete && removeGoal.EvaluateGoalRemove(mapObject))
		{
			GoalCompleteAddToQueue(removeGoal);
		}
	}

	public void RemoveGoal(ScGoalDataRemove removeGoal)
	{
		if (removeGoalsList.Contains(removeGoal))
		{
			removeGoalsList.Remove(removeGoal);
			CheckIfBhvrEmpty();
		}
	}

	/// <summary>
	/// Unity's Destroy on a component takes effect later in the frame, and when it does, OnDisable
	/// runs and removes the handler from the tracker.
	/// </summary>
	private void CheckIfBhvrEmpty()
	{
		if (removeGoalsList.Count < 1)
		{
			Destroy(this);
		}
	}
}
