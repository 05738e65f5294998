/*
 * Save record for one microbe group that tracks reward IDs as pending or claimed.
 * SetNewPendingGoal sets the current goal, and PendingGoalComplete queues that goal's saveID.
 * GetCompleteGoalID returns the oldest queued ID, and MicrobePendingRewardClaimed moves an ID to
 * the claimed list. itemData and activeRewardCounter are runtime references excluded from
 * serialization.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;


[System.Serializable]
public class ScMicrobeGroupSave {
    private string microbeGroupID;
    private List<string> claimedRewards = new List<string>();
    private List<string> pendingRewards = new List<string>();
    [System.NonSerialized]
    public ScItemData itemData;
    [System.NonSerialized]
    public ScMicrobeCounterData activeRewardCounter;

    /// <summary>
    /// Parameterless constructor marked for Newtonsoft when loading saves.
    /// </summary>
    [JsonConstructor]
    public ScMicrobeGroupSave() { }

    public ScMicrobeGroupSave(string microbeSaveID) {
        this.microbeGroupID = microbeSaveID;
    }

    public void SetMicrobeDataRef(ScItemData microbeDataToSet) {
        this.itemData = microbeDataToSet;
    }

    public bool RewardAlreadyEarned(string rewardToCheck) {
        return (pendingRewards.Contains(rewardToCheck) || claimedRewards.Contains(rewardToCheck));
    }

    public void PendingGoalComplete() {
        // With no active goal, nothing is queued.
        if(activeRewardCounter != null) {
            pendingRewards.Add(activeRewardCounter.saveID);
        }
    }
    public void SetNewPendingGoal(ScMicrobeCounterData goalToReach) {
        this.activeRewardCounter = goalToReach;
    }

    public ScMicrobeCounterData GetMicrobePendingGoal() {
        return activeRewardCounter;
    }

    public string GetCompleteGoalID() {
        // Index 0 is the earliest goal added to pending. An empty string means nothing is waiting.
        if(pendingRewards.Count > 0)
            return pendingRewards[0];

        return string.Empty;
    }

    public void MicrobePendingRewardClaimed(string rewardId) {
        pendingRewards.Remove(rewardId);
        claimedRewards.Add(rewardId);
    }


    public bool HasPendingRewards() {
        return (pendingRewards.Count > 0);
    }

}
