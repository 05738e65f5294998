/*
 * Tracks quest goals met when an NPC receives a gift. The handler is added to the tracker's gift
 * event in the base OnEnable and removed on disable. Each event checks every incomplete goal
 * against that NPC, then processes the queue once. The component destroys itself when its goal
 * list empties.
 */
using System.Collections.Generic;

public class ScGoalBhvrGift : ScGoalBhvr
{
	private List<ScGoalDataGift> giftGoalsList = new List<ScGoalDataGift>();

	private void OnDisable()
	{
		ScTrackerManager.Instance.OnNPCReceiveGiftListeners -= EvaluateAllGoalsGift;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScTrackerManager.Instance.OnNPCReceiveGiftListeners += EvaluateAllGoalsGift;
	}

	public override int GetGoalListCount()
	{
		return giftGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataGift goalToAdd)
	{
		giftGoalsList.Add(goalToAdd);
	}

	/// <summary>
	/// Only the NPC is passed, so each goal's check works from the NPC alone.
	/// </summary>
	private void EvaluateAllGoalsGift(ScNPCData npc)
	{
		for (int i = 0; i < giftGoalsList.Count; i++)
		{
			EvaluateOneGoalGift(giftGoalsList[i], npc);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateOneGoalGift(ScGoalDataGift giftGoal, ScNPCData npc)
	{
		// Closed or complete goals are skipped and never re-queued.
		if (giftGoal.GetGoalState() == GoalState.Incomplete && giftGoal.EvaluateGoalGift(npc))
		{
			GoalCompleteAddToQueue(giftGoal);
		}
	}

	public void RemoveGoal(ScGoalDataGift giftGoal)
	{
		if (giftGoalsList.Contains(giftGoal))
		{
			giftGoalsList.Remove(giftGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (giftGoalsList.Count < 1)
		{
			// OnDisable runs before destruction and removes the handler.
			Destroy(this);
		}
	}
}
