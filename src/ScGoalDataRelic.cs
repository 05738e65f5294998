/*
 * Quest goal asset that completes once a relic piece is turned in at one configured location.
 * SetUpGoal must run first: it fetches the save record and, only for an unlocked incomplete goal,
 * registers with a shared ScGoalBhvrRelic, which later calls EvaluateGoalRelic. CloseGoal marks
 * the save Closed and unregisters the goal.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Goals/New Goal: Relic")]
public class ScGoalDataRelic : ScGoalData
{
    [Header("Relic index starts at 0.")]
    [SerializeField] private ScLocationData locationOfRelicPiece;
    [SerializeField] private ScItemData relicItem;

    private ScGoalBhvrRelic relicBehavior;

    public override string GetGoalDynamicName()
    {
        return relicItem.itemName;
    }

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();

        if(goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {
            // goalSave is read right after SetGoalSave, so that call has to come first. An
            // existing behavior is reused only while it still holds goals; if it is missing or its
            // list is empty, a fresh component is added.
            relicBehavior = objToAttachTo.GetComponent<ScGoalBhvrRelic>();
            if (relicBehavior == null || relicBehavior.GetGoalListCount() == 0)
            {
                relicBehavior = objToAttachTo.AddComponent<ScGoalBhvrRelic>();
            }
            relicBehavior.AddGoalToList(this);
        }
    }

    public override void EvaluateGoalOnActivation() { }

    public override float GetCurrentAmount()
    {
        // Progress is binary: Incomplete reads 0, while Complete or Closed read 1, which matches
        // the required amount of 1.
        if (goalSave.GetGoalState() == GoalState.Incomplete)
        {
            return 0f;
        }
        else
        {
            return 1f;
        }
    }

    public override float GetRequiredAmount()
    {
        return 1f;
    }

    /// <summary>
    /// This is separate due to the info needed
    /// </summary>
    /// <param name="locationOfPieceTurnedIn"></param>
    /// <returns></returns>
    public bool EvaluateGoalRelic(ScLocationData locationOfPieceTurnedIn)
    {
        if(locationOfPieceTurnedIn == locationOfRelicPiece)
        {
            goalSave.SetGoalState(GoalState.Complete);
            goalSave.UpdateGoalProgress(1);
            return true;
        }

        return false;
    }

    public override void PreCloseCheck() { }

    public override void CloseGoal()
    {
        goalSave.SetGoalState(GoalState.Closed);

        if(relicBehavior != null)
        {
            relicBehavior.RemoveGoal(this);
        }
    }
}
