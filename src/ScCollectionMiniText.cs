/*
 * Plain data holder for one mini collection's localized name and dialogue, built by Json.NET
 * through the marked constructor. MiniCollectionDialogue holds keyed museum lines, and
 * MuseumItemDialogues holds text keyed by item group ID.
 */
using Newtonsoft.Json;

[System.Serializable]
public class ScCollectionMiniText
{
    public string MiniCollectionKey { get; set; }
    public string MiniCollectionName { get; set; }
    public ScGeneralText[] MiniCollectionDialogue { get; set; }
    public ScGeneralText[] MuseumItemDialogues { get; set; }

    [JsonConstructor]
    public ScCollectionMiniText(string miniKey, string miniName, ScGeneralText[] miniDialogue, ScGeneralText[] itemDescriptions)
    {
        MiniCollectionKey = miniKey;
        MiniCollectionName = miniName;
        MiniCollectionDialogue = miniDialogue;
        MuseumItemDialogues = itemDescriptions;
    }
}
