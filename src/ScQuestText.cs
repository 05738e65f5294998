/*
 * Holds the text for one quest: its key, name, description, goals, locked-door messages and
 * dialogue. The JSON constructor stores the given arrays as they are, while the seven-argument
 * constructor builds new goal and dialogue arrays, so callers can edit a clone without touching
 * the source arrays.
 */
using Newtonsoft.Json;
using System;

[Serializable]
public class ScQuestText
{
    public string QuestKey { get; set; }
    public string QuestName { get; set; }
    public string QuestDescription { get; set; }
    public string[] GoalDescriptions { get; set; }
    public string[] LockedDoorMessages { get; set; }
    public ScGeneralText[] QuestDialogue { get; set; }


    [JsonConstructor]
    public ScQuestText(string slug, string name, string descript, string[] goalDescriptions, string[] doorMessages,
                        ScGeneralText[] dialogue)
    {
        QuestKey = slug;
        QuestName = name;
        QuestDescription = descript;
        GoalDescriptions = goalDescriptions;
        LockedDoorMessages = doorMessages;
        QuestDialogue = dialogue;
    }

    /// <summary>
    /// Reads goalDescriptions.Length and dialogue.Length, so a null for either throws here, unlike
    /// the JSON constructor.
    /// </summary>
    public ScQuestText(string slug, string name, string descript, string[] goalDescriptions, string[] doorMessages,
                        ScGeneralText[] dialogue, bool newInstance)
    {
        QuestKey = slug;
        QuestName = name;
        QuestDescription = descript;
        GoalDescriptions = new string[goalDescriptions.Length];
        for (int i = 0; i < goalDescriptions.Length; i++)
        {
            GoalDescriptions[i] = goalDescriptions[i];
        }
        // This array is shared with the caller, not copied, so element changes show in both
        // objects.
        LockedDoorMessages = doorMessages;
        QuestDialogue = new ScGeneralText[dialogue.Length];
        for (int j = 0; j < dialogue.Length; j++)
        {
            // Each entry is a newly constructed ScGeneralText, so replacing QuestDialogue[j] here
            // leaves the source array unchanged.
            QuestDialogue[j] = new ScGeneralText(dialogue[j].Key, dialogue[j].EquipItemUp, dialogue[j].TextSet, true);
        }
    }
}
