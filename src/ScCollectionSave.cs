/*
 * Per-save state for one top-level collection: a mini save for each mini collection, keyed by mini
 * saveID, plus the saveIDs of awarded whole-collection rewards. New saves build every mini save
 * from the asset. Loaded saves are relinked through LoadCollectionDataReference, which rebuilds
 * the dictionary to match the asset's current mini collections. Totals and completion are computed
 * on demand from the mini saves.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

[System.Serializable]
public class ScCollectionSave
{
    private Dictionary<string, ScCollectionMiniSave> miniCollectionDictionary = new Dictionary<string, ScCollectionMiniSave>();
    private List<string> collectionRewards = new List<string>();
    private bool collectionRewardGiven;

    [System.NonSerialized]
    public ScCollectionData collectionData;

    #region Getters & Setters
    public bool GetCollectionRewardGiven()
    {
        return collectionRewardGiven;
    }
    #endregion

    #region JSON Load
    [JsonConstructor]
    private ScCollectionSave() { }
    #endregion

    public ScCollectionSave(ScCollectionData collection)
    {
        collectionData = collection;

        ScCollectionMiniData[] miniCollections = collection.GetAllMiniCollections();
        int miniCollectionsCount = miniCollections.Length;

        for (int i = 0; i < miniCollectionsCount; i++)
        {
            CreateNewMiniCollectionSave(miniCollections[i]);
        }
    }

    private void CreateNewMiniCollectionSave(ScCollectionMiniData miniCollection)
    {
        ScCollectionMiniSave newMiniCollectionSave = new ScCollectionMiniSave(miniCollection);
        // Dictionary.Add throws if two mini collections share a saveID.
        miniCollectionDictionary.Add(miniCollection.saveID, newMiniCollectionSave);
    }

    public void LoadCollectionDataReference(ScCollectionData collectionDataToSet)
    {
        collectionData = collectionDataToSet;
        MatchSaveToCollectionData();
    }

    /// <summary>
    /// Keeps existing mini saves and relinks each to its asset, creates fresh saves for new mini
    /// collections, and drops minis no longer in the collection, so their donations stop counting.
    /// </summary>
    private void MatchSaveToCollectionData()
    {
        Dictionary<string, ScCollectionMiniSave> loadMiniCollectionDictionary = new Dictionary<string, ScCollectionMiniSave>();

        ScCollectionMiniData[] miniCollections = collectionData.GetAllMiniCollections();
        int miniCollectionsCount = miniCollections.Length;

        for (int i = 0; i < miniCollectionsCount; i++)
        {
            string miniCollectionID = miniCollections[i].saveID;

            if (miniCollectionDictionary.ContainsKey(miniCollectionID))
            {
                //This collection was already in the save
                loadMiniCollectionDictionary.Add(miniCollectionID, miniCollectionDictionary[miniCollectionID]);
                loadMiniCollectionDictionary[miniCollectionID].MatchSaveToMiniCollectionData(miniCollections[i]);
            }
            else
            {
                ScCollectionMiniSave newMiniCollection = new ScCollectionMiniSave(miniCollections[i]);
                loadMiniCollectionDictionary.Add(miniCollectionID, newMiniCollection);
            }
        }

        miniCollectionDictionary = loadMiniCollectionDictionary;
    }

    public bool HasRewardBeenGiven(ScCollectionRewardData collectReward)
    {
        return collectionRewards.Contains(collectReward.saveID);
    }

    public void AwardCollectionReward(ScCollectionRewardData collectReward)
    {
        //Add it to the collection to let the player know they got this award
        collectionRewards.Add(collectReward.saveID);
    }

    public bool IsMiniCollectionPartOfCollection(string miniCollectionID)
    {
        if (miniCollectionDictionary.ContainsKey(miniCollectionID))
        {
            return true;
        }

        return false;
    }

    public ScCollectionMiniSave GetMiniCollectionSave(string miniCollectionID)
    {
        if (miniCollectionDictionary.ContainsKey(miniCollectionID))
        {
            return miniCollectionDictionary[miniCollectionID];
        }

        UnityEngine.Debug.LogError("K: You are requesting a mini collection save that does not exist: " + miniCollectionID);
        return null;
    }

    /// <summary>
    /// Sums donated groups across all mini saves; for example, minis at 2, 0 and 5 give 7.
    /// </summary>
    public int GetTotalAmountCollected()
    {
        int totalAmount = 0;

        foreach (string miniCollectionID in miniCollectionDictionary.Keys)
        {
            totalAmount += miniCollectionDictionary[miniCollectionID].GetAmountCollected();
        }

        return totalAmount;
    }

    /// <summary>
    /// The collection is complete once the total reaches the item count reported by the collection
    /// asset; &gt;= keeps it complete if the total exceeds that count.
    /// </summary>
    public bool IsCollectionComplete()
    {
        int totalAmountCollected = GetTotalAmountCollected();
        int totalNeeded = collectionData.GetAmtItemsInCollection();

        return totalAmountCollected >= totalNeeded;
    }
}
