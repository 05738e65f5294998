/*
 * Keeps tracking totals for each item type in a save, along with per-item counts.
 * ScTrackerTypeSave holds one ScTrackerGroupSave per item group ID, which ManageItemInTypeSave
 * creates. For each TrackAction it keeps a running total and a count of groups updated for the
 * first time. UpdateTrackerType updates the type totals first and then forwards the call to the
 * group. ScTrackerSingleSave holds the four totals for one save ID and a runtime reference to its
 * item data. Both classes have a private JSON constructor so Json.NET can rebuild them from saved
 * data.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ScTrackerTypeSave
{
    #region DATA SET UP
    // CLASS //
    private ItemType itemType;

    /// <summary>
    /// Each diff field counts how many groups had a zero count for that action when
    /// UpdateTrackerType reached them, while the plain field beside it sums every amount passed in.
    /// </summary>
    private float found;
    private float diffFound;
    private float produce;
    private float diffProduce;
    private float purchase;
    private float diffPurchase;
    private float reward;
    private float diffReward;

    public Dictionary<string, ScTrackerGroupSave> GetTrackerGroupList()
    {
        return trackGroupList;
    }

    /// <summary>
    /// Keyed by itemGroupID; this class only adds entries and never removes them.
    /// </summary>
    private Dictionary<string, ScTrackerGroupSave> trackGroupList = new Dictionary<string, ScTrackerGroupSave>();


    [JsonConstructor]
    private ScTrackerTypeSave()
    { }

    public ScTrackerTypeSave(ItemType itemTypeToSet)
    {
        itemType = itemTypeToSet;
    }
    #endregion

    #region GROUP MANAGEMENT
    // SAVES SETUP TRACKED ITEMS //
    public void ManageItemInTypeSave(ScItemData itemData)
    {
        // Only the first item of a group creates the group entry, and later items of that group go
        // straight to the group's own registration. Calling this again for the same group
        // therefore adds no second group entry.
        if (!trackGroupList.ContainsKey(itemData.itemGroupID))
        {
            ScTrackerGroupSave newTrackGroup = new ScTrackerGroupSave(itemData.itemGroupID);
            trackGroupList.Add(itemData.itemGroupID, newTrackGroup);
        }

        trackGroupList[itemData.itemGroupID].ManageItemInGroupSave(itemData);
    } 

    // UPDATES COUNTS //
    public void UpdateTrackerType(ScItemData itemToUpdate, int amount, TrackAction trackerAction)
    {
        // TRACK GROUP //
        if (trackGroupList.ContainsKey(itemToUpdate.itemGroupID))
        {
            // UPDATE THE UNIQUE ITEM COUNT //
            if(trackGroupList[itemToUpdate.itemGroupID].GetTrackerGroupCount(trackerAction) == 0)
            {
                // The group's count is read before the group is updated below, so the
                // different-count rises whenever that group reported 0 for this action before this
                // call, even if amount is 0.
                UpdateTrackerTypeDifferent(trackerAction);
            }
            // Example: if the group reports 0 for Found, tracking 3 Found raises diffFound from 0
            // to 1 and found from 0 to 3; a later Found of 2 on a group reporting a nonzero count
            // leaves diffFound at 1 and raises found to 5.
            UpdateTrackerTypeCount(trackerAction, amount);
            trackGroupList[itemToUpdate.itemGroupID].UpdateTrackerGroup(itemToUpdate, amount, trackerAction);            
        }
        else
        {
            // LOG AN ERROR SINCE AN ITEM THAT DOESNT HAVE A TRACKED SAVE HAS TRIED TO BE TRACKED //
            Debug.LogWarning("K: You are trying to track an item that does not have a tracker group save: " + itemToUpdate.itemGroupID + ". This should be set up at start or appended to a old save on load.");
        }
        
    }

    private void UpdateTrackerTypeCount(TrackAction trackAction, int amountToAdd)
    {
        // An action outside the four cases falls to default and leaves every type total unchanged,
        // but UpdateTrackerType still forwards it to the group.
        switch(trackAction)
        {
            case TrackAction.Found:
                found += amountToAdd;
                break;
            case TrackAction.Produced:
                produce += amountToAdd;
                break;
            case TrackAction.Purchased:
                purchase += amountToAdd;
                break;
            case TrackAction.Reward:
                reward += amountToAdd;
                break;

            default:
                break;
        }
    }

    private void UpdateTrackerTypeDifferent(TrackAction trackAction)
    {
        switch (trackAction)
        {
            case TrackAction.Found:
                diffFound++;
                break;
            case TrackAction.Produced:
                diffProduce++;
                break;
            case TrackAction.Purchased:
                diffPurchase++;
                break;
            case TrackAction.Reward:
                diffReward++;
                break;

            default:
                break;
        }
    }
    #endregion


    #region DATA RETRIEVE
    // TYPE DATA RETRIVE //
    public float GetTrackerTypeCount(TrackAction countToGet)
    {
        switch (countToGet)
        {
            case TrackAction.Found:
                return found;
            case TrackAction.Produced:
                return produce;
            case TrackAction.Purchased:
                return purchase;
            case TrackAction.Reward:
                return reward;
            // An unlisted action reads as 0 instead of failing.
            default: return 0;
        }
    }

    public float GetTrackerTypeDifferentCount(TrackAction countToGet)
    {
        switch (countToGet)
        {
            case TrackAction.Found:
                return diffFound;
            case TrackAction.Produced:
                return diffProduce;
            case TrackAction.Purchased:
                return diffPurchase;
            case TrackAction.Reward:
                return diffReward;
            default: return 0;
        }
    }

    /// <summary>
    /// Counts group entries, not items or tracked amounts.
    /// </summary>
    public int GetNumberOfEntriesInType()
    {
        return trackGroupList.Count;
    }

    // GROUP DATA RETRIVE //
    public ScTrackerGroupSave GetTrackerGroupSave(ScItemData itemData)
    {
        if(trackGroupList.ContainsKey(itemData.itemGroupID))
        {
            return trackGroupList[itemData.itemGroupID];
        }
        else
        {
            Debug.LogWarning("K: You are requesting a tracker group save for: " + itemData.itemGroupID + "  that does not exist. This should be set up at start or appended to a old save on load.");
            // An unregistered group yields null after the warning, so callers have to check the
            // result before using it.
            return null;
        }
    }
    #endregion
}

[Serializable]
public class ScTrackerSingleSave
{
    #region DATA SETUP
    // CLASS VARIABLES //
    private string saveID;

    private float found;
    private float produced;
    private float purchased;
    private float reward;

    /// <summary>
    /// Marked [NonSerialized], so it is not meant to be written with the save and holds whatever
    /// ManageItemInSingleSave last assigned.
    /// </summary>
    [NonSerialized]
    public ScItemData itemDataRef;


    [JsonConstructor]
    private ScTrackerSingleSave()
    { }

    public ScTrackerSingleSave(string saveIDToSet)
    {
        saveID = saveIDToSet;
    }
    #endregion

    #region DATA MGMT
    // SAVES SETUP //
    public void ManageItemInSingleSave(ScItemData itemToManage)
    {
        itemDataRef = itemToManage;
    }

    // UPDATE //
    public void UpdateTrackerSingle(int amount, TrackAction trackerAction)
    {
        // Forwards unchanged, so calling the public UpdateTrackerSingleCount directly gives the
        // same result.
        UpdateTrackerSingleCount(amount, trackerAction);
    }

    // COUNT //
    public void UpdateTrackerSingleCount(int amountToAdd, TrackAction addedAction)
    {
        switch (addedAction)
        {
            case TrackAction.Found:
                found += amountToAdd;
                break;
            case TrackAction.Produced:
                produced += amountToAdd;
                break;
            case TrackAction.Purchased:
                purchased += amountToAdd;
                break;
            case TrackAction.Reward:
                reward += amountToAdd;
                break;

            default:
                break;
        }
    }

    // DATA RETRIVE //
    public float GetTrackerSingleCount(TrackAction countToGet)
    {
        switch (countToGet)
        {
            case TrackAction.Found:
                return found;
            case TrackAction.Produced:
                return produced;
            case TrackAction.Purchased:
                return purchased;
            case TrackAction.Reward:
                return reward;
            default: return 0;
        }
    }
    #endregion
}
