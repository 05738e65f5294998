/*
 * Quest goal asset that counts conversations, either with one configured NPC or, when none is set,
 * with distinct NPCs. SetUpGoal restores the count and registers an unlocked incomplete goal with
 * a shared ScGoalBhvrTalkTo, which reports each conversation to CheckIfTalkedToComplete. TalkedTo
 * does the counting and completion for both cases.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "STA/Goals/New Goal: TalkTo")]
public class ScGoalDataTalkTo : ScGoalData
{
    [Header("LIMITATIONS: Cannot control what dialogue users will get. Ignores resting, see script comments for more details.")]
    [SerializeField] private int numOfTimes;
    [SerializeField] private ScNPCData npcData;
    [SerializeField] private bool countCines;

    private float currentAmount;
    private ScGoalBhvrTalkTo talkToBehavior;

    public override string GetGoalDynamicName()
    {
        return npcData.GetName();
    }

    public override void SetUpGoal(GameObject objToAttachTo, ScQuestSave quest)
    {
        questSave = quest;
        SetGoalSave();
        currentAmount = goalSave.GetGoalProgress();

        if(goalSave.IsGoalUnlocked() && goalSave.GetGoalState() == GoalState.Incomplete)
        {
            talkToBehavior = objToAttachTo.GetComponent<ScGoalBhvrTalkTo>();
            if (talkToBehavior == null || talkToBehavior.GetGoalListCount() == 0)
            {
                talkToBehavior = objToAttachTo.AddComponent<ScGoalBhvrTalkTo>();
            }
            talkToBehavior.AddGoalToList(this);
        }
    }

    public override void EvaluateGoalOnActivation() { }

    public override float GetCurrentAmount()
    {
        return currentAmount;
    }

    public override float GetRequiredAmount()
    {
        return numOfTimes;
    }

    /// <summary>
    /// This is separate due to the need to pass in the npc data, the if statements dont work if you use a null reference within them.
    /// </summary>
    /// <param name="npcData"></param>
    /// <returns></returns>
    public bool CheckIfTalkedToComplete(ScNPCData talkedToNpcData, bool inCine)
    {
        // Conversations inside a cinematic are ignored unless countCines is set, and this check
        // runs before any counting.
        if (inCine && !countCines)
        {
            return false;
        }

        // Without a configured NPC, each NPC counts once because its saveID goes into the save's
        // ID list. With numOfTimes 3, talking to A, A, B, C completes on C.
        if (npcData == null)
        {
            if (!goalSave.IsIDInList(talkedToNpcData.saveID))
            {
                goalSave.UpdateGoalIDList(talkedToNpcData.saveID);
                return TalkedTo();
            }

            return false;
        }

        // With a configured NPC, every conversation with it counts, repeats included.
        if(npcData == talkedToNpcData)
        {
            return TalkedTo();
        }

        return false;
    }

    private bool TalkedTo()
    {
        // The count is saved on every call, and completion happens once it reaches numOfTimes.
        // True is returned on that step and on any later call.
        currentAmount++;
        goalSave.UpdateGoalProgress(currentAmount);
        if (currentAmount >= numOfTimes)
        {
            goalSave.SetGoalState(GoalState.Complete);
            return true;
        }

        return false;
    }

    public override void PreCloseCheck() { }

    public override void CloseGoal()
    {
        goalSave.SetGoalState(GoalState.Closed);

        if (talkToBehavior != null)
        {
            talkToBehavior.RemoveGoal(this);
        }
    }
}
