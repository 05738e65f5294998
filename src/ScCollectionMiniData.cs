/*
 * ScriptableObject asset describing one mini collection: its parent collection, the items to
 * donate, its reward thresholds, and localized text supplied at runtime through
 * SetMiniCollectionText. The text lookups search that text by key and return null when nothing
 * matches, which callers treat as a cue to use default text.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Collection/New Mini Collection")]
public class ScCollectionMiniData : ScSaveIDData
{
    [SerializeField]
    private ScCollectionData parentCollection;
    [SerializeField]
    private ScItemData[] itemsInMiniCollection;
    [SerializeField]
    private ScCollectionRewardData[] collectionRewards;

    /// <summary>
    /// Not serialized with the asset. The name and text lookups dereference it, so
    /// SetMiniCollectionText must run before they are used.
    /// </summary>
    private ScCollectionMiniText miniCollectionText;

    public ScCollectionData GetParentCollection()
    {
        return parentCollection;
    }

    #region Getters & Setters

    public string GetMiniCollectionName()
    {
        return miniCollectionText.MiniCollectionName;
    }

    public ScCollectionRewardData[] GetCollectionRewards()
    {
        return collectionRewards;
    }

    public int GetAmtItemsInMiniCollection()
    {
        return itemsInMiniCollection.Length;
    }

    #endregion

    #region On Load & Save

    /// <summary>
    /// Stores the prefix in the inherited field as well as returning it.
    /// </summary>
    public override string GetSaveIDPrefix()
    {
        saveIDPrefix = "miniCollection_";
        return saveIDPrefix;
    }
    #endregion

    public void SetMiniCollectionText(ScCollectionMiniText collectionText)
    {
        miniCollectionText = collectionText;
    }

    #region Donate Card Game
    public ScItemData[] GetItemsToCollect()
    {
        return itemsInMiniCollection;
    }

    public ScGeneralText GetMuseumText(MuseumText dialogueKey)
    {
        return GetMuseumTextByString(dialogueKey.ToString());
    }

    /// <summary>
    /// Linear search that returns the first dialogue whose Key equals the given key. Reward text is
    /// looked up here by reward saveID.
    /// </summary>
    public ScGeneralText GetMuseumTextByString(string dialogueKey)
    {
        int textDictCount = miniCollectionText.MiniCollectionDialogue.Length;

        for (int i = 0; i < textDictCount; i++)
        {
            if (miniCollectionText.MiniCollectionDialogue[i].Key == dialogueKey)
            {
                return miniCollectionText.MiniCollectionDialogue[i];
            }
        }

        return null;
    }


    /// <summary>
    /// Matches on itemGroupID, so every item in a group shares one text.
    /// </summary>
    public ScGeneralText GetMuseumItemText(ScItemData itemToGet)
    {
        int textDictCount = miniCollectionText.MuseumItemDialogues.Length;

        for (int i = 0; i < textDictCount; i++)
        {
            if (miniCollectionText.MuseumItemDialogues[i].Key == itemToGet.itemGroupID)
            {
                return miniCollectionText.MuseumItemDialogues[i];
            }
        }

        return null;
    }
    #endregion
}
