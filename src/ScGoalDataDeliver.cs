/*
 * Defines a quest goal asset completed by giving one particular item to one particular NPC.
 * SetUpGoal registers the unlocked, incomplete goal with a ScGoalBhvrDeliver component.
 * EvaluateGoalDeliver completes the goal when both the receiver and the item match. Progress is
 * binary: 0 while Incomplete and 1 otherwise.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "STA/Goals/New Goal: Deliver")]
public class ScGoalDataDeliver : ScGoalData
{
    [SerializeField]
    ScNPCData npcReceiver = default;

    [SerializeField]
    ScItemData itemToDeliver = default;

    ScGoalBhvrDeliver deliverBehavior;

    public override string GetGoalDynamicName()
    {
        return itemToDeliver.itemName;
    }

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();

        // A missing item only logs an error; setup still proceeds and may register the goal.
        if (itemToDeliver == false)
        {
            Debug.LogError(name + " is missing the items to Deliver data");
        }

        if (goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {
            deliverBehavior = objToAttachTo.GetComponent<ScGoalBhvrDeliver>();
            if (deliverBehavior == null || deliverBehavior.GetGoalListCount() == 0)
            {
                deliverBehavior = objToAttachTo.AddComponent<ScGoalBhvrDeliver>();
            }
            deliverBehavior.AddGoalToList(this);
        }
    }
    public override void EvaluateGoalOnActivation()
    {
        
    }

    public override float GetCurrentAmount()
    {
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
    public bool EvaluateGoalDeliver(ScNPCData npc, ScItemData itemGiven)
    {
        //check which NPC it was given to
        if (npcReceiver == npc)
        {
            // Both receiver and item must match. A wrong item for the right NPC leaves the goal
            // untouched and returns false.
            if (itemToDeliver == itemGiven)
            {
                goalSave.SetGoalState(GoalState.Complete);
                goalSave.UpdateGoalProgress(1);
                return true;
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
        // Closed is written whether or not the goal ever completed.
        goalSave.SetGoalState(GoalState.Closed);
        if (deliverBehavior != null)
        {
            deliverBehavior.RemoveGoal(this);
        }

    }
}
