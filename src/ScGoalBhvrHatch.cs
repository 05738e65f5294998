/*
 * Completes hatch goals when the tracker reports a hatching. Each report runs every listed goal
 * against the hatched animal, queues the ones that newly pass, and then has the base class process
 * the queue once. Nothing is evaluated until SubscribeToTrackerDelegate has hooked the handler.
 * Removing the last goal destroys the component, and its OnDisable then drops the subscription.
 */
using System.Collections.Generic;

public class ScGoalBhvrHatch : ScGoalBhvr
{
	private List<ScGoalDataHatch> hatchGoalsList = new List<ScGoalDataHatch>();

	private void OnDisable()
	{
		ScTrackerManager.Instance.OnHatchingListeners -= EvaluateAllGoalsHatch;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScTrackerManager.Instance.OnHatchingListeners += EvaluateAllGoalsHatch;
	}

	public override int GetGoalListCount()
	{
		return hatchGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataHatch goalToAdd)
	{
		hatchGoalsList.Add(goalToAdd);
	}

	/// <summary>
	/// The newAnimal flag is ignored here: only the animal data is handed to each goal.
	/// </summary>
	private void EvaluateAllGoalsHatch(ScAnimalData animalData, bool newAnimal)
	{
		for (int i = 0; i < hatchGoalsList.Count; i++)
		{
			EvaluateOneGoalHatch(hatchGoalsList[i], animalData);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateOneGoalHatch(ScGoalDataHatch hatchGoal, ScAnimalData animalData)
	{
		if (hatchGoal.GetGoalState() == GoalState.Incomplete && hatchGoal.EvaluateGoalHatch(animalData))
		{
			GoalCompleteAddToQueue(hatchGoal);
		}
	}

	public void RemoveGoal(ScGoalDataHatch hatchGoal)
	{
		if (hatchGoalsList.Contains(hatchGoal))
		{
			hatchGoalsList.Remove(hatchGoal);
			CheckIfBhvrEmpty();
		}
	}

	/// <summary>
	/// This runs only after RemoveGoal has actually taken a goal out, so a component that never had
	/// goals is not destroyed by this path.
	/// </summary>
	private void CheckIfBhvrEmpty()
	{
		if (hatchGoalsList.Count < 1)
		{
			Destroy(this);
		}
	}
}
