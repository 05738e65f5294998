using System.Collections.Generic;
using UnityEngine;

public class ScQuestGiver : MonoBehaviour
{
    public List<ScQuestSave> questsGiven = new List<ScQuestSave>();
    private ScQuestSave questToUse;
    private ScQuestManager questManager;
    private ScNPCController npcController;
    private ScTime timeManager;

    private bool subscribeOptions = false;
    private bool subscribeText = false;

    public QuestState GetActiveQuestState()
    {
        return questToUse.GetQuestState();
    }

    private void OnDisable()
    {
        ScNotificationManager.Instance.NotificationsCompleteListeners -= CheckForNotification;
        
        // The flags track which UI listeners are currently added, so only those are removed.
        if (subscribeText)
        {
            ScUIManager.Instance.TextCompletedListeners -= CloseQuest;
            subscribeText = false;
        }

        if (subscribeOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= QuestOptions;
            subscribeOptions = false;
        }
    }

    //Called by the script that spawns the quest giver on the NPC. This is spawned when an event is triggered for the NPC.
    public void SetUpReferences()
    {
        questManager = ScGameManager.Instance.GetQuestManager();
        timeManager = ScGameManager.Instance.GetTimeManager();
        npcController = GetComponent<ScNPCController>();
        ScNotificationManager.Instance.NotificationsCompleteListeners += CheckForNotification;
    }

    //If this is an additional event, add it to this list. When an NPC has two states, you need to know this.
    public void AddQuestToList(ScQuestSave questToAdd)
    {
        // Lazy setup for a giver that gets a quest before SetUpReferences was called.
        if (questManager == null)
        {
            SetUpReferences();
        }

        // Duplicate quests are ignored. The icon check is skipped while time is paused.
        if (!questsGiven.Contains(questToAdd))
        {
            questsGiven.Add(questToAdd);

            if (!timeManager.IsTimePaused())
            {
                CheckForNotification();
            }
        }
    }

    //When the event starts, we need to process the event and give back the information so it can display it.
    public ScGeneralText ProcessAvailableQuest()
    {
        npcController.DisplayNotificationIcon(false);
        questToUse.ActivateQuest(true);

        return questToUse.questData.GetQuestDialogue(QuestState.Available);
    }

    public ScGeneralText ProcessActiveQuest()
    {
        return questToUse.questData.GetQuestDialogue(QuestState.Active);
    }

    public ScGeneralText ProcessCompleteQuest()
    {
        //If this quest has a choice to turn it in, listen for an option selected event, otherwise, close the quest immediately.
        if (questToUse.questData.PlayerChoosesToClose())
        {
            ScUIManager.Instance.OptionSelectedListeners += QuestOptions;
            subscribeOptions = true;
        }
        else
        {
            // Closing waits for the completed dialogue's text to finish, so that dialogue shows
            // before the quest is closed.
            questToUse.PrecheckClose();
            ScUIManager.Instance.TextCompletedListeners += CloseQuest;
            subscribeText = true;
            questManager.QuestCompleteAlert();
        }
        
        return questToUse.questData.GetQuestDialogue(QuestState.Completed);
    }

    public ScGeneralText ProcessClosedQuest()
    {
        return questToUse.questData.GetQuestDialogue(QuestState.Closed);
    }

    //Determine the current quest or quests available from this quest giver by its state, then pick one and send it back as the main quest to display.
    public ScQuestSave SetQuestToUse()
    {
        if (questsGiven.Count > 1)
        {
            questToUse = GetQuestToUse();
        }
        else
        {
            questToUse = questsGiven[0];
        }

        return questToUse;
    }

    public void CheckForNotification()
    {
        // The icon is only switched on here and never switched off. ProcessAvailableQuest hides
        // it. No icon appears during events or cinematics.
        if(ScGameManager.Instance.GetGameState() != GameState.Event && ScGameManager.Instance.GetGameState() != GameState.Cinematic)
        {
            for (int i = 0; i < questsGiven.Count; i++)
            {
                if (questsGiven[i].GetQuestState() == QuestState.Available)
                {
                    npcController.DisplayNotificationIcon(true);
                    break;
                }
            }
        }
    }

    //First check for completed quests, then active ones, then available ones. Completed quests have to be completed.
    //Available quests should be given out until there are no more active quests
    //Active quests should be given out randomly until the quest is completed by the player. If player comes back after completing the goal, complete the quest.
    //Closed quests will show randomly, but will not show if there are other quests available.
    private ScQuestSave GetQuestToUse()
    {
        for (int i = 0; i < questsGiven.Count; i++)
        {
            if (questsGiven[i].GetQuestState() == QuestState.Completed)
            {
                return questsGiven[i];
            }
        }

        for (int j = 0; j < questsGiven.Count; j++)
        {
            if (questsGiven[j].GetQuestState() == QuestState.Available)
            {
                return questsGiven[j];
            }
        }

        for (int k = 0; k < questsGiven.Count; k++)
        {
            if (questsGiven[k].GetQuestState() == QuestState.Active)
            {
                return PickRandomActiveQuest();
            }
        }

        // Falls back to a random pick from every quest, closed ones included, only when none is
        // Completed, Available or Active.
        return questsGiven[Random.Range(0, questsGiven.Count)];
    }

    //If there is more than one active quest being displayed, randomly select the one that will be shown next.
    private ScQuestSave PickRandomActiveQuest()
    {
        // This is only reached from GetQuestToUse, which runs with two or more quests and only
        // after finding an Active one. The first branch therefore always applies, and activeQuests
        // is never empty.
        if (questsGiven.Count > 1)
        {
            List<ScQuestSave> activeQuests = new List<ScQuestSave>();

            for (int i = 0; i < questsGiven.Count; i++)
            {
                if (questsGiven[i].GetQuestState() == QuestState.Active)
                {
                    activeQuests.Add(questsGiven[i]);
                }
            }

            return activeQuests[Random.Range(0, activeQuests.Count)];
        }
        else
        {
            return questsGiven[0];
        }
    }

    public void QuestOptions(int optionSelected)
    {
        // Unsubscribes before acting, so only one option event is handled per completion. Only
        // option 2 closes the quest; any other option leaves it Completed.
        ScUIManager.Instance.OptionSelectedListeners -= QuestOptions;
        subscribeOptions = false;

        if (optionSelected == 2) 
        {
            questToUse.PrecheckClose();
            CloseQuest(); 
        } 
    }

    public void CloseQuest() 
    {
        // The flag is only set when CloseQuest was queued on text completion. When reached through
        // QuestOptions it is false and nothing is unsubscribed.
        if (subscribeText)
        {
            ScUIManager.Instance.TextCompletedListeners -= CloseQuest;
            subscribeText = false;
        }

        questToUse.CloseQuest();
        RemoveQuestIfFinished();
    }

    public void RemoveQuestIfFinished()
    {
        // Quests that skip the close dialogue are dropped. The others stay in the list so their
        // Closed dialogue can still be shown later.
        if (questToUse.questData.SkipCloseDialogue())
        {
            questsGiven.Remove(questToUse);
        }

        if (questsGiven.Count < 1)
        {
            // Destroys only this component, not the NPC. Its OnDisable then removes the
            // notification listener.
            Destroy(this);
        }
    }

}
