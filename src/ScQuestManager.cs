using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps quest definitions by save id and the per-quest save state, hands open quests to NPC
/// controllers in the scene, and drives the quest alert icon and notifications.
/// </summary>
public class ScQuestManager : MonoBehaviour, IManager
{
    [SerializeField]
    private ScSaveIDDatabase questDatabase;

    [SerializeField]
    private ScQuestGenerator questGenerator;

    [SerializeField]
    private ScWndQuest questWnd;

    [SerializeField]
    private ScSoundData sfxQuestComplete;

    [SerializeField]
    private string questAddedKey;

    [SerializeField]
    private string questUpdatedKey;

    [SerializeField]
    private string questCompleteKey;

    [HideInInspector]
    [SerializeField]
    private Dictionary<string, ScQuestSave> questSaveDict = new Dictionary<string, ScQuestSave>(); //The dictionary of saved data. This data is saved as json when game is saved.

    private Dictionary<string, ScQuestData> questDataDict = new Dictionary<string, ScQuestData>(); //The database of quests. Load into dict on OnEnable
    private List<string> questsActiveForCommentary = new List<string>(); //The list of quests for NPCs that should have commentary displayed by name id.

    private ScQuestSaveTertiary activeQuestTertiary;

    private ScSceneManager sceneManager;
    private ScNPCManager npcManager;

    private ScGeneralText questAddedText;
    private ScGeneralText questUpdatedText;
    private ScGeneralText questCompletedText;

    public Dictionary<string, ScQuestData> GetAllQuestData() { return questDataDict; }

    public ScQuestSaveTertiary GetActiveTertiaryQuest() { return activeQuestTertiary; }

    public ScQuestGenerator GetQuestGenerator () { return questGenerator; }
    
    //When scene is loaded, this object cleans itself up.
    private void OnDisable()
    {   
        // Undoes the subscription made in SetUpManager so this manager is not called after the
        // curtain goes up once it is disabled.
        sceneManager.AfterCurtainUpListeners -= CheckNewActivations;
    }

    /// <summary>
    /// Order matters: the notification texts and the quest database must exist before anything else
    /// runs. QuestChange runs on an empty save dictionary here, so the alert icon starts off.
    /// </summary>
    public void SetUpManager()
    {
        sceneManager = ScGameManager.Instance.GetSceneManager();
        sceneManager.AfterCurtainUpListeners += CheckNewActivations;
        npcManager = ScGameManager.Instance.GetNPCManager();

        questAddedText = ScLocalizationManager.Instance.GetText(questAddedKey);
        questUpdatedText = ScLocalizationManager.Instance.GetText(questUpdatedKey);
        questCompletedText = ScLocalizationManager.Instance.GetText(questCompleteKey);

        BuildQuestDatabase();
        QuestChange();
    }

    //Build the dictionary of quest data using quest id from the save id database.
    public void BuildQuestDatabase()
    {
        List<ScSaveIDData> allData = questDatabase.GetAllData();

        for (int i = 0; i < allData.Count; i++)
        {
            ScQuestData quest = (ScQuestData)allData[i];
            // Dictionary.Add throws on a repeated saveID, so a database with duplicate ids, or a
            // second call, fails. The cast throws if an entry is not ScQuestData.
            questDataDict.Add(quest.saveID, quest);
        }
    }

    //Loading the saved information when the game is loaded.
    public IEnumerator LoadSave(ScPlayerSave saveData)
    {
        // Replaces the whole dictionary. Saves with no matching quest data stay in it, but they
        // are never set up.
        questSaveDict = saveData.GetQuestSaveDict();

        foreach (string questID in questSaveDict.Keys)
        {
            ScQuestData questDataToAdd;
            questDataDict.TryGetValue(questID, out questDataToAdd);

            if (questDataToAdd != null)
            {
                questSaveDict[questID].SetUpQuestData(questDataToAdd, this);

                if (questDataToAdd.GetQuestType() == QuestType.Timed)
                {
                    // If several Timed saves exist, the last one enumerated wins. The 'as' cast
                    // gives null when the save is not a ScQuestSaveTertiary.
                    activeQuestTertiary = questSaveDict[questID] as ScQuestSaveTertiary;
                }
            }
            else
            {
                Debug.LogError("K: A quest save exists that does not have a matching ScQuestData file: " + questID + " Add the quest data file to Scriptable Objects/Quests");
            }
        }

        // Runs only after every save has been set up, so NPCs receive fully set-up quests.
        AssignAllQuests();

        questGenerator.RollNewTertiaryQuest();

        QuestChange();

        yield return null;
    }

