/*
 * Per-group save record for item tracking. It holds a dictionary of per-item single saves keyed by
 * saveID, a running total for each TrackAction, and a count of how many distinct items each action
 * has reached. An item must be registered through ManageItemInGroupSave before UpdateTrackerGroup
 * counts it; otherwise the update is logged and dropped. The fields are private, so they are
 * serialized only by a resolver that includes non-public members, such as ScSaveJsonResolver.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class ScTrackerGroupSave
{
    string groupID;
    float found;
    float diffFound;
    float produced;
    float diffProduced;
    float purchased;
    float diffPurchased;
    float reward;
    float diffReward;

    /// <summary>
    /// Keyed by ScItemData.saveID; each entry holds that item's per-action counts, read through
    /// GetTrackerSingleCount.
    /// </summary>
    Dictionary<string,ScTrackerSingleSave> trackSingList = new Dictionary<string, ScTrackerSingleSave>();

    /// <summary>
    /// Parameterless constructor for Json.NET; the field initializer supplies an empty dictionary
    /// before deserialization runs.
    /// </summary>
    [JsonConstructor]
    private ScTrackerGroupSave () { }
    public ScTrackerGroupSave (string groupIDToSet)
    {
        groupID = groupIDToSet;
    }

    /// <summary>
    /// Creates a single save only the first time a saveID appears, then passes the item data to
    /// that entry whether it is new or existing, so repeat calls never duplicate entries.
    /// </summary>
    public void ManageItemInGroupSave (ScItemData itemData)
    {
        if (trackSingList.ContainsKey(itemData.saveID) == false)
        {
            // new item needs to be set up
            ScTrackerSingleSave newTrackSingSave = new ScTrackerSingleSave(itemData.saveID);
            trackSingList.Add(itemData.saveID, newTrackSingSave);
        }
        trackSingList[itemData.saveID].ManageItemInSingleSave(itemData);
    }

    public void UpdateTrackerGroup (ScItemData itemToUpdate, int amount, TrackAction trackerAction)
    {
        if (trackSingList.ContainsKey(itemToUpdate.saveID) == true)
        {
            // This check must run before UpdateTrackerSingle below: a zero count still means the
            // item is new for this action, so the distinct counter rises once. Example: item A has
            // found 0 and an update of 3 adds 1 to diffFound and 3 to found; a later update of 2
            // adds only 2 to found.
            if (trackSingList[itemToUpdate.saveID].GetTrackerSingleCount(trackerAction) == 0)
            {
                UpdateTrackerGroupDifferent(trackerAction);
            }
            
            UpdateTrackerGroupCount(trackerAction, amount);
            trackSingList[itemToUpdate.saveID].UpdateTrackerSingle(amount, trackerAction);
        }
        else
        {
            Debug.LogWarning("K: You are trying to track a item that does not have a tracker single save set up. It needs to be added at start or updated on load.");
        }
        
    }

    /// <summary>
    /// Totals are floats although amounts arrive as ints; any action other than the four listed is
    /// ignored.
    /// </summary>
    private void UpdateTrackerGroupCount (TrackAction trackAction, int amountToAdd)
    {
        switch (trackAction)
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

    private void UpdateTrackerGroupDifferent (TrackAction trackAction)
    {
        switch (trackAction)
        {
            case TrackAction.Found:
                diffFound++;
                break;
            case TrackAction.Produced:
                diffProduced++;
                break;
            case TrackAction.Purchased:
                diffPurchased++;
                break;
            case TrackAction.Reward:
                diffReward++;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Running total for one action across all items in the group; an unlisted action returns 0.
    /// </summary>
    public float GetTrackerGroupCount (TrackAction countToGet)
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
            default:
                return 0;
        }
    }

    /// <summary>
    /// Number of distinct items that have been tracked at least once for the action; an unlisted
    /// action returns 0.
    /// </summary>
    public float GetTrackerGroupDifferentCount (TrackAction countToGet)
    {
        switch (countToGet)
        {
            case TrackAction.Found:
                return diffFound;
            case TrackAction.Produced:
                return diffProduced;
            case TrackAction.Purchased:
                return diffPurchased;
            case TrackAction.Reward:
                return diffReward;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Counts registered items, including items never tracked for any action.
    /// </summary>
    public int GetNumberOfEntriesInGroup()
    {
        return trackSingList.Count;
    }

    /// <summary>
    /// Returns null with a warning for unregistered items, so callers must check the result.
    /// </summary>
    public ScTrackerSingleSave GetTrackerSingleSave (ScItemData itemData)
    {
        if (trackSingList.ContainsKey(itemData.saveID) == true)
        {
            return trackSingList[itemData.saveID];
        }
        else
        {
            Debug.LogWarning("K: You are requesting a tracker single save for: " + itemData.saveID + "  that does not exist. This should be set up at start or appended to a old save on load.");
            return null;
        }
    }

    /// <summary>
    /// Prefers an entry whose referenced item has quality 0 and variety 0, and the last such entry
    /// enumerated wins. With no match, the second loop keeps only the final value, so the result is
    /// the last entry in enumeration order. An empty group returns null.
    /// </summary>
    public ScTrackerSingleSave GetAnyItemInGroup()
    {
        ScTrackerSingleSave singleToReturn = null;

        foreach (ScTrackerSingleSave item in trackSingList.Values)
        {
            if (item.itemDataRef.itemQuality == 0 && item.itemDataRef.itemVariety == 0)
            {
                singleToReturn = item;
            }
        }
        if (singleToReturn == null)
        {
            foreach (ScTrackerSingleSave item in trackSingList.Values)
            {
                singleToReturn = item;
            }
        }

        return singleToReturn;
    }
}
