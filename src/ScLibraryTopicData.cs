/*
 * Asset for a single library topic. It localizes its title each time the title is requested and
 * returns its book item array directly, not a copy.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/HoloSim/Library/New Topic")]
public class ScLibraryTopicData : ScriptableObject
{
    [SerializeField] 
    private string libraryTopicKey;
    [SerializeField] 
    private ScItemData[] bookItems;

    public string GetLibraryTopicString()
    {
        return ScLocalizationManager.Instance.GetUIText(libraryTopicKey).InterfaceText;
    }

    public ScItemData[] GetSubtopicBooks()
    {
        return bookItems;
    }
}
