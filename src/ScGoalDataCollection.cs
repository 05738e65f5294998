/*
 * Defines a quest goal asset completed when a collection count reaches a required amount. It is
 * optionally tied to one mini collection, whose name labels the goal. SetUpGoal registers the
 * unlocked, incomplete goal with a ScGoalBhvrCollection component, and EvaluateGoalOnActivation
 * asks that component to re-check this goal. The count is supplied by the caller of
 * EvaluateGoalCollection rather than gathered here.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "STA/Goals/New Goal: Collection")]
public class ScGoalDataCollection : ScGoalData
{
    [Header("OPTIONAL: Specific Mini Collection Required")]
    [SerializeField]
    ScCollectionMiniData miniCollection = null;

    [SerializeField]
    int requiredAmount = default;

    /// <summary>
    /// Not restored from the save in SetUpGoal, so it holds 0 until EvaluateGoalCollection first
    /// runs.
    /// </summary>
    float currentAmount = 0;
    private ScGoalBhvrCollection collectionBhvr;

    public ScCollectionMiniData GetMiniCollectionData()
    {
        return miniCollection;
    }

    public override string GetGoalDynamicName()
    {
        return miniCollection.GetMiniCollectionName();
    }

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();

        if (goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {
            //add to player behavior to track completion
            collectionBhvr = objToAttachTo.GetComponent<ScGoalBhvrCollection>();
            if (collectionBhvr == null || collectionBhvr.GetGoalListCount() == 0)
            {
                collectionBhvr = objToAttachTo.AddComponent<ScGoalBhvrCollection>();
            }
            collectionBhvr.AddGoalToList(this);
        }
    }

    public override void EvaluateGoalOnActivation()
    {
        if (collectionBhvr != null)
        {
            collectionBhvr.EvaluateOnActivation(this);
        }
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
    public bool EvaluateGoalCollection(int amtInCollection)
    {
        //store how many are in the collection
        currentAmount = amtInCollection;

        //UpdateGoalProgress
        goalSave.UpdateGoalProgress(currentAmount);

        //calculate if goal is complete
        if (currentAmount >= requiredAmount)
        {
            // The count overwrites progress rather than adding to it. Example: with 5 required,
            // passing 3 saves 3 and returns false, while passing 5 completes the goal. The state
            // is never set back to Incomplete here.
            goalSave.SetGoalState(GoalState.Complete);
            return true;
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
        //remove this goal from collection if it still exists
        if (collectionBhvr != null)
        {
            collectionBhvr.RemoveGoal(this);
        }
    }
}
