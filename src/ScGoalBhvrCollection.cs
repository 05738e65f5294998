/*
 * Tracks quest goals that need a number of items in the collections. The tracker's collection
 * event carries no data, so every update recounts through the collection manager. That manager is
 * cached when the component subscribes. A goal can be checked as soon as it is activated, so
 * progress made earlier counts without waiting for the next update.
 */
using System.Collections.Generic;

public class ScGoalBhvrCollection : ScGoalBhvr
{
	private List<ScGoalDataCollection> collectionGoalsList = new List<ScGoalDataCollection>();

	private ScCollectionManager collectionManager;

	private void OnDisable()
	{
		ScTrackerManager.Instance.OnCollectionUpdatedListeners -= EvaluateAllGoalsCollection;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScTrackerManager.Instance.OnCollectionUpdatedListeners += EvaluateAllGoalsCollection;
		// The manager is cached here because the base OnEnable calls this method before any event
		// or activation check can use it.
		collectionManager = ScGameManager.Instance.GetCollectionManager();
	}

	public override int GetGoalListCount()
	{
		return collectionGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataCollection goalToAdd)
	{
		collectionGoalsList.Add(goalToAdd);
	}

	/// <summary>
	/// Checks one goal at once and processes the queue, so a collection that is already full
	/// completes the goal immediately.
	/// </summary>
	public void EvaluateOnActivation(ScGoalDataCollection collectionGoal)
	{
		EvaluateOneGoalCollection(collectionGoal);
		ProcessNewGoalsAndCompletedQuests();
	}

	/// <summary>
	/// The event passes nothing, so each goal's count is read again from the collection manager.
	/// </summary>
	private void EvaluateAllGoalsCollection()
	{
		for (int i = 0; i < collectionGoalsList.Count; i++)
		{
			EvaluateOneGoalCollection(collectionGoalsList[i]);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateOneGoalCollection(ScGoalDataCollection collectionGoal)
	{
		if (collectionGoal.GetGoalState() == GoalState.Incomplete)
		{
			//a goal without a mini collection counts the items of every collection
			int amtInCollection;
			if (collectionGoal.GetMiniCollectionData() != null)
			{
				amtInCollection = collectionManager.AmountInMiniCollection(collectionGoal.GetMiniCollectionData());
			}
			else
			{
				amtInCollection = collectionManager.AmountInAllCollections();
			}

			// The goal compares the count itself. For example, if 5 items are needed and 5 are
			// counted in its mini collection, the goal is queued.
			if (collectionGoal.EvaluateGoalCollection(amtInCollection))
			{
				GoalCompleteAddToQueue(collectionGoal);
			}
		}
	}

	public void RemoveGoal(ScGoalDataCollection collectionGoal)
	{
		if (collectionGoalsList.Contains(collectionGoal))
		{
			collectionGoalsList.Remove(collectionGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (collectionGoalsList.Count < 1)
		{
			Destroy(this);
		}
	}
}
