using UnityEngine;

/// <summary>
/// A goal met by giving a gift, either to one chosen NPC or to anyone.
/// </summary>
[CreateAssetMenuAttribute(menuName = "STA/Goals/New Goal: Gift")]
public class ScGoalDataGift : ScGoalData
{
    [Header("OPTIONAL, ONLY FILL IN IF GIFT FOR SPECIFIC PERSON")]
    [SerializeField]
    ScNPCData npcReceiver = default;

    ScGoalBhvrGift giftBehavior;

    public override string GetGoalDynamicName()
    {
        return npcReceiver.GetName();
    }
    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();

        // Goals that are still locked or already finished are not registered with the behaviour.
        if (goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {
            giftBehavior = objToAttachTo.GetComponent<ScGoalBhvrGift>();
            if (giftBehavior == null || giftBehavior.GetGoalListCount() == 0)
            {
                giftBehavior = objToAttachTo.AddComponent<ScGoalBhvrGift>();
            }
            giftBehavior.AddGoalToList(this);
        }
    }
    public override void EvaluateGoalOnActivation()
    {
        
    }

    public override float GetCurrentAmount()
    {
        // Any state other than Incomplete reads as done.
        if (goalSave.GetGoalState() == GoalState.Incomplete)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }

    public override float GetRequiredAmount()
    {
        return 1;
    }

    //function run to check all values needed to properly update this goal
    public bool EvaluateGoalGift(ScNPCData npc)
    {
        //check which NPC it was given to
        //will not match if specific NPC given
        if (npcReceiver != null && npc != npcReceiver)
        {
            // Reached only when a receiver is configured and the gift went to a different NPC.
            return false;
        }else
        {
            //if this person is right or if any person can be gifted to, complete goal
            goalSave.SetGoalState(GoalState.Complete);
            // With no receiver set, a gift to any NPC completes the goal.
            goalSave.UpdateGoalProgress(1);
            return true;
        }
    }
    
    public override void PreCloseCheck()
    {
        //nothing to do
    }

    public override void CloseGoal()
    {
        goalSave.SetGoalState(GoalState.Closed);
        if (giftBehavior != null)
        {
            giftBehavior.RemoveGoal(this);
        }
    }
}
