/*
 * Quest goal asset that compares one player stat against a threshold, reading the value from
 * ScPlayerStats whenever a ScGoalBhvrStat reports that stat. Unlike the other goals it can lose
 * completion. When trackWhileQuestActive is set, a Complete goal stays registered and falls back
 * to Incomplete if the stat drops. SetUpGoal restores the saved value, and
 * EvaluateGoalOnActivation does anything only after SetUpGoal has attached the behavior.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Goals/New Goal: Player Stat")]
public class ScGoalDataStat : ScGoalData
{
    [Header("WORKS FOR ALL STATS EXCEPT I TURNED OFF FOR ENERGY AND CREDITS")]
    [SerializeField] private PlayerStat statToCheck;
    [SerializeField] private float requiredAmount;
    [Header("IF FALSE, ONLY TRACKS UNTIL AMOUNT IS REACHED. THEN WILL STAY COMPLETE EVEN IF STAT DECREASES")]
    [SerializeField] private bool trackWhileQuestActive;

    private float currentAmount;
    private ScGoalBhvrStat statBhvr;

    public PlayerStat GetStatForGoal()
    {
        return statToCheck;
    }

    public override float GetCurrentAmount()
    {
        return currentAmount;
    }

    public override float GetRequiredAmount()
    {
        return requiredAmount;
    }

    public override string GetGoalAmountString()
    {
        return requiredAmount.ToString();
    }

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();
        currentAmount = goalSave.GetGoalProgress();

        // Locked goals never register, and neither do Closed ones. A Complete goal registers only
        // when trackWhileQuestActive is set.
        if(goalSave.IsGoalUnlocked())
        {
            if(goalSave.GetGoalState() == GoalState.Incomplete)
            {
                SetUpGoalBhvr(objToAttachTo);
            }
            else if(goalSave.GetGoalState() == GoalState.Complete && trackWhileQuestActive)
            {
                SetUpGoalBhvr(objToAttachTo);
            }
        }
    }

    public void SetUpGoalBhvr(GameObject objToAttachTo)
    {
        statBhvr = objToAttachTo.GetComponent<ScGoalBhvrStat>();
        if (statBhvr == null || statBhvr.GetGoalListCount() == 0)
        {
            statBhvr = objToAttachTo.AddComponent<ScGoalBhvrStat>();
        }
        statBhvr.AddGoalToList(this);       
    }

    /// <summary>
    /// Need to make sure goals are evaled in the proper order. 
    /// </summary>
    public override void EvaluateGoalOnActivation()
    {
        if(statBhvr != null)
        {
            statBhvr.EvaluateOnActivation(this);
        }
    }

    /// <summary>
    /// This is separate due to the need to check the player stat type
    /// </summary>
    /// <param name="stat"></param>
    /// <returns></returns>
    public bool EvaluateGoalStat(PlayerStat stat)
    {
        // The return value means the state changed, not that the goal is done. With requiredAmount
        // 10, a stat of 12 turns Incomplete into Complete and returns true, and a later 8 turns it
        // back and also returns true. Another stat, or a value that leaves the state as it was,
        // returns false.
        GoalState isCompleteBeforeEval = goalSave.GetGoalState();
        if (statToCheck == stat)
        {
            currentAmount = ScPlayerStats.Instance.GetStatValue(stat);
            goalSave.UpdateGoalProgress(currentAmount);
            if (currentAmount >= requiredAmount)
            {
                goalSave.SetGoalState(GoalState.Complete);
            }
            else
            {
                goalSave.SetGoalState(GoalState.Incomplete);
            }
        }

        return isCompleteBeforeEval != goalSave.GetGoalState();
    }

    public bool ContinueTrackingStat()
    {
        return trackWhileQuestActive;
    }

    public override void PreCloseCheck() { }

    public override void CloseGoal()
    {
        goalSave.SetGoalState(GoalState.Closed);

        if (statBhvr != null)
        {
            statBhvr.RemoveGoal(this);
        }
    }
}
