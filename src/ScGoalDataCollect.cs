/*
 * Defines a quest goal asset that is met while the inventory holds at least a required amount of
 * an item, optionally counting its group and filtering by a quality/variety query. Progress is
 * recomputed from the inventory on each evaluation, so the goal can fall back from Complete to
 * Incomplete when items leave. SetUpGoal restores saved progress and registers the goal with a
 * ScGoalBhvrCollect component. Timed quests can swap in the item and amount through
 * SetUpTimedQuest. On closing, the required amount can optionally be removed from the inventory.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "STA/Goals/New Goal: Collect")]
public class ScGoalDataCollect : ScGoalData
{
    [SerializeField]
    ScItemData itemToCollect = default;
    [SerializeField]
    bool includeGroupItems = false;
    [SerializeField]
    ScItemQualityVarietyQuery itemQuery = default;
    [SerializeField]
    float requiredAmount = 1;
    [SerializeField]
    bool removeItemWhenComplete = false;

    float currentAmount = 0;
    ScGoalBhvrCollect collectBehavior;

    public ScItemData GetItemToCollect()
    {
        return itemToCollect;
    }

    public bool IncludeGroupItems()
    {
        return includeGroupItems;
    }


    
    public override string GetGoalDynamicName()
    {
        return itemToCollect.itemName;
    }

    public override string GetGoalAmountString()
    {
        return requiredAmount.ToString();
    }
    public override void SetUpTimedQuest(ScQuestSaveTertiary questSaveTimed)
    {
        itemToCollect = questSaveTimed.GetItemToCollect();
        requiredAmount = questSaveTimed.GetAmountRequired();
    }

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();
        currentAmount = goalSave.GetGoalProgress();

        // Unity's object-to-bool conversion is false for a missing or destroyed asset. The error
        // is only logged, and setup continues.
        if (itemToCollect == false)
        {
            Debug.LogError(name + " is missing the item to collect data");
        }

        // Registration depends only on the goal being unlocked, not on the Incomplete state. A
        // Complete goal is therefore still re-evaluated and can revert.
        if (goalSave.IsGoalUnlocked())
        {
            //find component and add script
            collectBehavior = objToAttachTo.GetComponent<ScGoalBhvrCollect>();
            if (collectBehavior == null || collectBehavior.GetGoalListCount() == 0)
            {
                collectBehavior = objToAttachTo.AddComponent<ScGoalBhvrCollect>();
            }
            collectBehavior.AddGoalToList(this);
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
    public bool EvaluateGoalCollect()
    {
        // The prior state is captured so that the return value reports a state change rather than
        // completion.
        GoalState currentState = goalSave.GetGoalState();
        //check how much is available in inventory
        currentAmount = ScInventoryManager.Instance.AmountOfAnItemInInvByGroup(itemToCollect, includeGroupItems, itemQuery, null);

        //UpdateGoalProgress
        goalSave.UpdateGoalProgress(currentAmount);

        //calculate if goal is complete
        if (currentAmount >= requiredAmount)
        {
            // Example: with 5 required and 5 held, the goal becomes Complete. Dropping to 4 later
            // sets Incomplete, and the method returns true again.
            goalSave.SetGoalState(GoalState.Complete);
        }
        else
        {
            goalSave.SetGoalState(GoalState.Incomplete);
        }

        //return if there was a change from the previous state
        return currentState != goalSave.GetGoalState();
    }

    public override void EvaluateGoalOnActivation()
    {
        if (collectBehavior != null)
        {
            collectBehavior.EvaluateOnActivation(this);
        }
    }

    public override void PreCloseCheck()
    {
        if (removeItemWhenComplete)
        {
            // The float requiredAmount is truncated to int, so 2.7 removes 2 items.
            ScInventoryManager.Instance.RemoveItemsByDataByGroup(itemToCollect, (int)requiredAmount, includeGroupItems, itemQuery, null);
        }
    }

    public override void CloseGoal()
    {
        goalSave.SetGoalState(GoalState.Closed);
        if (collectBehavior != null)
        {
            collectBehavior.RemoveGoal(this);
        }
    }

}
