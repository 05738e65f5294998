/*
 * Completes relic goals when the tracker reports that a relic piece was received. The handler
 * receives the location the piece was turned in at and passes it to every goal that is still
 * Incomplete. It queues those that pass and processes the queue once. RemoveGoal emptying the list
 * destroys the component, and OnDisable then unsubscribes it.
 */
using System.Collections.Generic;

public class ScGoalBhvrRelic : ScGoalBhvr
{
	private List<ScGoalDataRelic> relicGoalsList = new List<ScGoalDataRelic>();

	private void OnDisable()
	{
		ScTrackerManager.Instance.OnRelicPieceRecievedListeners -= EvaluateAllGoalsRelic;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScTrackerManager.Instance.OnRelicPieceRecievedListeners += EvaluateAllGoalsRelic;
	}

	public override int GetGoalListCount()
	{
		return relicGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataRelic goalRelic)
	{
		relicGoalsList.Add(goalRelic);
	}

	/// <summary>
	/// Only the turn-in location is reported, so each goal decides from that location alone whether
	/// it is complete.
	/// </summary>
	private void EvaluateAllGoalsRelic(ScLocationData locationOfPieceTurnedIn)
	{
		for (int i = 0; i < relicGoalsList.Count; i++)
		{
			EvaluateOneGoalRelic(relicGoalsList[i], locationOfPieceTurnedIn);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateOneGoalRelic(ScGoalDataRelic relicGoal, ScLocationData locOfPieceTurnedIn)
	{
		if (relicGoal.GetGoalState() == GoalState.Incomplete && relicGoal.EvaluateGoalRelic(locOfPieceTurnedIn))
		{
			GoalCompleteAddToQueue(relicGoal);
		}
	}

	public void RemoveGoal(ScGoalDataRelic relicGoal)
	{
		if (relicGoalsList.Contains(relicGoal))
		{
			relicGoalsList.Remove(relicGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (relicGoalsList.Count < 1)
		{
			Destroy(this);
		}
	}
}
