using System.Collections.Generic;

public class ScGoalBhvrCollect : ScGoalBhvr
{
	/* Collect goals count what is in the inventory, so they listen to every inventory change (items added, removed or moved)
	 * and stay listening once complete: a goal whose items leave the inventory goes back to incomplete until its quest is closed.
	 */

	private List<ScGoalDataCollect> collectGoalsList = new List<ScGoalDataCollect>();

	/// <summary>
	/// Returns the live list, not a copy. Callers that change it change what is evaluated.
	/// </summary>
	public List<ScGoalDataCollect> GetCollectList()
	{
		return collectGoalsList;
	}

	private void OnDisable()
	{
		ScInventoryManager.Instance.InventoryChangeListeners -= EvaluateAllGoalsCollect;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScInventoryManager.Instance.InventoryChangeListeners += EvaluateAllGoalsCollect;
	}

	public override int GetGoalListCount()
	{
		return collectGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataCollect goalToAdd)
	{
		collectGoalsList.Add(goalToAdd);
	}

	/// <summary>
	/// Checks right away, because the items may already be in the inventory before any change event
	/// arrives.
	/// </summary>
	public void EvaluateOnActivation(ScGoalDataCollect collectGoal)
	{
		EvaluateOneGoalCollect(collectGoal);
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateAllGoalsCollect(ScItemData itemChanged)
	{
		// Every goal is re-counted on any inventory change, whatever the item.
		for (int i = 0; i < collectGoalsList.Count; i++)
		{
			EvaluateOneGoalCollect(collectGoalsList[i]);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateOneGoalCollect(ScGoalDataCollect collectGoal)
	{
		// Complete goals are tested too, so an item leaving the inventory can change their state.
		// Only closed goals are skipped.
		if (collectGoal.GetGoalState() != GoalState.Closed && collectGoal.EvaluateGoalCollect())
		{
			GoalCompleteAddToQueue(collectGoal);
		}
	}

	public void RemoveGoal(ScGoalDataCollect collectGoal)
	{
		if (collectGoalsList.Contains(collectGoal))
		{
			collectGoalsList.Remove(collectGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (collectGoalsList.Count < 1)
		{
			// Destroying the component runs OnDisable, which stops the inventory listener.
			Destroy(this);
		}
	}
}
