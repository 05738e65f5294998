using System.Collections.Generic;
using UnityEngine;

public abstract class ScGoalBhvr : MonoBehaviour
{
	/* Base class for all the quest goal behavior scripts.
	 * A goal data attaches its behavior to the quest manager's object when the goal is set up, then the behavior listens to its trigger until the goal is closed.
	 * Goals that change state are queued, then the goals they unlock are revealed and each queued goal's quest checks if all of its goals are met.
	 */

	private List<ScGoalData> goalsToProcess = new List<ScGoalData>();

	public abstract void SubscribeToTrackerDelegate();

	public abstract int GetGoalListCount();

	/// <summary>
	/// Runs on every enable. Each subclass removes its handler in OnDisable, so an enable/disable
	/// cycle leaves one subscription.
	/// </summary>
	private void OnEnable()
	{
		SubscribeToTrackerDelegate();
	}

	public void GoalCompleteAddToQueue(ScGoalData goalCompleted)
	{
		// A goal queued twice before processing is handled once.
		if (!goalsToProcess.Contains(goalCompleted))
		{
			goalsToProcess.Add(goalCompleted);
		}
	}

	public void ProcessNewGoalsAndCompletedQuests()
	{
		if (goalsToProcess.Count > 0)
		{
			// The queue is swapped out before processing. Goals queued by UnlockNewGoals or
			// IsQuestComplete go to the new list and wait for the next pass.
			List<ScGoalData> goalsProcessing = goalsToProcess;
			goalsToProcess = new List<ScGoalData>();

			List<ScQuestSave> questsToCheck = new List<ScQuestSave>();
			for (int i = 0; i < goalsProcessing.Count; i++)
			{
				goalsProcessing[i].UnlockNewGoals();

				ScQuestSave questSave = goalsProcessing[i].GetQuestSaveForGoal();
				if (!questsToCheck.Contains(questSave))
				{
					questsToCheck.Add(questSave);
				}
			}

			// Quests are checked only after every queued goal has unlocked its follow-ups.
			for (int j = 0; j < questsToCheck.Count; j++)
			{
				questsToCheck[j].IsQuestComplete();
			}
		}
	}
}
