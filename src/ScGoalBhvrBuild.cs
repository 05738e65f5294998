/*
 * Tracks quest goals completed by building an item. It adds its handler to the tracker's build
 * event when the base OnEnable runs and removes it on disable. Each build event checks every goal
 * in the list, then processes the queue once. The component destroys itself when its last goal is
 * removed.
 */
using System.Collections.Generic;

public class ScGoalBhvrBuild : ScGoalBhvr
{
	private List<ScGoalDataBuild> buildGoalsList = new List<ScGoalDataBuild>();

	private void OnDisable()
	{
		// Removing the handler here stops a destroyed or disabled component from receiving build
		// events.
		ScTrackerManager.Instance.OnBuildListeners -= EvaluateAllGoalsBuild;
	}

	public override void SubscribeToTrackerDelegate()
	{
		ScTrackerManager.Instance.OnBuildListeners += EvaluateAllGoalsBuild;
	}

	public override int GetGoalListCount()
	{
		return buildGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataBuild goalToAdd)
	{
		buildGoalsList.Add(goalToAdd);
	}

	private void EvaluateAllGoalsBuild(ScItemData buildingItem)
	{
		for (int i = 0; i < buildGoalsList.Count; i++)
		{
			EvaluateOneGoalBuild(buildGoalsList[i], buildingItem);
		}
		// This runs once after the whole list is checked, so goals unlocked by one completion are
		// not checked against the same event.
		ProcessNewGoalsAndCompletedQuests();
	}

	private void EvaluateOneGoalBuild(ScGoalDataBuild buildGoal, ScItemData buildingItem)
	{
		// Only incomplete goals are checked, so a goal that is already complete or closed is never
		// queued again.
		if (buildGoal.GetGoalState() == GoalState.Incomplete && buildGoal.EvaluateGoalBuilding(buildingItem))
		{
			GoalCompleteAddToQueue(buildGoal);
		}
	}

	public void RemoveGoal(ScGoalDataBuild buildGoal)
	{
		if (buildGoalsList.Contains(buildGoal))
		{
			buildGoalsList.Remove(buildGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (buildGoalsList.Count < 1)
		{
			// Only this component is destroyed, not the quest manager's object; Unity calls
			// OnDisable first, which removes the handler.
			Destroy(this);
		}
	}
}
