/*
 * Completes goals tied to arriving at a location, driven by the tracker's arrive event.
 * AddGoalToList fills the list and SubscribeToTrackerDelegate hooks the handler. On each arrival
 * every goal is checked, passing goals are queued, and the queue is processed once. When
 * RemoveGoal empties the list the component destroys itself, and OnDisable unhooks the handler.
 */
using System.Collections.Generic;

public class ScGoalBhvrLocationArrive : ScGoalBhvr
{
	private List<ScGoalDataLocationArrive> locationArriveGoalsList = new List<ScGoalDataLocationArrive>();

	private void OnDisable()
	{
		ScTrackerManager.Instance.OnLocationArriveListeners -= EvaluateAllGoalsLocationArrive;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScTrackerManager.Instance.OnLocationArriveListeners += EvaluateAllGoalsLocationArrive;
	}

	public override int GetGoalListCount()
	{
		return locationArriveGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataLocationArrive goalLocation)
	{
		locationArriveGoalsList.Add(goalLocation);
	}

	private void EvaluateAllGoalsLocationArrive(ScLocationData locationData)
	{
		for (int i = 0; i < locationArriveGoalsList.Count; i++)
		{
			EvaluateOneGoalLocationArrive(locationArriveGoalsList[i], locationData);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	/// <summary>
	/// Goals not in the Incomplete state are skipped, so arriving again does not queue an already
	/// finished goal a second time.
	/// </summary>
	private void EvaluateOneGoalLocationArrive(ScGoalDataLocationArrive locationArriveGoal, ScLocationData locationData)
	{
		if (locationArriveGoal.GetGoalState() == GoalState.Incomplete && locationArriveGoal.EvaluateGoalLocationArrive(locationData))
		{
			GoalCompleteAddToQueue(locationArriveGoal);
		}
	}

	public void RemoveGoal(ScGoalDataLocationArrive locArriveGoal)
	{
		if (locationArriveGoalsList.Contains(locArriveGoal))
		{
			locationArriveGoalsList.Remove(locArriveGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (locationArriveGoalsList.Count < 1)
		{
			Destroy(this);
		}
	}
}
