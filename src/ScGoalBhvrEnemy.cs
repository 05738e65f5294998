/*
 * Tracks quest goals met by killing enemies. The handler is added to the tracker's enemy-kill
 * event when the base OnEnable runs and removed on disable. Each kill is passed to every
 * incomplete goal, and the queue is processed once after the loop. The component removes itself
 * once no goals remain.
 */
using System.Collections.Generic;

public class ScGoalBhvrEnemy : ScGoalBhvr
{
	private List<ScGoalDataEnemy> enemyGoalsList = new List<ScGoalDataEnemy>();

	private void OnDisable()
	{
		ScTrackerManager.Instance.OnEnemyKillListeners -= EvaluateAllGoalsEnemy;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScTrackerManager.Instance.OnEnemyKillListeners += EvaluateAllGoalsEnemy;
	}

	public override int GetGoalListCount()
	{
		return enemyGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataEnemy goalToAdd)
	{
		enemyGoalsList.Add(goalToAdd);
	}

	/// <summary>
	/// A single kill is checked against every goal before any goal unlocks or quest check runs.
	/// </summary>
	private void EvaluateAllGoalsEnemy(ScEnemyData enemyKilled)
	{
		for (int i = 0; i < enemyGoalsList.Count; i++)
		{
			EvaluateOneGoalEnemy(enemyGoalsList[i], enemyKilled);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateOneGoalEnemy(ScGoalDataEnemy enemyGoal, ScEnemyData enemyKilled)
	{
		// Goals that are not incomplete are skipped, so the same goal is not queued twice.
		if (enemyGoal.GetGoalState() == GoalState.Incomplete && enemyGoal.EvaluateGoalEnemy(enemyKilled))
		{
			GoalCompleteAddToQueue(enemyGoal);
		}
	}

	public void RemoveGoal(ScGoalDataEnemy enemyGoal)
	{
		if (enemyGoalsList.Contains(enemyGoal))
		{
			enemyGoalsList.Remove(enemyGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (enemyGoalsList.Count < 1)
		{
			// Unity calls OnDisable on destroy, which removes the handler.
			Destroy(this);
		}
	}
}
