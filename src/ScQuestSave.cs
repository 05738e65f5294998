using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ScQuestSave
{
    protected string questSaveID;
    protected QuestState questSaveState;
    protected int daysOld;
    protected bool newQuest;

    protected int daysUntilExpires;

    protected List<ScGoalSave> goalsSaveList = new List<ScGoalSave>();

    /// <summary>
    /// Not serialized, so SetUpQuestData must run after every load before any member that uses the
    /// data or the manager.
    /// </summary>
    [System.NonSerialized]
    public ScQuestData questData;

    [System.NonSerialized]
    protected ScQuestManager questManager;

    public string GetQuestID() { return questSaveID; }
    public QuestState GetQuestState() { return questSaveState; }
    public int GetNumberOfGoals() { return goalsSaveList.Count; }
    public int GetDaysOld() { return daysOld; }
    public int GetDaysUntilExpire() { return daysUntilExpires; }
    public bool IsNewQuest() { return newQuest; }

    public void SetUserSeen()
    {
        newQuest = false;
    }

    //JSON constructor by default. Load the saved info
    [JsonConstructorAttribute]
    public ScQuestSave()
    {
    }

    public virtual void SetUpNewQuestSave(ScQuestData questData, ScQuestManager mainQuestManager)
    {
        // Only the ID, age and new flag are set here. The state keeps whatever value the object
        // already has.
        this.questSaveID = questData.saveID;
        daysOld = 0;
        newQuest = true;

        SetUpQuestData(questData, mainQuestManager);
    }

    //Link the data information to the save state.
    public virtual void SetUpQuestData(ScQuestData quest, ScQuestManager mainQuestManager)
    {
        questData = quest;
        questManager = mainQuestManager;

        SetUpQuestText();

        switch (questSaveState)
        {
            case QuestState.Available:
                QuestAvailable();
                break;

            case QuestState.Active:
                OnLoadCheckForGoalChanges();
                ActivateQuest(false);
                break;

            case QuestState.Completed:
                OnLoadCheckForGoalChanges();
                ActivateQuest(false);
                CompleteQuest();
                break;

            default:
                break;
        }
    }

    //Setup the text for these quests using the save id for the quest. Text is stored in a separate JSON file for localization.
    public virtual void SetUpQuestText()
    {
        questData.SetText(ScLocalizationManager.Instance.GetQuestText(questData.saveID));
    }

    //Set the quest to available and check if it can be activated.
    public void QuestAvailable()
    {
        questSaveState = QuestState.Available;
        ResetGoals();
        CheckIfActivated();
    }

    //Changes to quest goals should ONLY be added when a quest is not closed. Closed quests are finished, dead, G.
    //Completed quests should not have new goals as they can only be closed. New quests should create a new save data file.
    private void OnLoadCheckForGoalChanges()
    {
        // Rebuilds only when the goal count differs. Matching saves keep their progress, new goals
        // get fresh saves, and saves for goals no longer in the data are dropped. The list order
        // follows the data array.
        if (questData.GetGoalsArray().Length != goalsSaveList.Count)
        {
            Debug.Log($"K: On Load: Goals array has changed for this quest: {questData.name} Recompiling the goals save list now.");

            List<ScGoalSave> newGoalSaveList = new List<ScGoalSave>();
            ScGoalData[] goals = questData.GetGoalsArray();

            for (int i = 0; i < goals.Length; i++)
            {
                ScGoalSave goalSave = FindMatchingGoalSave(goals[i].saveID);

                if (goalSave != null)
                {
                    newGoalSaveList.Add(goalSave);
                }
                else
                {
                    ScGoalSave newGoalSave = new ScGoalSave(goals[i]);
                    newGoalSaveList.Add(newGoalSave);
                }
            }

            goalsSaveList = newGoalSaveList;
        }
    }

    public void ResetGoals()
    {
        goalsSaveList = new List<ScGoalSave>();
        ScGoalData[] goals = questData.GetGoalsArray();

        for (int i = 0; i < goals.Length; i++)
        {
            CreateNewGoalSave(goals[i]);
        }
    }

    public void CreateNewGoalSave(ScGoalData goalDataForSave)
    {
        ScGoalSave newGoalSave = new ScGoalSave(goalDataForSave);
        goalsSaveList.Add(newGoalSave);
    }

    public ScGoalSave FindMatchingGoalSave(string goalID)
    {
        for (int i = 0; i < goalsSaveList.Count; i++)
        {
            if (goalID == goalsSaveList[i].GetGoalSaveID())
            {
                return goalsSaveList[i];
            }
        }

        return null;
    }

    public ScGoalSave GetGoalSave(ScGoalData goalData)
    {
        for (int i = 0; i < goalsSaveList.Count; i++)
        {
            if (goalData.saveID == goalsSaveList[i].GetGoalSaveID())
            {
                return goalsSaveList[i];
            }
        }

        // Never returns null. A missing save is created, appended, and returned.
        Debug.LogWarning("K: A goal was set up that could not find a matching goal save. This should never happen. Failing gracefully but need to investigate this if you see this error.");
        CreateNewGoalSave(goalData);
        return goalsSaveList[goalsSaveList.Count - 1];
    }

    //This happens immediatley after the quest is set up and every time one of the goals is completed.
    public bool CheckIfActivated()
    {
        if (questSaveState == QuestState.Available)
        {
            //If a goal is forced to activate, add it now.
            if (questData.GetActivateNow())
            {
                ActivateQuest(true);
                return true;
            }

            //If the activation is set up to be triggered by NPC ownership, do not set active here, do it from that script.
            if (!questData.GetActivateByNPC())
            {
                bool rightScene = questData.SceneRequirementMet();
                // For example, with GetActiveByDays 3 and daysOld 2 this is false. After
                // AdvanceDay(1), daysOld is 3 and it is true.
                bool requiredDays = daysOld >= questData.GetActiveByDays();
                bool requiredLocation = questData.LocationRequirementMet();

                //If all requirements are met, show the event so the player can see, then activate the quest.
                if (rightScene && requiredDays && requiredLocation)
                {
                    // The available dialogue is queued before activation, and the quest is
                    // assigned to the manager last.
                    ScNotificationManager.Instance.AddAvailableDialogue(questData.GetQuestDialogue(QuestState.Available), questData.GetNPCOwner(), true);
                    ActivateQuest(true);
                    questManager.AssignSpecificQuest(this);
                    return true;
                }
            }
        }

        return false;
    }

    //If the NPC is being checked it must be available if active. If not active, it might
    //be activated later by the NPC.
    public bool AvailableOnNPC()
    {
        if (questSaveState == QuestState.Active || questSaveState == QuestState.Completed)
        {
            return true;
        }

        // Unlike CheckIfActivated, no scene requirement is checked here.
        if (questData.GetActivateByNPC())
        {
            bool requiredDays = daysOld >= questData.GetActiveByDays();
            bool requiredLocation = questData.LocationRequirementMet();

            if (requiredDays && requiredLocation)
            {
                return true;
            }
        }

        return false;
    }

    public void ActivateQuest(bool newActivation)
    {
        questSaveState = QuestState.Active;

        if (goalsSaveList == null || goalsSaveList.Count < 1)
        {
            if (goalsSaveList.Count < 1)
            {
                Debug.LogWarning("K: This quest has no goals associated with it. Assign at least one goal on this quest data file: " + questData.name);
            }
        }

        //Setup the goals so goal listeners can be activated.
        ScGoalData[] goals = questData.GetGoalsArray();

        // Every goal is set up before any goal is evaluated.
        for (int i = 0; i < goals.Length; i++)
        {
            goals[i].SetUpGoal(questManager.gameObject, this);
        }

        //Check the goals to see if they have been satisfied BEFORE the quest was set up. This is allowed and preferred.
        for (int j = 0; j < goals.Length; j ++)
        {
            goals[j].EvaluateGoalOnActivation();
        }

        //If a quest has doors for gameplay, manage those doors.
        questData.ManageDoorsOnActivate();

        //Add the commentary, but do not update the UI since is not even open yet.
        questManager.SetUpOpenQuestAndUI(this);

        //New activations should trigger any notifications and UI updates.
        if (newActivation)
        {
            questData.UnlockActivations();
            questManager.AddQuestNotifyQuestAdded();
        }
    }

    //Called during gameplay when a quest has had an active goal removed, and as the result we need to reveal a new baseQuest in a line.
    public void UnlockNewGoal(ScGoalData goalData)
    {
        bool goalUnlocked = false;

        // A save that is already unlocked is left untouched. The update notification is sent at
        // most once per call.
        for (int i = 0; i < goalsSaveList.Count; i++)
        {
            //Find the save that matches this goal card.
            if (goalsSaveList[i].GetGoalSaveID() == goalData.saveID)
            {
                //If the save has already been unlocked, the player should not be notified again.
                if (!goalsSaveList[i].IsGoalUnlocked())
                {
                    //Unlock the goal, set it up, and check it for completion.
                    goalsSaveList[i].UnlockGoal();
                    goalData.SetUpGoal(questManager.gameObject, this);
                    goalData.EvaluateGoalOnActivation();
                    goalUnlocked = true;
                }
            }
        }

        if (goalUnlocked)
        {
            questManager.AddQuestNotifyQuestUpdated();
        }
    }

    public bool IsQuestComplete()
    {
        // If goals become incomplete again, any state other than Active is set back to Active. The
        // manager is told only when the state actually changes.
        if (!questData.CheckIfGoalsComplete())
        {
            //Revert to active quest if a change has occured after the quest was complete.
            if(questSaveState != QuestState.Active)
            {
                questSaveState = QuestState.Active;
                questManager.QuestChange();
            }
                        
            return false;
        }

        if(questSaveState != QuestState.Completed)
        {
            CompleteQuest();
            questManager.QuestChange();
        }

        return true;
    }

    public void PrecheckClose()
    {
        ScGoalData[] goals = questData.GetGoalsArray();

        for (int i = 0; i < goals.Length; i++)
        {
            goals[i].PreCloseCheck();
        }

    }

    public void CompleteQuest()
    {
        // The state is set before the optional close, so a close-when-complete quest ends in
        // Closed.
        questSaveState = QuestState.Completed;

        if (questData.GetCloseWhenComplete())
        {
            questData.StartCompleteDialogue();
            CloseQuest();
        }
    }

    public void CloseQuest()
    {
        // Order: notify, turn in, then remove from the manager.
        questSaveState = QuestState.Closed;
        questManager.AddQuestNotifyQuestCompleted();
        questData.TurnInQuest();
        questManager.RemoveQuest(this);
    }

    public virtual void AdvanceDay(int advanceDays)
    {
        // There is no bound. A negative value lowers the age.
        daysOld += advanceDays;
    }

    public int GetNumberOfActiveGoals()
    {
        int goalCount = 0;

        for (int i = 0; i < goalsSaveList.Count; i++)
        {
            if (goalsSaveList[i].IsGoalUnlocked())
            {
                goalCount++;
            }
        }

        return goalCount;
    }

    public int GetNumberGoalsComplete()
    {
        int goalsComplete = 0;

        // Only unlocked goals count. For example, with three saves, two unlocked and one of those
        // complete, this returns 1 and GetNumberOfActiveGoals returns 2.
        for (int i = 0; i < goalsSaveList.Count; i++)
        {
            if (goalsSaveList[i].IsGoalUnlocked() && goalsSaveList[i].GetGoalState() == GoalState.Complete)
            {
                goalsComplete++;
            }
        }

        return goalsComplete;
    }
}
