/*
 * Defines an achievement goal that completes when one chosen quest is done or when enough quests
 * of one type are complete, based on the tracker save. Setup loads the save, evaluates with the
 * configured type, and adds the goal to a shared quest behaviour on the given object only if the
 * goal is still incomplete. CloseGoal removes it from that behaviour.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Achievements/New Achievement Goal: Quest")]
public class ScAchieveGoalDataQuest : ScAchieveGoalData
{
    [SerializeField]
    private QuestType questTypeToCount = default(QuestType);
    [SerializeField]
    private float requiredAmount = 0;
    [SerializeField]
    private ScQuestData specificQuest = null;

    private ScAchieveGoalBhvrQuest questBhvr = null;
    private ScTrackerSave trackerSave = null;

    public override void SetUpAchievementGoal(GameObject objToAttachTo, ScAchievementData achieveData)
    {
        // The tracker save is loaded before evaluation, because EvaluateGoalQuest reads it.
        achievementData = achieveData;
        LoadTrackerSave();
        goalState = GoalState.Incomplete;
        EvaluateGoalQuest(questTypeToCount);

        if (goalState == GoalState.Incomplete)
        {
            // A quest behaviour already on the object is reused, so all quest goals register with
            // one component.
            questBhvr = objToAttachTo.GetComponent<ScAchieveGoalBhvrQuest>();

            if (questBhvr == null)
            {
                questBhvr = objToAttachTo.AddComponent<ScAchieveGoalBhvrQuest>();
            }

            questBhvr.AddAcheivementGoalToList(this);
        }
    }

    public override void LoadTrackerSave()
    {
        trackerSave = ScTrackerManager.Instance.GetTrackerSave();
    }

    /// <summary>
    /// When specificQuest is set, the questType argument is ignored and only that quest's
    /// completion counts. Otherwise a call with a type other than questTypeToCount always sets
    /// Incomplete. Example: with requiredAmount 3 and a matching type, a count of 3 completes the
    /// goal.
    /// </summary>
    public bool EvaluateGoalQuest(QuestType questType)
    {
        if (specificQuest != null)
        {
            if (trackerSave.IsQuestComplete(specificQuest))
            {
                goalState = GoalState.Complete;
                return true;
            }

            goalState = GoalState.Incomplete;
            return false;
        }

        if (questType == questTypeToCount && trackerSave.GetQuestCompleteCount(questType) >= requiredAmount)
        {
            goalState = GoalState.Complete;
            return true;
        }

        goalState = GoalState.Incomplete;
        return false;
    }

    /// <summary>
    /// Goals that were complete at setup never received a behaviour, so questBhvr can be null here.
    /// </summary>
    public override void CloseGoal()
    {
        if (questBhvr != null)
        {
            questBhvr.RemoveGoal(this);
        }
    }
}