    //Advancing the day, advances the day of the quest.
    public IEnumerator AdvanceDayQuests(int daysPassed)
    {
        // Iterates a copy because CheckIfActivated can change questSaveDict, and changing a
        // dictionary while enumerating it throws.
        foreach (ScQuestSave questSave in new List<ScQuestSave>(questSaveDict.Values))
        {
            questSave.AdvanceDay(daysPassed);
            questSave.CheckIfActivated();
        }

        if (activeQuestTertiary != null)
        {
            // Zero or fewer days left counts as expired. RemoveQuest also clears
            // activeQuestTertiary.
            if (activeQuestTertiary.GetDaysUntilExpire() <= 0)
            {
                RemoveQuestExpired(activeQuestTertiary);
            }
        }

        questGenerator.RollNewTertiaryQuest();

        yield return null;
    }

    //Gets the entire list of quests for saving.
    public Dictionary<string, ScQuestSave> GetQuestSaveDict()
    {
        return questSaveDict;
    }

    //Gets the list of quests that have a commentary trigger.
    public List<string> GetOpenQuestsList()
    {
        return questsActiveForCommentary;
    }

    //This should be called on load game.
    private void AssignAllQuests()
    {
        // FindObjectsOfType returns only active objects, so NPCs on inactive objects get nothing
        // here.
        ScNPCController[] npcArray = FindObjectsOfType<ScNPCController>();

        for (int i = 0; i < npcArray.Length; i++)
        {
            CheckForNPCQuests(npcArray[i]);
        }
    }

    //This should be called wherever you move from one scene to another.
    public void CheckForNPCQuests(ScNPCController npcControl)
    {
        ScNPCData npcData = npcControl.GetNPCData();
        
        foreach(ScQuestSave quest in questSaveDict.Values)
        {
            // NPC data is matched by reference.
            if ((npcData == quest.questData.GetNPCOwner()) && quest.AvailableOnNPC())
            {
                npcControl.AddActiveQuestToNPC(quest);
            }
        }
    }

    //Assign a single quest only to an NPC that is alread loaded
    public void AssignSpecificQuest(ScQuestSave questToAssign)
    {
        if (questToAssign.AvailableOnNPC())
        {
            ScNPCController npcControl = npcManager.GetNPCInScene(questToAssign.questData.GetNPCOwner());

            if (npcControl != null)
            {
                npcControl.AddActiveQuestToNPC(questToAssign);
            }
        }
    }

    //Add a quest.
    public void AddQuest(ScQuestData questToAdd)
    {
        // A null or duplicate quest only logs a warning; the existing save is left untouched.
        if ((questToAdd != null) && (!questSaveDict.ContainsKey(questToAdd.saveID)))
        {
            ScQuestSave questSave = new ScQuestSave();
            questSave.SetUpNewQuestSave(questToAdd, this);
            questSaveDict.Add(questToAdd.saveID, questSave);
            questSave.QuestAvailable();
            AssignSpecificQuest(questSave);
        }
        else
        {
            Debug.LogWarning("K: You are trying to add a null quest or a quest that has already been added. Check the console log to see what is trying to add bad data.");
        }
    }

    public bool CheckIfQuestTimedAlreadyInQueue(ScQuestData questTimeToAdd)
    {
        return questSaveDict.ContainsKey(questTimeToAdd.saveID);
    }

