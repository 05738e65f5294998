/*
 * Plain data holder for a top-level collection's localized name, keyed dialogue and the text of
 * its mini collections, built by Json.NET through the marked constructor.
 */
using Newtonsoft.Json;

/// <summary>
/// For Museum collections, this class is for master collections
/// </summary>
[System.Serializable]
public class ScCollectionText
{
    public string CollectionKey { get; set; }
    public string CollectionName { get; set; }
    public ScGeneralText[] CollectionDialogue { get; set; }
    public ScCollectionMiniText[] MiniCollections { get; set; }

    [JsonConstructor]
    public ScCollectionText(string collectionSaveID, string collectName, ScGeneralText[] collectDialogue, ScCollectionMiniText[] miniCollectionsText)
    {
        // The key is the collection's saveID, which the localization lookup in ScCollectionManager
        // uses.
        CollectionKey = collectionSaveID;
        CollectionName = collectName;
        CollectionDialogue = collectDialogue;
        MiniCollections = miniCollectionsText;
    }
}
