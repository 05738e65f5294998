/*
 * Quest goal asset that counts removals of any listed map objects until a required amount is
 * reached. SetUpGoal restores the running count from the save. For an unlocked incomplete goal it
 * then registers with a shared ScGoalBhvrRemove, which passes each removed object to
 * EvaluateGoalRemove. Progress is written to the save on every match, and CloseGoal closes the
 * save and unregisters the goal.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Goals/New Goal: Remove Object")]
public class ScGoalDataRemove : ScGoalData
{
    [Header("List the objects acceptable to complete")]
    [SerializeField] private ScMapObjData[] mapObjectData;
    [SerializeField] private float requiredAmount;

    private float currentAmount;
    private ScGoalBhvrRemove destroyBehavior;

    public override string GetGoalAmountString()
    {
        return requiredAmount.ToString();
    }

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave(); 
        currentAmount = goalSave.GetGoalProgress();

        if (goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {
            destroyBehavior = objToAttachTo.GetComponent<ScGoalBhvrRemove>();
            if (destroyBehavior == null || destroyBehavior.GetGoalListCount() == 0)
            {
                destroyBehavior = objToAttachTo.AddComponent<ScGoalBhvrRemove>();
            }
            destroyBehavior.AddGoalToList(this);
        }
    }
    public override void EvaluateGoalOnActivation() { }

    public override float GetCurrentAmount()
    {
        return currentAmount;
    }

    public override float GetRequiredAmount()
    {
        return requiredAmount;
    }

    /// <summary>
    /// This is separate due to the object passed in
    /// </summary>
    /// <param name="mapObjRemoved"></param>
    /// <returns></returns>
    public bool EvaluateGoalRemove(ScMapObjData mapObjRemoved)
    {
        // Every array entry equal to the removed object adds one, so an object listed twice counts
        // twice. With requiredAmount 3 and a count of 2, one match raises the count to 3, sets
        // Complete and returns true at once.
        for (int a = 0; a < mapObjectData.Length; a++)
        {
            if (mapObjectData[a] == mapObjRemoved)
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

    public override void PreCloseCheck() { }

    public override void CloseGoal()
    {
        goalSave.SetGoalState(GoalState.Closed);

        if (destroyBehavior != null)
        {
            destroyBehavior.RemoveGoal(this);
        }
    }
}
