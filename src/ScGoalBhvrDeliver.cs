/*
 * Tracks quest goals that are met when an NPC receives an item. The handler is added to the
 * tracker's receive-item event in the base OnEnable and removed on disable. Each event passes the
 * NPC and the item to every incomplete goal's own check. The queue is then processed once, and the
 * component destroys itself when its list empties.
 */
using System.Collections.Generic;

public class ScGoalBhvrDeliver : ScGoalBhvr
{
	private List<ScGoalDataDeliver> deliverGoalsList = new List<ScGoalDataDeliver>();

	private void OnDisable()
	{
		ScTrackerManager.Instance.OnNPCReceiveItemListeners -= EvaluateAllGoalsDeliver;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScTrackerManager.Instance.OnNPCReceiveItemListeners += EvaluateAllGoalsDeliver;
	}

	public override int GetGoalListCount()
	{
		return deliverGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataDeliver goalToAdd)
	{
		deliverGoalsList.Add(goalToAdd);
	}

	/// <summary>
	/// The same NPC and item are offered to every goal, so one delivery can complete several goals.
	/// </summary>
	private void EvaluateAllGoalsDeliver(ScNPCData npc, ScItemData itemGiven)
	{
		for (int i = 0; i < deliverGoalsList.Count; i++)
		{
			EvaluateOneGoalDeliver(deliverGoalsList[i], npc, itemGiven);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateOneGoalDeliver(ScGoalDataDeliver deliverGoal, ScNPCData npc, ScItemData itemGiven)
	{
		// The goal decides whether both the NPC and the item match; this component only filters
		// out goals that are no longer incomplete.
		if (deliverGoal.GetGoalState() == GoalState.Incomplete && deliverGoal.EvaluateGoalDeliver(npc, itemGiven))
		{
			GoalCompleteAddToQueue(deliverGoal);
		}
	}

	public void RemoveGoal(ScGoalDataDeliver deliverGoal)
	{
		if (deliverGoalsList.Contains(deliverGoal))
		{
			deliverGoalsList.Remove(deliverGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (deliverGoalsList.Count < 1)
		{
			// Destroying this component also removes its handler, through OnDisable.
			Destroy(this);
		}
	}
}
