/*
 * Holds one NPC's saved progress: unlock and crew status, title and relationship indexes,
 * friendship level and points, gift, talk and date counters, walk schedule IDs, unlocked favorites
 * and observations, and per-key commentary progress. Only IDs and numbers are stored; SetNPCData,
 * run by the public constructor or after loading through the private JSON constructor, resolves
 * them to runtime objects, pushes the title and relationship into the NPC data and adds missing
 * commentary keys. Status methods move indexes forward with clamping and raise tracker and
 * notification calls, while counters gate gifts and dates until ResetDailyCount clears them.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class ScNPCSave
{
    private string npcSaveID;

    private bool unlocked;

    private bool onCrew;

    private int titleIndex;

    private int relationIndex;

    private string friendLvID;

    private float friendPts;

    private int casualTalkCount;

    private int giftsToday;

    private int giftsWk;

    private int giftBirthday;

    private int datesWk;

    private string currentWalkID;

    private string previousWalkID;

    private int courtshipCount;

    private List<string> favUnlocked = new List<string>();

    private List<int> observUnlocked = new List<int>();

    /// <summary>
    /// Maps each commentary save ID to the index of the next entry to show; AddCommentaryKeys seeds
    /// new keys at 0 and leaves existing progress alone.
    /// </summary>
    private Dictionary<string, int> commProgress = new Dictionary<string, int>();

    /// <summary>
    /// These three runtime references are marked NonSerialized and are filled only by SetNPCData.
    /// </summary>
    [System.NonSerialized]
    public ScNPCData npcData;

    [System.NonSerialized]
    private ScNPCManager npcManager;

    [System.NonSerialized]
    private ScNPCFriendshipLevel npcFriendLevel;

    /// <summary>
    /// Empty constructor for Json.NET; fields come from the saved JSON, and SetNPCData must run
    /// before any method that reads npcData, npcManager or npcFriendLevel.
    /// </summary>
    [JsonConstructor]
    private ScNPCSave()
    {

    }

    /// <summary>
    /// Starts a fresh save with zeroed counters and indexes, the starting friend level, crew
    /// membership only when the NPC is both unlocked at start and a crew member, and the first walk
    /// schedule if one exists, otherwise currentWalkID stays null.
    /// </summary>
    public ScNPCSave(ScNPCData npc)
    {
        npcSaveID = npc.saveID;
        titleIndex = 0;
        friendPts = 0;
        friendLvID = npc.GetStartFriendLevel().saveID;
        relationIndex = 0;
        unlocked = npc.UnlockedAtStart();
        onCrew = unlocked && npc.IsCrewMember();

        if (npc.GetFirstWalkSchedule() != null)
        {
            currentWalkID = npc.GetFirstWalkSchedule().saveID;
        }

        giftsToday = 0;
        giftsWk = 0;

        SetNPCData(npc);
    }

    /// <summary>
    /// Reapplies the stored title and relationship indexes to the NPC data, so it must run after
    /// those fields hold their final values.
    /// </summary>
    public void SetNPCData(ScNPCData dataToSet)
    {
        this.npcData = dataToSet;
        npcManager = ScGameManager.Instance.GetNPCManager();

        npcData.SetCrewTitle(titleIndex);
        npcData.SetRelationship(relationIndex);

        // check to unlock current npc's friend point pool
        npcFriendLevel = npcManager.GetNPCFriendLevel(friendLvID);

        // reset the friendpoints if we are not on crew and have friend points, and the current friendship level exceeds the lowest due to some update change
        // this extra check will reset the friendship status back to 0 if they are not crew
        // reason to have this is because now we add friendship pt penalties when rejecting items, this should be rest back to "Stranger"
        // if they are not crew because we have no way to gauge what their level currently is
        if (!onCrew && friendPts > 0)
        {
            // Points are zeroed for every non-crew NPC that has any, even when the level check
            // below changes nothing.
            friendPts = 0;

            ScNPCFriendshipLevel strangerStatus = npcManager.GetNPCFriendLevel("friendLv_3");

            // Only levels ranked above the stranger level are lowered to it.
            if (npcFriendLevel.GetFriendshipIndex() > strangerStatus.GetFriendshipIndex())
            {
                // only a friendship level above the "Stranger" level is reset
                friendLvID = strangerStatus.saveID;
                npcFriendLevel = strangerStatus;

                Debug.Log("K: Correcting friendship level for this npc back to Stranger: " + npcData.GetName());
            }
        }

        AddCommentaryKeys();
    }

    private void AddCommentaryKeys()
    {
        foreach (string key in npcData.GetCommentaryKeys())
        {
            if (commProgress.ContainsKey(key) == false)
            {
                commProgress.Add(key, 0);
            }
        }
    }

    #region "Get / Is" Property Methods
    public string GetNPCSaveID()
    {
        return npcSaveID;
    }

    public float GetFriendshipPts()
    {
        return friendPts;
    }

    public string GetFriendLvID()
    {
        return friendLvID;
    }

    public ScNPCFriendshipLevel GetNPCSaveFriendLevel()
    {
        return npcFriendLevel;
    }

    public int GetGiftWkCount()
    {
        return giftsWk;
    }

    public List<string> GetUnlockedFavorites()
    {
        return favUnlocked;
    }

    public List<int> GetUnlockedObservations()
    {
        return observUnlocked;
    }

    public bool IsUnlocked()
    {
        return unlocked;
    }

    public bool OnCrew()
    {
        return onCrew;
    }
    #endregion

    #region Change NPC Status Methods

    public void UnlockNPC()
    {
        unlocked = true;
    }

    public void JoinCrew()
    {
        onCrew = true;
        AdvanceTitle();
        AdvanceFriendshipStatus();
    }

    public void GetEngaged()
    {
        AdvanceFriendshipStatus();
        AdvanceRelationship();
    }

    public void GetMarried()
    {
        AdvanceFriendshipStatus();
        AdvanceRelationship();
    }

    public void AdvanceTitle()
    {
        // Clamping keeps the index on the last title: with three titles an index of 2 stays 2, and
        // the title is still reapplied.
        titleIndex = Mathf.Clamp(titleIndex + 1, 0, npcData.GetTitleCount() - 1);
        npcData.SetCrewTitle(titleIndex);
    }

    public void AdvanceRelationship()
    {
        // Same clamping as titles, so the relationship index stops at the last entry.
        relationIndex = Mathf.Clamp(relationIndex + 1, 0, npcData.GetRelationshipCount() - 1);
        npcData.SetRelationship(relationIndex);
    }

    public void AdvanceFriendshipStatus()
    {
        // The next index is clamped to the last friendship level, so at the top level it equals
        // the current index and the block below is skipped: no tracker call, notification or
        // gifts.
        int nextFLIndex = Mathf.Clamp(npcFriendLevel.GetFriendshipIndex() + 1, 0, npcManager.GetFriendshipLevelCount() - 1);

        if (nextFLIndex != npcFriendLevel.GetFriendshipIndex())
        {
            // A new friend level is available for this NPC
            npcFriendLevel = npcManager.GetNPCFriendLevelByIndex(nextFLIndex);
            friendLvID = npcFriendLevel.saveID;
            ScTrackerManager.Instance.NPCFriendshipIncrease(npcData, npcFriendLevel);

            // An unlock announcement keyed by the level's enum name takes precedence; only without
            // one do Acquaintance and GoodFriend get the plain friendship notification, and other
            // levels get neither.
            ScUnlockText ua = npcData.GetUnlockAnnouncement(npcFriendLevel.GetFriendshipEnum().ToString());

            if (ua != null)
            {
                ScNotificationManager.Instance.AddUnlockPopUp(npcData.GetPortrait(NPCPortrait.Photo), ua, true);
            }
            else if (npcFriendLevel.GetFriendshipEnum() == NPCFriendshipLevel.Acquaintance
                || npcFriendLevel.GetFriendshipEnum() == NPCFriendshipLevel.GoodFriend)
            {
                ScNotificationManager.Instance.AddNotificationFriendship(npcFriendLevel.GetFriendshipEnum(), npcData);
            }

            // Gifts for the new level are given whether or not a popup was shown.
            npcData.GiveFriendshipGifts(npcFriendLevel.GetFriendshipEnum());
        }
    }

    public void AdjustFriendshipPts(int pointsToAdjust)
    {
        // Points change only for crew members whose current level advances by points; otherwise
        // the call does nothing.
        if (onCrew && npcFriendLevel.UseFriendshipPtsToAdvance())
        {
            float originalFriendshipPts = friendPts;
            // Clamped to 0..max: with a max of 100, 95 points plus 10 becomes 100, so 5 points are
            // reported and percent is 1; a change that clamps to the old value reports nothing.
            friendPts = Mathf.Clamp(friendPts + pointsToAdjust, 0, npcManager.GetMaxFriendshipPoints());

            if (originalFriendshipPts != friendPts)
            {
                int pointsAdjusted = (int)(friendPts - originalFriendshipPts);
                ScTrackerManager.Instance.NPCFriendshipPoints(pointsAdjusted);
				float percent = friendPts / npcManager.GetMaxFriendshipPoints();
                npcManager.CheckForFriendshipStatusIncreases(this, percent);
            }
        }
    }

    public bool FavoriteGiftFound(ScItemData gift)
    {
        npcData.GetFavoriteItemIndex(gift);

        // Favorites are tracked by item group ID, so any item from an already found group returns
        // false.
        if (favUnlocked.Contains(gift.itemGroupID))
        {
            return false;
        }
        else
        {
            favUnlocked.Add(gift.itemGroupID);
            return true;
        }
    }

    public void ObservationFound(int index)
    {
        // A repeated index only logs a warning; the add below still runs, so the list can hold
        // that index more than once.
        for (int i = 0; i < observUnlocked.Count; i++)
        {
            if (observUnlocked[i] == index)
            {
                Debug.LogWarning("K: You are trying to unlock an observation that has already been unlocked");
            }
        }

        observUnlocked.Add(index);
    }

    public bool IsObservationUnlocked(int index)
    {
        return observUnlocked.Contains(index);
    }

    public bool CanGiveBirthdayGift()
    {
        if (giftBirthday < 1)
            return true;

        return false;
    }

    public bool CanGiveGiftToday()
    {
        if (giftsToday < 1)
            return true;

        return false;
    }

    public bool CanGiveGiftTheWeek()
    {
        // Two gifts per week: after UpdateGiftTotal runs twice giftsWk is 2, and this returns
        // false until ResetDailyCount(true) clears it.
        if (giftsWk < 2)
            return true;

        return false;
    }

    public bool CanAskOnDate()
    {
        if (datesWk < 1)
            return true;

        return false;
    }

    public void UpdateGiftTotal()
    {
        // One gift raises both counts, so CanGiveGiftToday and CanGiveGiftTheWeek both see it.
        giftsToday++;
        giftsWk++;
    }

    public void UpdateBirthdayGiftTotal()
    {
        giftBirthday++;
    }

    public int GetCasualDialogueCount()
    {
        return casualTalkCount;
    }

    public void UpdateCasualTalkCount()
    {
        casualTalkCount++;
    }

    /// <summary>
    /// Daily counters always clear; the weekly gift and date counts clear only when resetWeek is
    /// true.
    /// </summary>
    public void ResetDailyCount(bool resetWeek)
    {
        giftsToday = 0;
        giftBirthday = 0;
        casualTalkCount = 0;

        if (resetWeek)
        {
            giftsWk = 0;
            datesWk = 0;
        }
    }

    /// <summary>
    /// With a null currentWalkID, falls back to the first schedule and stores its ID so later calls
    /// take the normal path; returns null only when the NPC has no schedule at all.
    /// </summary>
    public ScWalkSchedule GetWalkSchedule()
    {
        if(currentWalkID != null)
        {
            return npcData.GetWalkSchedule(currentWalkID);
        }
        else
        {
            ScWalkSchedule lastSchedule = npcData.GetFirstWalkSchedule();

            if(lastSchedule != null)
            { 
                Debug.LogWarning("K: " + this.npcData.GetName() + " current walk schedule is null, but the npc does have walking paths. This should not happen. Defaulting to their starting schedule to prevent game from breaking but we should look at the sequence of events that caused this.");
                currentWalkID = lastSchedule.saveID;
                return lastSchedule;
            }
            else
            {
                return null;
            }
        }
    }

    public ScWalkSchedule GetPreviousWalkSchedule()
    {
        // Before any schedule change previousWalkID is null, so the current schedule is returned
        // instead.
        if(previousWalkID != null)
        {
            return npcData.GetWalkSchedule(previousWalkID);
        }
        else
        {
            return GetWalkSchedule();
        }
    }

    public void ChangeWalkingSchedule(string walkingPathID)
    {
        // The old current ID moves to previous before the new one is stored; two calls with the
        // same ID leave both equal.
        previousWalkID = currentWalkID;
        currentWalkID = walkingPathID;
    }

    public int GetCourtshipCount()
    {
        return courtshipCount;
    }

    public void SaveCourtshipRecord()
    {
        courtshipCount++;
        datesWk = 1; // this is no longer used but needs to be int because its used in old saves
    }

    /// <summary>
    /// Quest commentary IDs are tried first, in the manager's order, and daily ones only for crew
    /// members; the first key with an entry available wins, and null is returned if none has one.
    /// </summary>
    public ScGeneralText GetCommentary()
    {
        ScGeneralText commentary = null;
        List<string> questCommentaryIDs = npcManager.GetQuestCommentaryIDs();
        for (int q = 0; q < questCommentaryIDs.Count; q++)
        {
            commentary = GetAnyNewCommentary(questCommentaryIDs[q]);

            if (commentary != null)
            {
                return commentary;
            }
        }

        if (this.OnCrew() == true)
        {
            List<string> dailyCommentaryIDs = npcManager.GetDailyCommentaryIDs();
            for (int d = 0; d < dailyCommentaryIDs.Count; d++)
            {
                commentary = GetAnyNewCommentary(dailyCommentaryIDs[d]);

                if (commentary != null)
                {
                    return commentary;
                }
            }
        }

        return commentary;
    }

    /// <summary>
    /// Keys never added by AddCommentaryKeys give null. Returning an entry advances that key, so
    /// index 0 returns entry 0 and stores 1 for the next call.
    /// </summary>
    private ScGeneralText GetAnyNewCommentary(string saveID)
    {
        if (commProgress.ContainsKey(saveID))
        {
            int progressIndex = commProgress[saveID];
            ScGeneralText commentary = npcData.GetCommentary(saveID, progressIndex, onCrew);

            if (commentary != null)
            {
                commProgress[saveID]++;
                return commentary;
            }
        }

        return null;
    }
    #endregion
}