    public void AddQuestTertiary(ScQuestSaveTertiary questSaveTertiary)
    {
        // Add throws if the id is already present. CheckIfQuestTimedAlreadyInQueue tests the same
        // key.
        questSaveDict.Add(questSaveTertiary.questData.saveID, questSaveTertiary);
        // Overwrites any previous tertiary reference without removing that quest from the
        // dictionary.
        activeQuestTertiary = questSaveTertiary;
        questSaveTertiary.QuestAvailable();
        AssignSpecificQuest(questSaveTertiary);
    }

    //After event is watched, load the quest into the UI and set up any goals for that quest
    public void SetUpOpenQuestAndUI(ScQuestSave questToSet)
    {

        // The list keeps duplicates, and each RemoveQuest call removes one occurrence.
        questsActiveForCommentary.Add(questToSet.questData.saveID);
        npcManager.ActivateCommentary(questToSet.questData.saveID, NPCCommentaryType.Quest);
        questWnd.AddQuestUI(questToSet);
    }

    public void RemoveQuest(ScQuestSave questToRemove)
    {
        questsActiveForCommentary.Remove(questToRemove.questData.saveID);
        npcManager.DeactivateCommentary(questToRemove.questData.saveID, NPCCommentaryType.Quest);
        questSaveDict.Remove(questToRemove.GetQuestID());

        questWnd.RemoveQuest(questToRemove);

        // The comparison is by reference. Clearing it stops AdvanceDayQuests from checking expiry
        // on a removed quest.
        if (questToRemove == activeQuestTertiary)
        {
            activeQuestTertiary = null;
        }

        // Recomputes the icon because the removed quest may have been the only completed one.
        QuestChange();
    }

    public void RemoveQuestExpired(ScQuestSave questToRemove)
    {
        questToRemove.questData.RemoveExpiredQuest();
        RemoveQuest(questToRemove);
    }

    //Let all the quests check if they can be activated, only continue to do this if something was activated.
    private void CheckNewActivations()
    {
        // An activation that changes the dictionary count invalidates the enumerator. The loop
        // breaks and restarts, and repeats until a full pass changes nothing.
        int questCount = questSaveDict.Count;
        bool checkForRepeatActivations = false;

        foreach (ScQuestSave questToUse in questSaveDict.Values)
        {
            if (questToUse.CheckIfActivated() && questCount != questSaveDict.Count)
            {
                checkForRepeatActivations = true;
                break;
            }
        }

        if (checkForRepeatActivations)
        {
            CheckNewActivations();
        }
    }

    public void AddQuestNotifyQuestAdded()
    {
        // Needs SetUpManager to have loaded the text; only the first TextSet entry is shown.
        ScNotificationManager.Instance.AddQuestNotification(questAddedText.TextSet[0].Text);
    }

    public void AddQuestNotifyQuestUpdated()
    {
        ScNotificationManager.Instance.AddQuestNotification(questUpdatedText.TextSet[0].Text);
    }

    public void AddQuestNotifyQuestCompleted()
    {
        ScNotificationManager.Instance.AddQuestNotification(questCompletedText.TextSet[0].Text);
    }

    public void QuestCompleteAlert()
    {
        sfxQuestComplete.PlaySound();
    }

    //When a quest state has changed, check the quests to find out if we have to turn on the alert icon.
    public void QuestChange()
    {
        // Check if any quest has completed status, if so, turn on alert icon.
        foreach (ScQuestSave questSave in questSaveDict.Values)
        {
            // Stops at the first completed quest. The icon turns off only when none is completed,
            // including when the dictionary is empty.
            if (questSave.GetQuestState() == QuestState.Completed)
            {
                ScNotificationManager.Instance.AlertIconOn(AlertIcons.QuestBtn, true);
                return;
            }
        }

        ScNotificationManager.Instance.AlertIconOn(AlertIcons.QuestBtn, false);
    }

    //To help avoid tying spawning events directly to quests, spawned events can call this instead to determine if a quest is active.
    public bool IsQuestActive(ScQuestData questToCheck)
    {
        // A saved quest in any state other than Active returns false.
        if (questSaveDict.ContainsKey(questToCheck.saveID) && questSaveDict[questToCheck.saveID].GetQuestState() == QuestState.Active)
        {
            return true;
        }

        return false;
    }
}
