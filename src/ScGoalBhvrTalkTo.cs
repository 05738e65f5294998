/*
 * Completes talk-to goals from the tracker's interact event. Each event passes the NPC data and a
 * flag to every goal still Incomplete through CheckIfTalkedToComplete. Goals that pass are queued,
 * and the queue is processed once. The subscription lasts from SubscribeToTrackerDelegate until
 * OnDisable, which also runs after the empty component destroys itself.
 */
using System.Collections.Generic;

public class ScGoalBhvrTalkTo : ScGoalBhvr
{
	private List<ScGoalDataTalkTo> talkToGoalsList = new List<ScGoalDataTalkTo>();

	private void OnDisable()
	{
		ScTrackerManager.Instance.OnInteractListeners -= EvaluateAllGoalsTalkTo;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScTrackerManager.Instance.OnInteractListeners += EvaluateAllGoalsTalkTo;
	}

	public override int GetGoalListCount()
	{
		return talkToGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataTalkTo goalTalkToNPC)
	{
		talkToGoalsList.Add(goalTalkToNPC);
	}

	/// <summary>
	/// The inCine flag is passed through unchanged, so each goal decides whether an interaction
	/// during a cinematic counts.
	/// </summary>
	private void EvaluateAllGoalsTalkTo(ScNPCData interactData, bool inCine)
	{
		for (int i = 0; i < talkToGoalsList.Count; i++)
		{
			EvaluateOneGoalTalkTo(talkToGoalsList[i], interactData, inCine);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateOneGoalTalkTo(ScGoalDataTalkTo talkToGoal, ScNPCData interactData, bool inCine)
	{
		if (talkToGoal.GetGoalState() == GoalState.Incomplete && talkToGoal.CheckIfTalkedToComplete(interactData, inCine))
		{
			GoalCompleteAddToQueue(talkToGoal);
		}
	}

	public void RemoveGoal(ScGoalDataTalkTo talkToGoal)
	{
		if (talkToGoalsList.Contains(talkToGoal))
		{
			talkToGoalsList.Remove(talkToGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (talkToGoalsList.Count < 1)
		{
			Destroy(this);
		}
	}
}
