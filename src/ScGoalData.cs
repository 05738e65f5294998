/*
 * Abstract base for quest goals: it holds serialized settings and links each goal to its quest
 * save and goal save. Subclasses supply setup, evaluation and close-down. State queries go through
 * goalSave, so SetGoalSave has to run once questSave is assigned. When the goal is complete,
 * UnlockNewGoals asks the quest save to unlock the follow-up goals.
 */
using UnityEngine;

public abstract class ScGoalData : ScSaveIDData
{
	[SerializeField]
	private bool goalUnlockedAtStart = true;

	[SerializeField]
	private bool showProgressWithNumbers;

	[SerializeField]
	private ScGoalData[] goalsUnlockOnComplete;

	protected ScGoalSave goalSave;

	protected ScQuestSave questSave;

	private string dynamicGoalString = string.Empty;

	public abstract void SetUpGoal(GameObject objToAttachTo, ScQuestSave questSave);

	public abstract void EvaluateGoalOnActivation();

	public abstract void PreCloseCheck();

	public abstract void CloseGoal();

	public abstract float GetRequiredAmount();

	public abstract float GetCurrentAmount();

	/// <summary>
	/// This overwrites the inherited saveIDPrefix on every call, so the field reads "goal_" from
	/// then on.
	/// </summary>
	public override string GetSaveIDPrefix()
	{
		saveIDPrefix = "goal_";
		return saveIDPrefix;
	}

	public virtual void SetUpTimedQuest(ScQuestSaveTertiary questSaveTimed)
	{
	}

	public ScQuestSave GetQuestSaveForGoal()
	{
		return questSave;
	}

	public bool GetGoalUnlockedAtStart()
	{
		return goalUnlockedAtStart;
	}

	/// <summary>
	/// questSave must already be set, because the goal's save record comes from the quest save with
	/// this goal as the key.
	/// </summary>
	public void SetGoalSave()
	{
		goalSave = questSave.GetGoalSave(this);
	}

	public GoalState GetGoalState()
	{
		return goalSave.GetGoalState();
	}

	public bool IsGoalUnlocked()
	{
		return goalSave.IsGoalUnlocked();
	}

	/// <summary>
	/// Subclasses that show a dynamic name override this; the base version logs a warning and
	/// returns an empty string.
	/// </summary>
	public virtual string GetGoalDynamicName()
	{
		Debug.LogWarning("K: You are requesting a dynamic goal name that does not have a defined way of getting that name.");
		return string.Empty;
	}

	public virtual string GetGoalAmountString()
	{
		Debug.LogWarning("K: You are requesting a dynamic goal amount that does not have a defined way of getting that amount.");
		return string.Empty;
	}

	public bool ShowProgressWithNumbers()
	{
		return showProgressWithNumbers;
	}

	/// <summary>
	/// Each follow-up goal is unlocked only if this goal's state is Complete; with an empty array
	/// nothing happens.
	/// </summary>
	public void UnlockNewGoals()
	{
		for (int i = 0; i < goalsUnlockOnComplete.Length; i++)
		{
			if (goalSave.GetGoalState() == GoalState.Complete)
			{
				questSave.UnlockNewGoal(goalsUnlockOnComplete[i]);
			}
		}
	}
}
