/*
 * Tracks goals that finish when the tracker reports a location unlock. The handler checks each
 * goal that is still Incomplete against the unlocked location, queues those that pass, and
 * processes the queue once at the end. The subscription added in SubscribeToTrackerDelegate lasts
 * until OnDisable, which Unity also calls when the empty component destroys itself.
 */
using System.Collections.Generic;

public class ScGoalBhvrLocation : ScGoalBhvr
{
	private List<ScGoalDataLocation> locationGoalsList = new List<ScGoalDataLocation>();

	private void OnDisable()
	{
		ScTrackerManager.Instance.OnLocationUnlockListeners -= EvaluateAllGoalsLocation;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScTrackerManager.Instance.OnLocationUnlockListeners += EvaluateAllGoalsLocation;
	}

	public override int GetGoalListCount()
	{
		return locationGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataLocation goalLocation)
	{
		locationGoalsList.Add(goalLocation);
	}

	private void EvaluateAllGoalsLocation(ScLocationData locationData)
	{
		for (int i = 0; i < locationGoalsList.Count; i++)
		{
			EvaluateOneGoalLocation(locationGoalsList[i], locationData);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateOneGoalLocation(ScGoalDataLocation locationGoal, ScLocationData locationData)
	{
		if (locationGoal.GetGoalState() == GoalState.Incomplete && locationGoal.EvaluateGoalLocationUnlocked(locationData))
		{
			GoalCompleteAddToQueue(locationGoal);
		}
	}

	/// <summary>
	/// Remove drops only the first match, and AddGoalToList does not check for duplicates, so a
	/// goal added twice is still tracked after one removal.
	/// </summary>
	public void RemoveGoal(ScGoalDataLocation locGoal)
	{
		if (locationGoalsList.Contains(locGoal))
		{
			locationGoalsList.Remove(locGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (locationGoalsList.Count < 1)
		{
			Destroy(this);
		}
	}
}
