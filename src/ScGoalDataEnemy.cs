/*
 * Defines a quest goal asset that counts kills of any enemy in an accepted list until a required
 * amount is reached. Progress is restored from the save on setup and advanced by
 * EvaluateGoalEnemy. A ScGoalBhvrEnemy component holds the goal while it is unlocked and
 * incomplete. Timed quests replace the list and amount through SetUpTimedQuest, and the first list
 * entry names the goal.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "STA/Goals/New Goal: Enemy")]
public class ScGoalDataEnemy : ScGoalData
{
    [Header("List the objects acceptable to complete")]
    [SerializeField]
    ScEnemyData[] enemyData = default;

    [SerializeField]
    float requiredAmount = default;

    float currentAmount = 0;
    ScGoalBhvrEnemy enemyBhvr;

    public override string GetGoalDynamicName()
    {
        // Only the first accepted enemy is named, so enemyData needs at least one entry.
        return enemyData[0].GetEnemyName();
    }


    public override string GetGoalAmountString()
    {
        return requiredAmount.ToString();
    }

    public override void SetUpTimedQuest(ScQuestSaveTertiary questSaveTertiary)
    {
        // Overwrites the asset's list in memory with a single enemy taken from the timed quest.
        enemyData = new ScEnemyData[1];
        enemyData[0] = questSaveTertiary.GetEnemyToKill();
        requiredAmount = questSaveTertiary.GetAmountRequired();
    }

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();
        currentAmount = goalSave.GetGoalProgress();

        if (goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {

            //add to player behavior to track completion
            enemyBhvr = objToAttachTo.GetComponent<ScGoalBhvrEnemy>();
            if (enemyBhvr == null || enemyBhvr.GetGoalListCount() == 0)
            {
                enemyBhvr = objToAttachTo.AddComponent<ScGoalBhvrEnemy>();
            }
            enemyBhvr.AddGoalToList(this);
        }
    }
    public override void EvaluateGoalOnActivation()
    {
        
    }

    public override float GetCurrentAmount()
    {
        return currentAmount;
    }

    public override float GetRequiredAmount()
    {
        return requiredAmount;
    }

    //function run to check all values needed to properly update this goal
    public bool EvaluateGoalEnemy(ScEnemyData enemyKilled)
    {
        for (int i=0; i<enemyData.Length; i++)
        {
            // Each list entry equal to the killed enemy adds one, and progress is saved
            // immediately. Example: with 3 required and 2 counted, killing a listed enemy gives 3,
            // sets Complete and returns true.
            if (enemyData[i] == enemyKilled)
            {
                currentAmount++;
                goalSave.UpdateGoalProgress(currentAmount);

                if (currentAmount >= requiredAmount)
                {
                    goalSave.SetGoalState(GoalState.Complete);
                    return true;
                }
            }
        }

        return false;
    }
    
    public override void PreCloseCheck()
    {
        //nothing to do
    }

    public override void CloseGoal()
    {
        goalSave.SetGoalState(GoalState.Closed);
        if (enemyBhvr != null)
        {
            enemyBhvr.RemoveGoal(this);
        }
    }
}
