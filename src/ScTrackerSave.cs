/*
 * Holds the player's saved statistics. Item tracking goes through a tree of ScTrackerTypeSave per
 * ItemType and ScTrackerGroupSave per group. Alongside it are flat counters and saveID lists for
 * animals, enemies, quests, upgrades, cinematics, collection rewards, events, map objects, microbe
 * records, credits and friendship points. SetUpTrackerItemSaves has to run before item tracking,
 * because it creates the type and group entries from the item database. Several Track methods keep
 * both a running count and a once-per-ID list, so total and distinct counts are read separately.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class ScTrackerSave
{
    #region TRACK DATA SETUP
    // INVENTORY TRACK //
    private Dictionary<ItemType, ScTrackerTypeSave> itemTrackerDict = new Dictionary<ItemType, ScTrackerTypeSave>();

    // SPECIFIC DATA STATS //
    // CORE STATS //
    private int achievementsTotal = 0;
    private int animalsHatchedTotal = 0;

    /// <summary>
    /// creditsSpend receives the zero and negative amounts from TrackStat as they are, so it sums
    /// to zero or below.
    /// </summary>
    private float creditsEarned = 0;
    private float creditsSpend = 0;

    private int enemiesTotal = 0;
    private int friendshipPtTotal = 0;

    private int cropsProduced = 0;
    private int machineProduced = 0;
    private int craftsProduced = 0;
    private int xenoItemsProduced = 0;
    private int microbesCaught = 0;

    private int mapObjsRestored = 0;
    private int mapObjsShot = 0;
    private int mapObjsDug = 0;

    private int questMainTotal = 0;
    private int questSideTotal = 0;
    private int questTimeTotal = 0;

    private int upgradesTotal = 0;

    // LIST/ DICT //
    private List<string> animalsList = new List<string>();
    /// <summary>
    /// Hatch count per animal saveID; animalsList records each saveID once and supplies the
    /// distinct count.
    /// </summary>
    private Dictionary<string, int> animalsHatchDict = new Dictionary<string, int>();

    private List<string> miniCollectionsComplete = new List<string>();
    private List<string> collectionRewards = new List<string>();

    private List<string> cinesComplete = new List<string>();

    private List<string> enemiesList = new List<string>();
    private Dictionary<string, int> enemiesDict = new Dictionary<string, int>();

    /// <summary>
    /// Keyed by event ID; an absent key reads as 0 in GetEventPastCount.
    /// </summary>
    private Dictionary<string, int> eventsPastCount = new Dictionary<string, int>() ;
    // records named dict by item group and the size in the name of the dict //
    private Dictionary<string, int> microbeRecordSize = new Dictionary<string, int>() ;
    


    private List<string> questList = new List<string>();

    private List<string> upgradesList = new List<string>();
    #endregion

    #region SETUP TRACKERS
    /// <summary>
    /// Json.NET uses this constructor, and the field initializers start every collection empty. It
    /// does not call SetUpTrackerItemSaves, so item type entries exist only after that call or
    /// after loading.
    /// </summary>
    [JsonConstructor]
    public ScTrackerSave() { }


    public void SetUpTrackerItemSaves()
    {
        // Walks every item in the database, so running this on a loaded save creates type and
        // group entries for any item whose type or group is absent, without duplicating existing
        // types.
        Dictionary<string, ScItemData> allItemDataDict = ScItemDatabase.Instance.GetAllItemData();

        foreach (string itemsKey in allItemDataDict.Keys)
        {
            ItemType itemType = allItemDataDict[itemsKey].itemType;

            if (!itemTrackerDict.ContainsKey(itemType))
            {
                ScTrackerTypeSave newTypeSave = new ScTrackerTypeSave(itemType);
                itemTrackerDict.Add(itemType, newTypeSave);
            }
            itemTrackerDict[itemType].ManageItemInTypeSave(allItemDataDict[itemsKey]);
        }
    }
    #endregion

    #region INVENTORY TRACK
    // DIFERENT ITEM & AMOUNT COUNT //
    public void TrackItem(ScItemData itemToTrack, int amount, TrackAction trackAction)
    {
        // Precondition: the item's type must already be registered by SetUpTrackerItemSaves.
        // Otherwise GetTrackerTypeSave logs a warning and returns null, and this call throws a
        // NullReferenceException.
        GetTrackerTypeSave(itemToTrack.itemType).UpdateTrackerType(itemToTrack, amount, trackAction);
    }

    // ITEM TRACK SAVE REQUEST //
    public ScTrackerTypeSave GetTrackerTypeSave(ItemType itemType)
    {
        if(itemTrackerDict.ContainsKey(itemType))
        {
            return itemTrackerDict[itemType];              
        }
        else
        {
            Debug.LogWarning("K: You are requesting a tracker type save for: " + itemType.ToString() + "  that does not exist. This should be set up at start or appended to a old save on load.");
            return null;
        }
    }

    public ScTrackerGroupSave GetTrackerGroupSave(ScItemData itemData)
    { 
        // Each layer of this chain logs a warning and returns null when its key is missing, and
        // the next call in the chain then throws a NullReferenceException.
        return GetTrackerTypeSave(itemData.itemType).GetTrackerGroupSave(itemData);  
    }

    public ScTrackerSingleSave GetTrackerSingleSave(ScItemData itemData)
    {
        return GetTrackerGroupSave(itemData).GetTrackerSingleSave(itemData);
    }


    // ITEM COUNTS BY DIF LAYERS //
    public float GetItemTypeCount(ItemType itemType, TrackAction actionToGet)
    {
        return GetTrackerTypeSave(itemType).GetTrackerTypeCount(actionToGet);
    }

    public float GetItemTypeDifferentCount(ItemType itemType, TrackAction actionToGet)
    {
        return GetTrackerTypeSave(itemType).GetTrackerTypeDifferentCount(actionToGet);
    }

    public float GetItemGroupCount(ScItemData itemData, TrackAction actionToGet)
    {
        return GetTrackerGroupSave(itemData).GetTrackerGroupCount(actionToGet);
    }

    public float GetItemGroupDifferentCount(ScItemData itemData, TrackAction actionToGet)
    {
        return GetTrackerGroupSave(itemData).GetTrackerGroupDifferentCount(actionToGet);
    }
    #endregion

    #region COUNT ACTION TRACK
    // CROPS PRODUCTION //
    public void TrackCropCount(int amount)
    {
        cropsProduced++;
    }
    // MACHINE ITEMS PRODUCTION//
    public void TrackMachineItemCount(int amount)
    {
        machineProduced += amount;
    }
    // XENO PRODUCTION //
    public void TrackXenoItemCount(int amount)
    {
        xenoItemsProduced += amount;
    }
    // CRAFT PRODUCTION //
    public void TrackCraftCount(int amount)
    {
        craftsProduced += amount;
    }
    // MICROBES CAUGHT //
    public void TrackMicrobeCount(int amount)
    {
        microbesCaught += amount;
    }



    // CROPS PRODUCED //
    public int GetCropCount()
    {
        return cropsProduced;
    }

    // MACHINE ITEMS ADDED TO INVENTORY //
    public int GetMachineItemCount()
    {
        return machineProduced;
    }

    // XENO ITEMS ADDED TO INVENTORY //
    public int GetXenoItemCount()
    {
        return xenoItemsProduced;
    }

    // CRAFTS PRODUCED //
    public int GetCraftCount()
    {
        return craftsProduced;
    }

    // MICROBES CAUGHT //
    public int GetMicrobesCount()
    {
        return microbesCaught;
    }
    #endregion

    #region MILSTONES TRACKERS
    // ACHIEVEMENTS //
    public void TrackAchievement(int newCount)
    {
        // Replaces the stored total instead of adding to it, so the value passed is taken as the
        // full total; passing 4 and then 6 leaves 6.
        achievementsTotal = newCount;
    }

    public int GetAchievementsCount()
    {
        return achievementsTotal;
    }
    #endregion

    #region ANIMAL DB TRACK
    // ANIMALS HATCHED //
    public bool TrackAnimalsHatched(ScAnimalData animalHatched)
    {
        animalsHatchedTotal++;

        // DATABASE LOG //
        if (!animalsHatchDict.ContainsKey(animalHatched.saveID))
        {
            animalsHatchDict.Add(animalHatched.saveID, 1);
        }
        else
        {
            animalsHatchDict[animalHatched.saveID]++;
        }      

        // DIFERENT ANIMALS COUNT //
        if(!animalsList.Contains(animalHatched.saveID))
        {
            animalsList.Add(animalHatched.saveID);
            // Returns true only on the first hatch of a saveID. Hatching the same animal twice
            // gives true and then false, leaves its dictionary count at 2 and raises
            // animalsHatchedTotal by 2.
            return true;
        }

        return false;
    }

    public int GetAnimalsHatchedCount()
    {
        return animalsHatchedTotal;
    }

    public int GetAnimalsHatchCountDifferent()
    {
        return animalsList.Count;
    }
    #endregion

    #region CINEMATICS TRACKER
    public void TrackCine(string cineID)
    {
        // A repeated ID is ignored, so each cinematic appears once in the list.
        if (!cinesComplete.Contains(cineID))
            cinesComplete.Add(cineID);
    }

    public bool HasCinePlayed(string cineID)
    {
        if (cinesComplete.Contains(cineID))
            return true;

        return false;
    }
    #endregion

    #region COLLECTIONS TRACKER
    // REWARDS SCREEN TRACK //
    public void TrackCollectionReward(ScCollectionRewardData collectReward)
    {
        if (!collectionRewards.Contains(collectReward.saveID))
        {
            collectionRewards.Add(collectReward.saveID);
        }
    }

    /// <summary>
    /// Membership test on the collection reward saveIDs recorded by TrackCollectionReward.
    /// </summary>
    public bool IsCollectionRewardComplete(string collectRewardID)
    {
        if (collectionRewards.Contains(collectRewardID))
            return true;

        return false;
    }
    #endregion

    #region CREDITS TRACK
    public void TrackStat(PlayerStat statChange, float amount)
    {
        switch (statChange)
        {
            case PlayerStat.Credits:
                // Positive amounts go to creditsEarned, and zero or negative amounts are added to
                // creditsSpend as they are: spending -30 and then -20 leaves it at -50. Stats
                // other than Credits are ignored.
                if(amount > 0)
                {
                    creditsEarned += amount;
                }
                else
                {
                    creditsSpend += amount;
                }
                break;
            default:
                break;
        }
    }

    // CREDITS // 
    public float GetTotalCreditsEarned()
    {
        return creditsEarned;
    }

    public float GetTotalCreditsSpent()
    {
        return creditsSpend;
    }
    #endregion

    #region ENEMY TRACKER
    // ENEMIES BATTLED //
    public void TrackEnemy(ScEnemyData enemyData)
    {
        // enemiesTotal rises on every call, while enemiesList stores each saveID once, so
        // GetEnemyKillCount can exceed GetEnemyKillCountDifferent.
        enemiesTotal++;

        // DIFERENT ENEMIES //
        if(!enemiesList.Contains(enemyData.saveID))
        {
            enemiesList.Add(enemyData.saveID);
        }

        // ENEMY DATABASE //
        if (!enemiesDict.ContainsKey(enemyData.saveID))
        {
            enemiesDict.Add(enemyData.saveID, 1);
        }
        else
        {
            enemiesDict[enemyData.saveID]++;
        }
    }

    public int GetEnemyKillCount()
    {
        return enemiesTotal;
    }

    public int GetEnemyKillCountDifferent()
    {
        return enemiesList.Count;
    }
    #endregion

    #region EVENTS TRACK
    // EVENTS TRACK //
    public void TrackEvent(string eventID)
    {
        // ADDS TO EVENT DICT IN SAVE FOR ENCOUNTER RECORD KEEPING
        if (!eventsPastCount.ContainsKey(eventID))
        {
            // Seeding the entry with 0 and then incrementing it makes the first call store 1.
            eventsPastCount.Add(eventID, 0);
        }

        eventsPastCount[eventID] = eventsPastCount[eventID] + 1;
    }

    public int GetEventPastCount(string eventID)
    {
        if (eventsPastCount.ContainsKey(eventID))
        {
            return eventsPastCount[eventID];
        }
        return 0;
    }
    #endregion

    #region MAP OBJECT TRACKER
    public void TrackMapObjects(ScMapObjData mapObj)
    {
        // Only the three listed tools are counted; any other tool leaves all three counts
        // unchanged.
        switch (mapObj.GetToolNeeded())
        {
            case Tools.LaserGun:
                mapObjsShot++;
                break;
            case Tools.RestorationRay:
                mapObjsRestored++;
                break;
            case Tools.Shovel:
                mapObjsDug++;
                break;

            default:
                break;
        }

    }

    public int GetMapObjShotCount()
    {
        return mapObjsShot;
    }

    public int GetMapObjRestoredCount()
    {
        return mapObjsRestored;
    }

    public int GetMapObjDugCount()
    {
        return mapObjsDug;
    }
    #endregion

    #region MICROBE TRACK
    // MICROBE RECORD SIZE //
    public int GetMicrobeSampleRecord(ScItemData microbeToGet)
    {
        if(!microbeRecordSize.ContainsKey(microbeToGet.itemGroupID))
        {
            // Reading creates a 0 entry for a group not seen before, which changes how
            // TrackMicrobeSizeReportRecord treats that group's first sample.
            microbeRecordSize.Add(microbeToGet.itemGroupID, 0);
        }
        return microbeRecordSize[microbeToGet.itemGroupID];
    }
    
    // RETURNS IF NEW REPORT SIZE IS THE NEW RECORD //
    public bool TrackMicrobeSizeReportRecord(ScItemData foundMicrobe, int newSample)
    {
        // Returns true only when newSample is strictly larger than the stored record: with a
        // record of 5, a sample of 5 gives false and 7 gives true. When no entry exists, the first
        // sample is stored and false is returned. If GetMicrobeSampleRecord ran first, its 0 entry
        // makes any positive first sample return true.
        if (microbeRecordSize.ContainsKey(foundMicrobe.itemGroupID)) 
        {           
            if (microbeRecordSize[foundMicrobe.itemGroupID] < newSample)
            {   
                microbeRecordSize[foundMicrobe.itemGroupID] = newSample;
                return true;
            }
        }
        else
        {
            microbeRecordSize.Add(foundMicrobe.itemGroupID, newSample);
         }

        return false;
    }

    #endregion

    #region NPC TRACK
    // NPC RELATIONSHIP //  
    public void TrackNPCFriendshipPoints(int amount)
    {
        // Adds amount directly, so a negative amount lowers the total.
        friendshipPtTotal += amount;
    }

    public int GetNPCFriendshipPtCount()
    {
        return friendshipPtTotal;
    }
    #endregion

    #region QUEST TRACK
    // QUEST COMPLETION //
    public void TrackQuest(ScQuestData questData)
    {
        // Each call raises one type counter even for a quest already in questList, which stores
        // each saveID once. A type other than the three listed raises no counter but is still
        // listed.
        switch (questData.GetQuestType())
        {
            case QuestType.Story:
                questMainTotal++;
                break;
            case QuestType.Side:
                questSideTotal++;
                break;
            case QuestType.Timed:
                questTimeTotal++;
                break;

            default:
                break;
        }

        // COMPLETED QUEST LIST //
        if(!questList.Contains(questData.saveID))
        {
            questList.Add(questData.saveID);
        }
    }

    public bool IsQuestComplete(ScQuestData questData)
    {
        return questList.Contains(questData.saveID);
    }

    public int GetQuestCompleteCount(QuestType questType)
    {
        switch (questType)
        {
            case QuestType.Story:
                return questMainTotal;
            case QuestType.Side:
                return questSideTotal;
            case QuestType.Timed:
                return questTimeTotal;
            default:
                return 0;
        }
    }
    #endregion

    #region UPGRADES TRACK
    // UPGRADE COMPLETION //
    public void TrackUpgrade(ScUpgradeData upgradeData)
    {
        // upgradesTotal rises on every call, even for an upgrade already in upgradesList, so
        // GetUpgradesCompleteCount counts calls rather than distinct upgrades.
        upgradesTotal++;

        if (!upgradesList.Contains(upgradeData.saveID))
        {
            upgradesList.Add(upgradeData.saveID);
        }
    }

    public bool IsUpgradeComplete(ScUpgradeData upgdData)
    {
        return upgradesList.Contains(upgdData.saveID);
    }

    public int GetUpgradesCompleteCount()
    {
        return upgradesTotal;
    }
    #endregion

}
