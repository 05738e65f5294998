/*
 * Completes microbe-catching goals. On each catch the tracker reports, every goal that is still
 * Incomplete is checked against the caught item's data. Passing goals are queued, and the queue is
 * processed once. The subscription is made in SubscribeToTrackerDelegate and dropped in OnDisable,
 * which also runs when the component destroys itself after its last goal is removed.
 */
using System.Collections.Generic;

public class ScGoalBhvrMicrobe : ScGoalBhvr
{
	private List<ScGoalDataMicrobe> microbeGoalList = new List<ScGoalDataMicrobe>();

	private void OnDisable()
	{
		ScTrackerManager.Instance.OnMicrobeCatchListeners -= EvaluateAllGoalsMicrobe;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScTrackerManager.Instance.OnMicrobeCatchListeners += EvaluateAllGoalsMicrobe;
	}

	public override int GetGoalListCount()
	{
		return microbeGoalList.Count;
	}

	public void AddGoalToList(ScGoalDataMicrobe goalToAdd)
	{
		microbeGoalList.Add(goalToAdd);
	}

	private void EvaluateAllGoalsMicrobe(ScItemData microbeData)
	{
		for (int i = 0; i < microbeGoalList.Count; i++)
		{
			EvaluateOneGoalMicrobe(microbeGoalList[i], microbeData);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	/// <summary>
	/// The Incomplete check comes first, so EvaluateGoalMicrobe is not called at all for goals that
	/// are already finished.
	/// </summary>
	private void EvaluateOneGoalMicrobe(ScGoalDataMicrobe microbeGoal, ScItemData microbeData)
	{
		if (microbeGoal.GetGoalState() == GoalState.Incomplete && microbeGoal.EvaluateGoalMicrobe(microbeData))
		{
			GoalCompleteAddToQueue(microbeGoal);
		}
	}

	public void RemoveGoal(ScGoalDataMicrobe microbeGoal)
	{
		if (microbeGoalList.Contains(microbeGoal))
		{
			microbeGoalList.Remove(microbeGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (microbeGoalList.Count < 1)
		{
			Destroy(this);
		}
	}
}
