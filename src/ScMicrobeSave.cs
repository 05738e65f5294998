/*
 * A serializable map from item group ID to that group's save. The no-argument constructor is
 * marked for Newtonsoft.Json to use when loading, and the other builds a new save from the sorted
 * microbe list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ScMicrobeSave
{
    private Dictionary<string, ScMicrobeGroupSave> microbeSaves = new Dictionary<string, ScMicrobeGroupSave>();

    [Newtonsoft.Json.JsonConstructor]
    public ScMicrobeSave()
    {
    }

    public ScMicrobeSave(List<ScItemData> microbeGroupList)
    {
        SetMicrobeDataRef(microbeGroupList);
    }

    /// <summary>
    /// Creates a group save only for IDs that are missing, so loaded progress is kept, then relinks
    /// item data for every group in the list. Groups in the save that are not in the list are left
    /// as they are.
    /// </summary>
    public void SetMicrobeDataRef(List<ScItemData> microbeGroupList)
    {
        for (int i = 0; i < microbeGroupList.Count; i++)
        {
            string groupID = microbeGroupList[i].itemGroupID;
            if (!microbeSaves.ContainsKey(groupID))
            {
                ScMicrobeGroupSave saveData = new ScMicrobeGroupSave(groupID);
                microbeSaves.Add(groupID, saveData);
            }
            microbeSaves[groupID].SetMicrobeDataRef(microbeGroupList[i]);
        }
    }

    /// <summary>
    /// Returns null for an unknown group ID.
    /// </summary>
    public ScMicrobeGroupSave GetMicrobeGroupSave(string microbeGroupID)
    {
        if (microbeSaves.ContainsKey(microbeGroupID))
        {
            return microbeSaves[microbeGroupID];
        }
        return null;
    }

    public Dictionary<string, ScMicrobeGroupSave> GetAllMicrobeGroupSaves()
    {
        // Returns the stored dictionary itself, so callers change the save directly.
        return microbeSaves;
    }

    /// <summary>
    /// True as soon as any group has a pending reward.
    /// </summary>
    public bool MicrobeRewardsPending()
    {
        foreach (ScMicrobeGroupSave microbeGroup in microbeSaves.Values)
        {
            if (microbeGroup.HasPendingRewards())
            {
                return true;
            }
        }
        return false;
    }
}
