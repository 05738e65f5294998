/*
 * A collection asset made of mini collections and reward entries, with its text attached after
 * load. SetCollectionText must run before any text lookup, since it stores the collection text and
 * hands each mini collection the entry whose key matches its save ID. Dialogue lookups scan the
 * text arrays in order, and the total item count sums over the mini collections.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Collection/New Collection")]
public class ScCollectionData : ScSaveIDData
{
    [SerializeField] private ScCollectionMiniData[] miniCollections = null;
    [SerializeField] private ScCollectionRewardData[] collectionRewards = null;
    private ScCollectionText collectionText = null;

    public ScCollectionMiniData[] GetAllMiniCollections() { return miniCollections; }
    public ScCollectionRewardData[] GetCollectionRewards() { return collectionRewards; }
    public override string GetSaveIDPrefix()
    {
        // The prefix is assigned to the inherited field each time, before it is returned.
        saveIDPrefix = "collection_";
        return saveIDPrefix;
    }
    public void SetCollectionText(ScCollectionText collectionTextToSet)
    {
        collectionText = collectionTextToSet;

        for (int i = 0; i < miniCollections.Length; i++)
        {
            ScCollectionMiniText miniText = GetMiniCollectionText(miniCollections[i].saveID);
            miniCollections[i].SetMiniCollectionText(miniText);
        }
    }
    public ScCollectionMiniText GetMiniCollectionText(string miniCollectionID)
    {
        for (int i = 0; i < collectionText.MiniCollections.Length; i++)
        {
            if (collectionText.MiniCollections[i].MiniCollectionKey == miniCollectionID)
            {
                return collectionText.MiniCollections[i];
            }
        }

        // When no key matches, the first text entry is used as a fallback, so indexing it throws
        // if the array is empty.
        Debug.LogError("K: There is no mini collection text set up for this mini collection: " + miniCollectionID + " I am setting it to the first mini collection text in the JSON to avoid breaking the game.");
        return collectionText.MiniCollections[0];
    }
    public ScGeneralText GetMuseumText(MuseumText textKey)
    {
        // The enum value's name is used as the lookup key, so enum names must match the keys in
        // the dialogue text.
        return GetMuseumTextByString(textKey.ToString());
    }
    public ScGeneralText GetMuseumTextByString(string textKey)
    {
        for (int i = 0; i < collectionText.CollectionDialogue.Length; i++)
        {
            if (collectionText.CollectionDialogue[i].Key == textKey)
            {
                return collectionText.CollectionDialogue[i];
            }
        }

        Debug.LogWarning("K: You are requesting collection dialogue text that does not exist in the Collection JSON: " + textKey + " for mini collection: " + name);
        // A missing key logs a warning and returns null, so callers must handle null.
        return null;
    }
    public int GetAmtItemsInCollection()
    {
        int totalAmt = 0;
        for (int i = 0; i < miniCollections.Length; i++)
        {
            totalAmt += miniCollections[i].GetAmtItemsInMiniCollection();
        }

        return totalAmt;
    }
}
