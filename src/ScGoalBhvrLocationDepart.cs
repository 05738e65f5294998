/*
 * Completes goals tied to leaving a location, driven by the tracker's depart event. Each departure
 * runs every goal that is still Incomplete through EvaluateGoalLocationDepart and queues those
 * that pass. The queue is processed once after the loop. The component subscribes in
 * SubscribeToTrackerDelegate, unsubscribes in OnDisable, and destroys itself once RemoveGoal
 * leaves the list empty.
 */
using System.Collections.Generic;

public class ScGoalBhvrLocationDepart : ScGoalBhvr
{
	private List<ScGoalDataLocationDepart> locationDepartGoalsList = new List<ScGoalDataLocationDepart>();

	private void OnDisable()
	{
		ScTrackerManager.Instance.OnLocationDepartListeners -= EvaluateAllGoalsLocationDepart;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScTrackerManager.Instance.OnLocationDepartListeners += EvaluateAllGoalsLocationDepart;
	}

	public override int GetGoalListCount()
	{
		return locationDepartGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataLocationDepart goalLocation)
	{
		locationDepartGoalsList.Add(goalLocation);
	}

	private void EvaluateAllGoalsLocationDepart(ScLocationData locationData)
	{
		for (int i = 0; i < locationDepartGoalsList.Count; i++)
		{
			EvaluateOneGoalLocationArrive(locationDepartGoalsList[i], locationData);
		}
		// Processing waits until every goal has been checked, so one departure can complete
		// several goals before any of them is processed.
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateOneGoalLocationArrive(ScGoalDataLocationDepart locationDepartGoal, ScLocationData locationData)
	{
		if (locationDepartGoal.GetGoalState() == GoalState.Incomplete && locationDepartGoal.EvaluateGoalLocationDepart(locationData))
		{
			GoalCompleteAddToQueue(locationDepartGoal);
		}
	}

	public void RemoveGoal(ScGoalDataLocationDepart locDepartGoal)
	{
		if (locationDepartGoalsList.Contains(locDepartGoal))
		{
			locationDepartGoalsList.Remove(locDepartGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (locationDepartGoalsList.Count < 1)
		{
			Destroy(this);
		}
	}
}
