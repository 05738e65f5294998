/*
 * Holds one NPC's localized text loaded from JSON: name, crew titles, birthday and unlock
 * announcements, relationship titles, observations, dialogue, crew and non-crew commentary, and
 * quest text, all set once through the constructor.
 */
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class ScNPCText
{
    public string NpcSaveID { get; set; }

    public string Name { get; set; }

    public string[] Titles { get; set; }

    public string BirthdayAnnouncement { get; set; }

    public string[] RelationshipStatus { get; set; }

    public ScUnlockText[] UnlockAnnouncements { get; set; }

    public string[] Observations { get; set; }

    public ScGeneralText[] Dialogue { get; set; }

    public ScGeneralText[] Commentary { get; set; }

    public ScGeneralText[] NonCrewCommentary { get; set; }

    public ScQuestText[] QuestTertiaryText { get; set; }

    /// <summary>
    /// Json.NET matches these parameter names against the JSON property names, so renaming a
    /// parameter such as crewTitles changes which key fills Titles; a key with no match leaves its
    /// argument null.
    /// </summary>
    [JsonConstructor]
    public ScNPCText(string saveID, string name, string[] crewTitles, string announcement, string[] relationshipTitles, ScUnlockText[] announcements, string[] observationsList, ScGeneralText[] regularDialogue, ScGeneralText[] comment, ScGeneralText[] nonCrewComment, ScQuestText[] timeQuest)
    {
        this.NpcSaveID = saveID;
        this.Name = name;
        this.Titles = crewTitles;
        this.BirthdayAnnouncement = announcement;
        this.RelationshipStatus = relationshipTitles;
        this.UnlockAnnouncements = announcements;
        this.Observations = observationsList;
        this.Dialogue = regularDialogue;
        this.Commentary = comment;
        this.NonCrewCommentary = nonCrewComment;
        this.QuestTertiaryText = timeQuest;
    }
}
