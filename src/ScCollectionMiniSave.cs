/*
 * Per-save donation state for one mini collection: which item groups have been donated and which
 * rewards have been recorded. A new save starts with every item not donated. A loaded save is
 * relinked through MatchSaveToMiniCollectionData, which rebuilds its item dictionary from the
 * current asset. Both paths, and each donation, push the museum-needed flag and the mini
 * collection ID onto every database item sharing the item's group.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

[System.Serializable]
public class ScCollectionMiniSave
{
    /// <summary>
    /// Keyed by itemGroupID; the value becomes true once that group has been donated.
    /// </summary>
    private Dictionary<string, bool> itemsToCollectDict = new Dictionary<string, bool>();
    /// <summary>
    /// Saved reward saveIDs; a saveID in this list means that reward was awarded.
    /// </summary>
    private List<string> collectionRewards = new List<string>();
    private bool miniCollectionRewardGiven;

    /// <summary>
    /// Not serialized. Set by the public constructor or by MatchSaveToMiniCollectionData, and null
    /// after the private JSON constructor until it is relinked.
    /// </summary>
    [System.NonSerialized]
    public ScCollectionMiniData miniCollectionData;

    #region Getters & Setters
    public bool GetCollectionRewardGiven()
    {
        return miniCollectionRewardGiven;
    }
    #endregion

    #region JSON Load
    [JsonConstructor]
    private ScCollectionMiniSave() { }
    #endregion

    public ScCollectionMiniSave(ScCollectionMiniData miniCollectData)
    {
        miniCollectionData = miniCollectData;
        miniCollectionRewardGiven = false;

        ScItemData[] itemsNeeded = miniCollectData.GetItemsToCollect();
        int itemsNeededCount = itemsNeeded.Length;

        for (int i = 0; i < itemsNeededCount; i++)
        {
            NewItemInCollection(itemsNeeded[i]);
        }
    }

    /// <summary>
    /// A group ID that is already present is skipped with a warning, so duplicate items in the
    /// asset count only once toward completion.
    /// </summary>
    private void NewItemInCollection(ScItemData itemToAdd)
    {
        if (!itemsToCollectDict.ContainsKey(itemToAdd.itemGroupID))
        {
            itemsToCollectDict.Add(itemToAdd.itemGroupID, false);
            SetMuseumRefOnItemData(itemToAdd, miniCollectionData.saveID, true);
        }
        else
        {
            UnityEngine.Debug.LogWarning("K: This mini collection: " +
                    miniCollectionData.name + " has a duplicate item: "
                    + itemToAdd.name);
        }
    }

    /// <summary>
    /// Rebuilds the dictionary in the asset's current item order, carrying over donated flags;
    /// groups no longer in the asset are dropped. A donated flag is also found when it was saved
    /// under the older key format built from the ID.
    /// </summary>
    public void MatchSaveToMiniCollectionData(ScCollectionMiniData miniCollectData)
    {
        miniCollectionData = miniCollectData;

        Dictionary<string, bool> loadItemsToCollectDict = new Dictionary<string, bool>();

        ScItemData[] newItemsInMiniCollection = miniCollectData.GetItemsToCollect();
        int newItemsInCollectionCount = newItemsInMiniCollection.Length;

        for (int i = 0; i < newItemsInCollectionCount; i++)
        {
            string newItemGroupID = newItemsInMiniCollection[i].itemGroupID;
            // Takes the ID from the twelfth character onward and parses it as an integer, using 0
            // if it does not parse; the result builds the older key. For example, a tail of "007"
            // gives "item_7". An ID shorter than 11 characters makes Substring throw.
            string oldItemID = newItemGroupID.Substring(11);
            int idStringToInt;
            int.TryParse(oldItemID, out idStringToInt);
            string oldItemGroupID = "item_" + idStringToInt.ToString();

            //Check if the item already existed in the save
            if (itemsToCollectDict.ContainsKey(newItemGroupID))
            {
                bool donated = itemsToCollectDict[newItemGroupID];
                loadItemsToCollectDict.Add(newItemGroupID, donated);
                // A donated item is no longer needed, hence !donated.
                SetMuseumRefOnItemData(newItemsInMiniCollection[i], miniCollectData.saveID, !donated);
            }
            else if (itemsToCollectDict.ContainsKey(oldItemGroupID))
            {
                bool donated = itemsToCollectDict[oldItemGroupID];
                loadItemsToCollectDict.Add(newItemGroupID, donated);
                SetMuseumRefOnItemData(newItemsInMiniCollection[i], miniCollectData.saveID, !donated);
            }
            else
            {
                //this item is brand new
                loadItemsToCollectDict.Add(newItemGroupID, false);
                SetMuseumRefOnItemData(newItemsInMiniCollection[i], miniCollectData.saveID, true);
            }
        }

        itemsToCollectDict = loadItemsToCollectDict;
    }

    /// <summary>
    /// Applies to every database item sharing the given item's group, not just the instance passed
    /// in.
    /// </summary>
    public void SetMuseumRefOnItemData(ScItemData itemData, string collectionID, bool stillNeeded)
    {
        List<ScItemData> items = ScItemDatabase.Instance.GetItemListByGroupID(itemData);
        int itemsCount = items.Count;

        for (int i = 0; i < itemsCount; i++)
        {
            //Set if still in museum
            items[i].museumNeed = stillNeeded;

            //Set what collection its in or was originally in, primarily for icons
            items[i].miniCollectionID = collectionID;
        }
    }
    /// <summary>
    /// Items whose group is not in this mini collection are ignored.
    /// </summary>
    public void ItemDonated(ScItemData itemDonated)
    {
        if (itemsToCollectDict.ContainsKey(itemDonated.itemGroupID))
        {
            itemsToCollectDict[itemDonated.itemGroupID] = true;
        }
    }

    public bool IsMiniCollectionComplete()
    {
        return AllItemsInMiniCollectionComplete();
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

    private bool AllItemsInMiniCollectionComplete()
    {
        foreach (string itemGroupID in itemsToCollectDict.Keys)
        {
            if (!itemsToCollectDict[itemGroupID])
            {
                return false;
            }
        }

        return true;
    }

    public bool IsItemDonated(ScItemData itemToCheck)
    {
        if (itemsToCollectDict.ContainsKey(itemToCheck.itemGroupID))
        {
            return itemsToCollectDict[itemToCheck.itemGroupID];
        }

        UnityEngine.Debug.LogWarning("K: An obj in the museum"
            + " is requesting an item that has not been added to a mini collection: "
            + miniCollectionData.name + " item: " + itemToCheck.name);
        return false;
    }

    public string GetCompletionText()
    {
        // For example, 3 of 5 groups donated gives "3/5"; ScCollectionSign inserts this into its
        // text.
        return GetAmountCollected().ToString() + "/" + itemsToCollectDict.Count.ToString();
    }

    public int GetAmountCollected()
    {
        int itemCollectedCount = 0;

        foreach (string itemGroupID in itemsToCollectDict.Keys)
        {
            if (itemsToCollectDict[itemGroupID])
            {
                itemCollectedCount++;
            }
        }

        return itemCollectedCount;
    }
}
