/*
 * Holds one NPC's authored settings as a Unity asset and builds a runtime cache of its localized
 * text. BuildText must run before the text getters. It fetches the NPC's text by save ID, copies
 * name, first title, first relationship and announcements, applies a custom name if one is set,
 * and groups dialogue and commentary lines by key. Each dialogue group serves either a random line
 * or a daily line that advances whenever RefreshDailyDialogue runs. The other methods answer
 * lookups over the serialized arrays: gift preference, walk schedules, animation overrides per
 * mode, per-state rules and shuffled quest requests.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "STA/NPC/New NPC")]
public class ScNPCData : ScSaveIDData
{
    [Header("NPC Properties")]
    [SerializeField] private GameObject npcPrefab; 
    [SerializeField] private GameObject npcPrefabVariant;
    [SerializeField] private CustomNames useCustomName;
    [SerializeField] private Sprite portraitPhoto;
    [SerializeField] private Sprite portraitPhotoCrop;
    [SerializeField] private Sprite portraitNeutral;
    [SerializeField] private Sprite portraitHappy;
    [SerializeField] private Sprite portraitSad;
    [SerializeField] private Sprite portraitAngry;
    [SerializeField] private Sprite portraitConfused;
    [SerializeField] private Sprite portraitStressed;
    [SerializeField] private Sprite portraitRomanced;
    [SerializeField] private Sprite housingSprite;
    [SerializeField] private bool hasLockedRoom;
    [SerializeField] int deckLocated;
    /// <summary>
    /// Inspector limits keep the birthday day within 1–28 and its quarter within 1–4.
    /// </summary>
    [Range(1, 28)][SerializeField] int birthday;
    [Range(1, 4)] [SerializeField] int birthdayQuarter;
    [SerializeField] private bool unlockedAtStart;
    [SerializeField] private bool crewMember;
    [SerializeField] private bool canAcceptGifts;
    [SerializeField] private bool single;
    [Tooltip("Friendship level ID can be found on the NPC Manager in the Persisitent Scene. On the ScNPCManager script drop down Friendship Levels and look at the ids of the levels. These never change. This way array order or enum name can be altered without effecting the users save.")]
    [SerializeField] private ScNPCFriendshipLevel startFriendLevel;
    /// <summary>
    /// The four preference arrays are searched by GetGiftLevel in love, like, neutral, dislike
    /// order; the love array also serves as the favourites list.
    /// </summary>
    [SerializeField] private ScItemData[] itemsLoveOverride;
    [SerializeField] private ScItemData[] itemsLikeOverride;
    [SerializeField] private ScItemData[] itemsNeutralOverride;
    [SerializeField] private ScItemData[] itemsDislikeOverride;
    [SerializeField] private ScNPCSpecialtyItem[] specialtyItems;
    [SerializeField] private ScCourtshipData[] courtshipOptions;
    [SerializeField] private ScNPCFriendshipGifts[] friendshipGifts;
    [SerializeField] private ScNPCModeAnimOverride[] npcModeAnimOverride;
    [Header("THE FIRST WALK SCHEDULE IN LIST IS STARTING SCHEDULE")]
    [SerializeField] private string familyScheduleID;
    [SerializeField] private ScSpecialObjData familySpecialObj;
    [SerializeField] private ScWalkSchedule[] walkSchedules;
    [SerializeField] private ScFloatVariable npcWalkSpeed;
    [SerializeField] private NPCState[] statesWithoutCollision;
    [SerializeField] private ScNPCStateLimitDirection[] statesLimitDirection;
    [Header("TERTIARY QUEST INFO")]
    [SerializeField] ScItemAmountRange[] itemsCanRequest;
    [SerializeField] ScMicrobeAmountRange[] microbesCanRequest;
    [Header("EVENTS")]
    [SerializeField] ScEvFriendCardTableData eventFriendCardTable;

    //Cache
    ScNPCText npcText;
    /// <summary>
    /// These cached strings are filled by BuildText and rewritten by OverwriteName; they stay null
    /// until text is found.
    /// </summary>
    string npcName;
    string crewTitle;
    string relationship;
    string birthAnnounce;
    /// <summary>
    /// Starts as an empty array so GetObservationCount returns 0 before BuildText. BuildText may
    /// later assign null from the text data, which is why the count checks for null.
    /// </summary>
    string[] observations = new string[0];
    ScUnlockText[] unlockText;
    /// <summary>
    /// Maps a dialogue key to every line sharing that key; the two commentary maps keep each key's
    /// lines in source order.
    /// </summary>
    Dictionary<string, ScNPCDialogueGroup> dialogueDictionary;
    Dictionary<string, List<ScGeneralText>> commentaryDict;
    Dictionary<string, List<ScGeneralText>> nonCrewCommentaryDict;

    public string GetName()
    {
        return npcName;
    }
    public GameObject GetNPCPrefab()
    {
        return npcPrefab;
    }
    public bool IsCrewMember()
    {
        return crewMember;
    }
    public int GetBirthday()
    {
        return birthday;
    }
    public int GetBirthdayQuarter()
    {
        return birthdayQuarter;
    }
    public Sprite GetHouseSprite()
    {
        return housingSprite;
    }
    public bool HasLockedRoom()
    {
        return hasLockedRoom;
    }
    public int GetDeckLocated()
    {
        return deckLocated;
    }
    public bool CanAcceptGifts()
    {
        return canAcceptGifts;
    }
    public bool UnlockedAtStart()
    {
        return unlockedAtStart;
    }
    public float GetWalkingSpeed()
    {
        // Reads the shared float asset's current value on each call rather than caching it.
        return npcWalkSpeed.floatValue;
    }
    public bool IsSingle()
    {
        return single;
    }
    public string GetBirthdayAnnouncement()
    {
        return birthAnnounce;
    }
    public ScItemData[] GetFavoriteItems()
    {
        return itemsLoveOverride;
    }
    public string GetObservation(int count)
    {
        // No bounds check here: count must be below GetObservationCount.
        return observations[count];
    }
    public string GetTitle()
    {
        return crewTitle;
    }
    public int GetTitleCount()
    {
        return npcText.Titles.Length;
    }
    public void SetRelationship(int index)
    {
        // Index must be within RelationshipStatus; GetRelationshipCount gives the upper bound.
        relationship = npcText.RelationshipStatus[index];
    }
    public string GetRelationship()
    {
        return relationship;
    }
    public int GetRelationshipCount()
    {
        return npcText.RelationshipStatus.Length;
    }
    public ScNPCFriendshipLevel GetStartFriendLevel()
    {
        return startFriendLevel;
    }
    public ScCourtshipData[] GetCourtshipOptions()
    {
        return courtshipOptions;
    }

    //###########################  METHODS ########################

    public override string GetSaveIDPrefix()
    {
        // Assigns the inherited saveIDPrefix field before returning it.
        saveIDPrefix = "npc_";
        return saveIDPrefix;
    }
    public void BuildText()
    {
        npcText = ScLocalizationManager.Instance.GetNPCText(saveID);
        // Each call replaces all three dictionaries with empty ones, so building again does not
        // add duplicate lines. If no text exists for saveID, they stay empty and the cached
        // strings keep their earlier values.
        dialogueDictionary = new Dictionary<string, ScNPCDialogueGroup>();
        commentaryDict = new Dictionary<string, List<ScGeneralText>>();
        nonCrewCommentaryDict = new Dictionary<string, List<ScGeneralText>>();
        if (npcText != null)
        {
            npcName = npcText.Name;
            // Titles and RelationshipStatus need at least one entry, since index 0 is the default
            // until SetCrewTitle or SetRelationship picks another.
            crewTitle = npcText.Titles[0];
            birthAnnounce = npcText.BirthdayAnnouncement;
            relationship = npcText.RelationshipStatus[0];
            observations = npcText.Observations;
            unlockText = npcText.UnlockAnnouncements;
            
            // The custom name is applied after the announcements are cached, because OverwriteName
            // rewrites birthAnnounce and unlockText from the source text.
            if(useCustomName != CustomNames.None)
            {
                OverwriteName(ScPlayerStats.Instance.GetCustomName(useCustomName));
            }

            // Lines are grouped by key in order: keys Hello, Hello, Bye give two groups, Hello
            // holding two lines and Bye one. Every group created here therefore holds at least one
            // line.
            ScGeneralText[] diaFull = npcText.Dialogue;
            for (int i = 0; i < diaFull.Length; i++)
            {
                string diaKey = diaFull[i].Key;
                if (dialogueDictionary.ContainsKey(diaKey) == true)
                {
                    dialogueDictionary[diaKey].AddDialogue(diaFull[i]);
                }
                else
                {
                    ScNPCDialogueGroup newGroup = new ScNPCDialogueGroup();
                    newGroup.AddDialogue(diaFull[i]);
                    dialogueDictionary.Add(diaKey, newGroup);
                }
            }
            // Runs straight after grouping so every group has a daily index before
            // GetDailyDialogue is called.
            RefreshDailyDialogue();

            if (npcText.Commentary != null)
            {
                // Source order matters here because GetCommentary uses a progress number as the
                // list index.
                ScGeneralText[] commFull = npcText.Commentary;
                for (int i = 0; i < commFull.Length; i++)
                {
                    string commKey = commFull[i].Key;
                    if (commentaryDict.ContainsKey(commKey) == true)
                    {
                        commentaryDict[commKey].Add(commFull[i]);
                    }
                    else
                    {
                        List<ScGeneralText> newListStart = new List<ScGeneralText>();
                        newListStart.Add(commFull[i]);
                        List<ScGeneralText> newList = newListStart;
                        commentaryDict.Add(commKey, newList);
                    }
                }
            }
            
            if(npcText.NonCrewCommentary != null)
            {
                ScGeneralText[] commFull = npcText.NonCrewCommentary;
                for (int i = 0; i < commFull.Length; i++)
                {
                    string commKey = commFull[i].Key;
                    if (nonCrewCommentaryDict.ContainsKey(commKey) == true)
                    {
                        nonCrewCommentaryDict[commKey].Add(commFull[i]);
                    }
                    else
                    {
                        List<ScGeneralText> newListStart = new List<ScGeneralText>();
                        newListStart.Add(commFull[i]);
                        List<ScGeneralText> newList = newListStart;
                        nonCrewCommentaryDict.Add(commKey, newList);
                    }
                }
            }
        }
    }
    public void OverwriteName(string newName)
    {
        npcName = newName;
        // Substitutes the $npcName placeholder using the untouched text in npcText rather than
        // birthAnnounce, so a later rename still finds the placeholder.
        string newText = npcText.BirthdayAnnouncement.Replace("$npcName",npcName);
        birthAnnounce = newText;
        if(unlockText != null)
        {
            // Fresh ScUnlockText objects are built from npcText.UnlockAnnouncements, leaving the
            // source entries with their placeholders for later renames.
            ScUnlockText[] newUnlockText = new ScUnlockText[unlockText.Length];
            for (int i = 0; i < unlockText.Length; i++)
            {
                ScUnlockText unlockText = npcText.UnlockAnnouncements[i];
                ScUnlockText newUnlockProcessed = new ScUnlockText(unlockText.UnlockKey, unlockText.UnlockHeader, unlockText.UnlockTitle, unlockText.UnlockSubTitle, unlockText.UnlockSubImage, unlockText.UnlockBody);
                string newTitleText = newUnlockProcessed.UnlockTitle.Replace("$npcName", npcName);
                string newSubText = newUnlockProcessed.UnlockSubTitle.Replace("$npcName",npcName);
                string newBodyText = newUnlockProcessed.UnlockBody.Replace("$npcName", npcName);
                newUnlockProcessed.UnlockTitle = newTitleText;
                newUnlockProcessed.UnlockSubTitle = newSubText;
                newUnlockProcessed.UnlockBody = newBodyText;
                newUnlockText[i] = newUnlockProcessed;
            }
            unlockText = newUnlockText;
        }

    }
    public void SetCrewTitle(int index)
    {
        // An index past the end falls back to the last title with a warning: with three titles,
        // index 5 gives Titles[2].
        if(index > npcText.Titles.Length - 1)
        {
            crewTitle = npcText.Titles[npcText.Titles.Length - 1];
            Debug.LogWarning("K: Setting a crew title by index outside of the range of titles: " + this.name + " " + index);
            return;
        }
        crewTitle = npcText.Titles[index];
    }
    public GameObject GetNPCPrefabVariant()
    {
        // With no variant assigned, the base prefab is returned so callers still get an object to
        // spawn.
        if (npcPrefabVariant == null)
        {
            Debug.LogWarning("K: Requesting a npc prefab variant that does not exist." + this.name);
            return npcPrefab;
        }
        return npcPrefabVariant;
    }
    public Sprite GetPortrait(NPCPortrait portraitExpression)
    {
        // Any expression without its own case falls back to the neutral portrait.
        switch (portraitExpression)
        {
            case NPCPortrait.Neutral: return portraitNeutral;
            case NPCPortrait.Photo: return portraitPhoto;
            case NPCPortrait.PhotoCrop: return portraitPhotoCrop;
            case NPCPortrait.Happy: return portraitHappy;
            case NPCPortrait.Sad: return portraitSad;
            case NPCPortrait.Angry: return portraitAngry;
            case NPCPortrait.Confused: return portraitConfused;
            case NPCPortrait.Stressed: return portraitStressed;
            case NPCPortrait.Romanced: return portraitRomanced;
            default: return portraitNeutral;
        }
    }
    public int GetObservationCount()
    {
        if(observations != null)
        {
            return observations.Length;
        }
        return 0;
    }
    public void GiveFriendshipGifts(NPCFriendshipLevel newFriendLevelReached)
    {
        if(friendshipGifts == null || friendshipGifts.Length == 0)
        {
            return;
        }
        // Every entry whose level matches is granted, so several gift entries for one level all
        // fire together.
        for (int i = 0; i < friendshipGifts.Length; i++)
        {
            if(friendshipGifts[i].GetFriendshipLevel() == newFriendLevelReached)
            {
                friendshipGifts[i].GiveFriendshipGifts();
            }
        }
    }
    public int GetItemFavoritesCount()
    {
        if(itemsLoveOverride == null || itemsLoveOverride.Length == 0)
        {
            return 0;
        }
        return itemsLoveOverride.Length;
    }
    public int GetFavoriteItemIndex(ScItemData item)
    {
        // Matches by reference and returns -1 when the item is not among the favourites.
        return System.Array.FindIndex(itemsLoveOverride, itemFav => itemFav == item);
    }
    public ScItemData GetFavoriteItem(int count)
    {
        // Unity's truth test treats an empty or destroyed slot as false, so a placeholder from the
        // item database is returned in its place.
        if(!itemsLoveOverride[count])
        {
            return ScItemDatabase.Instance.GetMissingData("npc special item");
        }
        return itemsLoveOverride[count];
    }
    public ScNPCSpecialtyItem CheckForSpecialtyItem(ScItemData item)
    {
        // Returns the first specialty entry whose item matches, or null when none does.
        for (int i = 0; i < specialtyItems.Length; i++)
        {
            if(specialtyItems[i].SpecialItem() == item)
            {
                return specialtyItems[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Matches by itemGroupID, and the first list that contains the group wins. A group listed as
    /// both loved and disliked is therefore loved. A group in no list gets the item's own
    /// defaultGiftLevel.
    /// </summary>
    public GiftLevel GetGiftLevel(ScItemData itemData)
    {
        //Start with loved
        for (int i = 0; i < itemsLoveOverride.Length; i++)
        {
            if(itemsLoveOverride[i].itemGroupID == itemData.itemGroupID)
            {
                return GiftLevel.GiftLove;
            }
        }
        for (int i = 0; i < itemsLikeOverride.Length; i++)
        {
            if (itemsLikeOverride[i].itemGroupID == itemData.itemGroupID)
            {
                return GiftLevel.GiftLike;
            }
        }
        for (int i = 0; i < itemsNeutralOverride.Length; i++)
        {
            if (itemsNeutralOverride[i].itemGroupID == itemData.itemGroupID)
            {
                return GiftLevel.GiftNeutral;
            }
        }
        for (int i = 0; i < itemsDislikeOverride.Length; i++)
        {
            if (itemsDislikeOverride[i].itemGroupID == itemData.itemGroupID)
            {
                return GiftLevel.GiftDislike;
            }
        }
        return itemData.defaultGiftLevel;
    }
    /// <summary>
    /// Advances every group's daily index, so each key's daily line moves on by one together.
    /// </summary>
    public void RefreshDailyDialogue()
    {
        foreach (string key in dialogueDictionary.Keys)
        {
            dialogueDictionary[key].RefreshDailyIndex();
        }
    }
    /// <summary>
    /// Returns a random line for the key, or null with a warning when the key has no group.
    /// </summary>
    public ScGeneralText GetDialogue(string key)
    {
        if(dialogueDictionary.ContainsKey(key))
        {
            return dialogueDictionary[key].GetRandomText();
        }
        Debug.LogWarning("The npc text you are requesting is not in the NPC's JSON: " + key);
        return null;
    }
    /// <summary>
    /// Same lookup as GetDialogue but serves the group's daily line and returns null without a
    /// warning.
    /// </summary>
    public ScGeneralText GetDailyDialogue(string key)
    {
        if (dialogueDictionary.ContainsKey(key))
        {
            return dialogueDictionary[key].GetDailyText();
        }
        return null;
    }
    /// <summary>
    /// A birthday overrides the gift level. Otherwise the enum name is the key, so
    /// GiftLevel.GiftLike looks up "GiftLike".
    /// </summary>
    public ScGeneralText GetGiftDialogue(bool isBirthday, GiftLevel giftLv)
    {
        if(isBirthday)
        {
            return GetDialogue("GiftBirthday");
        }
        return GetDialogue(giftLv.ToString());
    }
    /// <summary>
    /// Takes one random line from each in-progress upgrade whose saveID has a dialogue group, then
    /// picks one of those uniformly. With three upgrades, two having dialogue, one of two lines is
    /// returned; with none, null.
    /// </summary>
    public ScGeneralText GetUpgradeDialogue(List<ScUpgradeSave> upgradesInProgress)
    {
        List<ScGeneralText> upgradeDias = new List<ScGeneralText>();
        for (int i = 0; i < upgradesInProgress.Count; i++)
        {
            string upSaveKey = upgradesInProgress[i].upgradeData.saveID;
            if (dialogueDictionary.ContainsKey(upSaveKey) == true)
            {
                upgradeDias.Add(dialogueDictionary[upSaveKey].GetRandomText());
            }
        }
        if (upgradeDias.Count > 0)
        {
            return upgradeDias[Random.Range(0, upgradeDias.Count)];
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Crew keys come first, then non-crew keys; a key present in both maps appears twice.
    /// </summary>
    public List<string> GetCommentaryKeys()
    {
        List<string> allKeys = new List<string>();
        foreach (var key in commentaryDict.Keys)
        {
            allKeys.Add(key);
        }
        foreach (var key in nonCrewCommentaryDict.Keys)
        {
            allKeys.Add(key);
        }

        return allKeys;
    }
    /// <summary>
    /// progress indexes the key's ordered lines. With two lines, progress 0 and 1 return them and 2
    /// returns null, as does an unknown key. onCrew selects which map is read.
    /// </summary>
    public ScGeneralText GetCommentary(string key, int progress, bool onCrew)
    {
        if (onCrew)
        {
            if (commentaryDict.ContainsKey(key))
            {
                if (progress < commentaryDict[key].Count)
                {
                    return commentaryDict[key][progress];
                }
                return null;
            }
            return null;
        }
        else
        {
            if (nonCrewCommentaryDict.ContainsKey(key))
            {
                if (progress < nonCrewCommentaryDict[key].Count)
                {
                    return nonCrewCommentaryDict[key][progress];
                }
                return null;
            }
            return null;
        }
    }
    /// <summary>
    /// Returns the first announcement whose UnlockKey matches, or null.
    /// </summary>
    public ScUnlockText GetUnlockAnnouncement(string keyUnlock)
    {
        for (int i = 0; i < unlockText.Length; i++)
        {
            if(unlockText[i].UnlockKey == keyUnlock)
            {
                return unlockText[i];
            }
        }
        return null;
    }
    public AnimatorOverrideController GetNPCModeOverrideController(NPCMode npcModeToGet)
    {
        // Logs an error when no override is set; each NPC needs at least a standard one.
        if(npcModeAnimOverride == null || npcModeAnimOverride.Length < 1)
        {
            Debug.LogError("K: " + npcName + " does not have any animation override controller. Each NPC must have at least one standard animation override controller set.");
        }
        // The first entry for the requested mode wins. A missing mode falls back to the first
        // entry with a warning.
        for (int i = 0; i < npcModeAnimOverride.Length; i++)
        {
            if(npcModeAnimOverride[i].GetNPCMode() == npcModeToGet)
            {
                return npcModeAnimOverride[i].GetAnimOverrideControl();
            }
        }
        Debug.LogWarning("K: " + npcName + " is missing an animation override controller for this mode: " + npcModeToGet.ToString() + " Please add a new animation override controller to their NPC Data file under npcModeAnimOverride.");
        return npcModeAnimOverride[0].GetAnimOverrideControl();    
    }
    /// <summary>
    /// An unknown slug falls back to the first schedule with a warning; null is returned only when
    /// no schedules exist.
    /// </summary>
    public ScWalkSchedule GetWalkSchedule(string walkScheduleSlug)
    {
        if(walkSchedules != null && walkSchedules.Length != 0)
        {
            for (int i = 0; i < walkSchedules.Length; i++)
            {
                if (walkSchedules[i].saveID == walkScheduleSlug)
                {
                    return walkSchedules[i];
                }
            }
            Debug.LogWarning(this.name + "'s walk schedule was not found. Open " + this.name + "'s NPC Data file and add: " + walkScheduleSlug + " schedule to the walking schedules array field.");
            return walkSchedules[0];
        }
        Debug.LogWarning(this.name + "does not have any walking schedules. To add one open " + this.name + "'s data file and add a walking schedule to the array field");
        return null;

    }
    /// <summary>
    /// Unlike GetWalkSchedule there is no fallback: an unmatched familyScheduleID returns null with
    /// a warning.
    /// </summary>
    public ScWalkSchedule GetFamilySchedule()
    {
        if (walkSchedules != null && walkSchedules.Length != 0)
        {
            for (int i = 0; i < walkSchedules.Length; i++)
            {
                if (walkSchedules[i].saveID == familyScheduleID)
                {
                    return walkSchedules[i];
                }
            }
            
        }
        Debug.LogWarning(this.name + "does not have a family schedule. To add one open " + this.name + "'s data file and add the save id of the schedule in the family schedule ID field AND add the walking schedule to the array field");
        return null;

    }
    public ScSpecialObjData GetFamilySpecialObj()
    {
        return familySpecialObj;
    }
    public ScWalkSchedule GetFirstWalkSchedule()
    {
        if (walkSchedules != null && walkSchedules.Length != 0)
        {
            return walkSchedules[0];
        }
        return null;
    }
    public bool IsCollisionOffForState(NPCState newState)
    {
        for (int i = 0; i < statesWithoutCollision.Length; i++)
        {
            if(newState == statesWithoutCollision[i])
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the limited direction's enum value as an int, or -1 when the state has no limit.
    /// </summary>
    public int GetDirectionLimitForState(NPCState newState)
    {
        for (int i = 0; i < statesLimitDirection.Length; i++)
        {
            if(newState == statesLimitDirection[i].GetNPCState())
            {
                return (int)statesLimitDirection[i].GetLimitedDirection();
            }
        }
        return -1;
    }
    /// <summary>
    /// Fisher–Yates shuffle; copy holds the same array as itemsCanRequest, so the field itself is
    /// reordered. Random.Range with ints excludes the upper bound, so rnd lies in 0..i: for length
    /// 3, i=2 swaps with 0–2, then i=1 with 0–1.
    /// </summary>
    public ScItemAmountRange[] ShuffleQuestRequestItemsList()
    {
        ScItemAmountRange[] copy = itemsCanRequest;
        if (copy.Length > 0)
        {
            for (int i = copy.Length - 1; i > 0; i--)
            {
                int rnd = UnityEngine.Random.Range(0, i + 1);
                ScItemAmountRange value = copy[i];
                copy[i] = copy[rnd];
                copy[rnd] = value;
            }
        }
        return copy;
    }
    /// <summary>
    /// Same in-place shuffle as the item list, applied to microbesCanRequest.
    /// </summary>
    public ScMicrobeAmountRange[] ShuffleQuestRequestMicrobeList()
    {
        ScMicrobeAmountRange[] copy = microbesCanRequest;
        if (copy.Length > 0)
        {
            for (int i = copy.Length - 1; i > 0; i--)
            {
                int rnd = UnityEngine.Random.Range(0, i + 1);
                ScMicrobeAmountRange value = copy[i];
                copy[i] = copy[rnd];
                copy[rnd] = value;
            }
        }
        return copy;
    }
    /// <summary>
    /// Returns the tertiary quest text whose QuestKey matches, or null with an error.
    /// </summary>
    public ScQuestText GetQuestTimeText(string questID)
    {
        for (int i = 0; i < npcText.QuestTertiaryText.Length; i++)
        {
            if(npcText.QuestTertiaryText[i].QuestKey == questID)
            {
                return npcText.QuestTertiaryText[i];
            }
        }
        Debug.LogError("You are requesting quest text for a timed quest that has not been set up for this npc: " + npcName + questID);
        return null;
    }
    /// <summary>
    /// Returns null with a warning when no friendship card table is assigned; otherwise the table
    /// picks the card for the level.
    /// </summary>
    public ScItemData GetFriendshipCardForEvent(NPCFriendshipLevel friendLevel)
    {
        if(eventFriendCardTable == null)
        {
            Debug.LogWarning("K: YOu are requesting a friendship card from an npc that is not set up for the friendship day event. Add a friendship card table to this npc: " + this.name);
            return null;
        }
        return eventFriendCardTable.GetFriendshipCardForNPC(friendLevel);
    }
}
/// <summary>
/// Lines sharing one dialogue key, plus the index of the line currently served as the daily one.
/// </summary>
[System.Serializable]
public class ScNPCDialogueGroup
{
    List<ScGeneralText> dialoguesInGroup = new List<ScGeneralText>();
    /// <summary>
    /// -1 means no daily line has been chosen yet; RefreshDailyIndex replaces it on its first call.
    /// </summary>
    public int dailyIndex = -1;

    public void AddDialogue(ScGeneralText dialogueToAdd)
    {
        dialoguesInGroup.Add(dialogueToAdd);
    }
    public ScGeneralText GetRandomText()
    {
        // The int overload of Random.Range excludes its upper bound, so the index is 0..Count-1.
        int rndIndex = Random.Range(0, dialoguesInGroup.Count);
        return dialoguesInGroup[rndIndex];
    }
    public ScGeneralText GetDailyText()
    {
        return dialoguesInGroup[dailyIndex];
    }
    /// <summary>
    /// The first refresh picks a random starting line; later refreshes step by one and wrap. With
    /// three lines and dailyIndex 2, the next refresh gives 3, which wraps to 0.
    /// </summary>
    public void RefreshDailyIndex()
    {
        if (dailyIndex == -1)
        {
            dailyIndex = Random.Range(0, dialoguesInGroup.Count);
        }
        else
        {
            dailyIndex = dailyIndex + 1;
            if(dailyIndex >= dialoguesInGroup.Count)
            {
                dailyIndex = 0;
            }
        }
    }
}
