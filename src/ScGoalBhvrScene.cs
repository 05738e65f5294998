/*
 * Completes scene goals just before the curtain rises on a scene. It hooks the scene manager's
 * BeforeCurtainUpListeners rather than the tracker. It reads the active scene name once per call
 * and runs every goal that is still Incomplete through EvaluateGoalSceneEntered. Passing goals are
 * queued and processed together. The component destroys itself when RemoveGoal leaves the list
 * empty.
 */
using System.Collections.Generic;

public class ScGoalBhvrScene : ScGoalBhvr
{
	private List<ScGoalDataScene> sceneGoalsList = new List<ScGoalDataScene>();

	/// <summary>
	/// OnDisable unhooks through this field, and the field is filled only when
	/// SubscribeToTrackerDelegate runs.
	/// </summary>
	private ScSceneManager sceneManager;

	/// <summary>
	/// This returns the live list rather than a copy, so a caller that changes it changes what this
	/// component evaluates.
	/// </summary>
	public List<ScGoalDataScene> GetSceneGoalsList()
	{
		return sceneGoalsList;
	}

	private void OnDisable()
	{
		sceneManager.BeforeCurtainUpListeners -= EvaluateAllGoalsScene;
	}

	public override void SubscribeToTrackerDelegate()
	{
		sceneManager = ScGameManager.Instance.GetSceneManager();
		sceneManager.BeforeCurtainUpListeners += EvaluateAllGoalsScene;
	}

	public override int GetGoalListCount()
	{
		return sceneGoalsList.Count;
	}

	public void AddGoalToList(ScGoalDataScene sceneGoalData)
	{
		sceneGoalsList.Add(sceneGoalData);
	}

	private void EvaluateAllGoalsScene()
	{
		string activeSceneName = sceneManager.GetActiveSceneName();
		for (int i = 0; i < sceneGoalsList.Count; i++)
		{
			EvaluateOneGoalScene(sceneGoalsList[i], activeSceneName);
		}
		ProcessNewGoalsAndCompletedQuests();
	}

	public void EvaluateOneGoalScene(ScGoalDataScene sceneGoal, string sceneName)
	{
		if (sceneGoal.GetGoalState() == GoalState.Incomplete && sceneGoal.EvaluateGoalSceneEntered(sceneName))
		{
			GoalCompleteAddToQueue(sceneGoal);
		}
	}

	public void RemoveGoal(ScGoalDataScene sceneGoal)
	{
		if (sceneGoalsList.Contains(sceneGoal))
		{
			sceneGoalsList.Remove(sceneGoal);
			CheckIfBhvrEmpty();
		}
	}

	private void CheckIfBhvrEmpty()
	{
		if (sceneGoalsList.Count < 1)
		{
			Destroy(this);
		}
	}
}
