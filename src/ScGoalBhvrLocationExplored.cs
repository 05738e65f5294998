/*
 * Completes exploration goals for a location from two sources. One is the tracker's checkpoint
 * event, which carries a location and its new level. The other is a check made when a goal is
 * activated, using the highest level already explored. Both paths run Incomplete goals through
 * EvaluateGoalLocationExplored, queue those that pass, and then process the queue. Emptying the
 * list through RemoveGoal destroys the component, and OnDisable unsubscribes.
 */
using System.Collections.Generic;

public class ScGoalBhvrLocationExplored : ScGoalBhvr
{
	private List<ScGoalDataLocationExplored> locationExploreGoalsList = new List<ScGoalDataLocationExplored>();

	/// <summary>
	/// This is set only in SubscribeToTrackerDelegate, and EvaluateOnActivation reads it, so
	/// subscription has to happen before any activation check.
	/// </summary>
	private ScLocationManager locationManager;

	private void OnDisable()
	{
		ScTrackerManager.Instance.OnExploreCheckpointListeners -= EvaluateAllGoalsLocationExplored;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScTrackerManager.Instance.OnExploreCheckpointListeners += EvaluateAllGoalsLocationExplored;
		locationManager = ScGameManager.Instance.GetLocationManager();
	}

	public override int GetGoalListCount()
	{
		return locationExploreGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataLocationExplored goalExploreLocation)
	{
		locationExploreGoalsList.Add(goalExploreLocation);
	}

	/// <summary>
	/// The stored highest level stands in for a new level, so exploration done before the goal
	/// became active still counts toward it.
	/// </summary>
	public void EvaluateOnActivation(ScGoalDataLocationExplored newExploreGoal)
	{
		int highestExploredLevelForLocation = locationManager.GetHighestExploredLevelForLocation(newExploreGoal.GetLocationToExplore());
		EvaluateOneGoalLocationExplored(newExploreGoal, newExploreGoal.GetLocationToExplore(), highestExploredLevelForLocation);
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateAllGoalsLocationExplored(ScLocationData locationData, int newLevel)
	{
		for (int i = 0; i < locationExploreGoalsList.Count; i++)
		{
			EvaluateOneGoalLocationExplored(locationExploreGoalsList[i], locationData, newLevel);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateOneGoalLocationExplored(ScGoalDataLocationExplored locationGoal, ScLocationData locationData, int newLevel)
	{
		if (locationGoal.GetGoalState() == GoalState.Incomplete && locationGoal.EvaluateGoalLocationExplored(locationData, newLevel))
		{
			GoalCompleteAddToQueue(locationGoal);
		}
	}

	public void RemoveGoal(ScGoalDataLocationExplored locExploreGoal)
	{
		if (locationExploreGoalsList.Contains(locExploreGoal))
		{
			locationExploreGoalsList.Remove(locExploreGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (locationExploreGoalsList.Count < 1)
		{
			Destroy(this);
		}
	}
}
