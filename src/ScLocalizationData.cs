/*
 * Groups one language's text assets by topic, and each one is read back through its own getter.
 * The assets are assigned in the inspector, and none of the shown code changes them.
 */
using UnityEngine;

/// <summary>
/// The JSON text files of one language, read by the localization manager when the language is set.
/// </summary>
[CreateAssetMenu(menuName = "STA/Localization/New Localization Data")]
public class ScLocalizationData : ScriptableObject
{
    /// <summary>
    /// Records which language these files belong to. It is read back through GetLanguage.
    /// </summary>
    [SerializeField] private Language language;
    [SerializeField] private TextAsset generalText;
    [SerializeField] private TextAsset itemText;
    [SerializeField] private TextAsset achievementText;
    [SerializeField] private TextAsset animalText;
    [SerializeField] private TextAsset collectionText;
    [SerializeField] private TextAsset cineText;
    [SerializeField] private TextAsset emailText;
    [SerializeField] private TextAsset eventText;
    [SerializeField] private TextAsset libraryText;
    [SerializeField] private TextAsset locationsText;
    /// <summary>
    /// NPC text can span several files, unlike every other topic here, which has exactly one.
    /// </summary>
    [SerializeField] private TextAsset[] npcText;
    [SerializeField] private TextAsset questText;
    [SerializeField] private TextAsset upgradesText;
    [SerializeField] private TextAsset uiText;

    public Language GetLanguage() { return language; }
    public TextAsset GetGeneralText() { return generalText; }
    public TextAsset GetItemText() { return itemText; }
    public TextAsset GetAchievementText() { return achievementText; }
    public TextAsset GetAnimalText() { return animalText; }
    public TextAsset GetCollectionText() { return collectionText; }
    public TextAsset GetCineText() { return cineText; }
    public TextAsset GetEmailText() { return emailText; }
    public TextAsset GetEventText() { return eventText; }
    public TextAsset GetLibraryText() { return libraryText; }
    public TextAsset GetLocationsText() { return locationsText; }
    /// <summary>
    /// Returns the serialized array itself rather than a copy. Changing its elements changes this
    /// asset's data.
    /// </summary>
    public TextAsset[] GetNPCText() { return npcText; }
    public TextAsset GetQuestText() { return questText; }
    public TextAsset GetUpgradesText() { return upgradesText; }
    public TextAsset GetUIText() { return uiText; }
}
