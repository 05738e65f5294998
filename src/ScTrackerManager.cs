/*
 * Central hub for game progress. Gameplay code calls its methods when something happens; most
 * methods record the fact in the current ScTrackerSave, some queue stat experience through
 * ScPlayerStats, and each then raises its matching C# event for subscribers. SetUpManager must run
 * first: it claims the static Instance, builds a fresh tracker save and sets up the captain tally
 * window. LoadSave later swaps in the tracker save from a loaded player file, and every later call
 * writes to that object.
 */
using System.Collections;
using UnityEngine;

public class ScTrackerManager : MonoBehaviour, IManager
{
    /// <summary>
    /// Each delegate and event pair below is raised by exactly one public method of this class; the
    /// null-conditional invokes make an event with no subscribers a no-op.
    /// </summary>
    public delegate void MapObjRemoved (ScMapObjData mapObj);
    public event MapObjRemoved OnRemovedListeners;

    public delegate void InteractWithNPC (ScNPCData interactName, bool inCine);
    public event InteractWithNPC OnInteractListeners;

    public delegate void NPCRecievedItem (ScNPCData npc, ScItemData itemRecieved);
    public event NPCRecievedItem OnNPCReceiveItemListeners;
    public delegate void NPCOnGifting (ScNPCData npc);
    public event NPCOnGifting OnNPCReceiveGiftListeners;
    public delegate void NPCFriendLevelUp (ScNPCData npc, ScNPCFriendshipLevel friendLevel);
    public event NPCFriendLevelUp OnNPCFriendLevelUpListeners;

    public delegate void BuildBuilding (ScItemData buildingSlug);
    public event BuildBuilding OnBuildListeners;
    /// <summary>
    /// newlyDiscovered carries the value returned by the save's TrackAnimalsHatched; see
    /// EggHatched.
    /// </summary>
    public delegate void Hatch (ScAnimalData animalHatched, bool newlyDiscovered);
    public event Hatch OnHatchingListeners;

    public delegate void OnUpgrade (ScUpgradeData upgrade);
    public event OnUpgrade OnUpgradeListeners;

    public delegate void OnLocationUnlocked (ScLocationData newLocation);
    public event OnLocationUnlocked OnLocationUnlockListeners;

    public delegate void OnLocationDepart (ScLocationData locationDepartingFor);
    public event OnLocationDepart OnLocationDepartListeners;
    public delegate void OnLocationArrival (ScLocationData locationArrived);
    public event OnLocationArrival OnLocationArriveListeners;
    public delegate void OnMicrobeCatch (ScItemData microbeCaught);
    public event OnMicrobeCatch OnMicrobeCatchListeners;

    public delegate void OnExplorationCheckpoint (ScLocationData locationExplored, int checkpointIndex);
    public event OnExplorationCheckpoint OnExploreCheckpointListeners;

    public delegate void RelicPieceRecieved (ScLocationData locOfPieceTurnedIn);
    public event RelicPieceRecieved OnRelicPieceRecievedListeners;

    public delegate void OnPlayerStatIncrease (PlayerStat stat);
    public event OnPlayerStatIncrease OnPlayerStatIncreaseListeners;

    public delegate void OnEnemyKill (ScEnemyData enemy);
    public event OnEnemyKill OnEnemyKillListeners;

    public delegate void OnTrackItem (ScItemData itemData, TrackAction action);
    public event OnTrackItem OnTrackItemListeners;

    public delegate void OnAchievementUnlock (ScAchievementData achieveData);
    public event OnAchievementUnlock OnAchievementUnlockListeners;

    public delegate void OnQuestComplete (ScQuestData questData);
    public event OnQuestComplete OnQuestCompleteListeners;

    public delegate void OnCaptainLevelUp ();
    public event OnCaptainLevelUp OnCaptainLevelUpListeners;

    public delegate void OnCollectionUpdated ();
    public event OnCollectionUpdated OnCollectionUpdatedListeners;

    public delegate void OnCollectionRewardComplete ();
    public event OnCollectionRewardComplete OnCollectionRewardCompleteListeners;

    /// <summary>
    /// Assigned in SetUpManager, not in Awake, so it stays null until that call.
    /// </summary>
    public static ScTrackerManager Instance {get; set;}

    /// <summary>
    /// The tally window is set up after a fresh save is created and reloaded after a save is
    /// loaded.
    /// </summary>
    [SerializeField] ScWndCaptainTabTally wndCaptainTally;
    /// <summary>
    /// Each ScStatReward pairs a stat with an amount. The microbe, craft, product and friendship
    /// rewards are multiplied by the tracked amount, while the quest and restore rewards apply once
    /// per call.
    /// </summary>
    [SerializeField] ScStatReward mainQuestXP;
    [SerializeField] ScStatReward productCropXP;
    [SerializeField] ScStatReward produceFromMachineXP;
    [SerializeField] ScStatReward produceFromAnimalXP;
    [SerializeField] ScStatReward craftRecipeXP;
    [SerializeField] ScStatReward friendshipPtXP;
    [SerializeField] ScStatReward restoreObjXP;
    [SerializeField] ScStatReward microbeCatchXP;

    /// <summary>
    /// LoadSave replaces this reference, so anything kept from an earlier GetTrackerSave still
    /// points at the previous object.
    /// </summary>
    ScTrackerSave trackerSave;

    public ScTrackerSave GetTrackerSave () 
    { 
        return trackerSave; 
    }

    public void SetUpManager ()
    {
        // Destroy takes effect after the current frame's update, and execution continues to the
        // lines below in either branch.
        if (Instance != null && Instance != this) 
        { 
            Destroy(gameObject); 
        } 
        else 
        { 
            Instance = this; 
        }

        // The new-game path here and LoadSave both call SetUpTrackerItemSaves on the save they
        // adopt, so a loaded save gets the same preparation as a new one.
        trackerSave = new ScTrackerSave();
        trackerSave.SetUpTrackerItemSaves ();

        wndCaptainTally.SetUpTallyWindow();
    }

    /// <summary>
    /// All the work happens before the single yield, so it completes on the coroutine's first step.
    /// </summary>
    public IEnumerator LoadSave (ScPlayerSave playerSave)
    {
        // The tracker save held by the player save becomes the live object that later calls
        // modify.
        trackerSave = playerSave.GetTrackerSave();
        trackerSave.SetUpTrackerItemSaves();

        wndCaptainTally.ReloadTallySaves(); 
        yield return null;
    }

    public ScTrackerTypeSave GetTrackerItemTypeSave (ItemType itemType)
    {
        return trackerSave.GetTrackerTypeSave(itemType);
    }

    public ScTrackerGroupSave GetTrackerItemGroupSave (ScItemData itemDataRef)
    {
        return trackerSave.GetTrackerGroupSave(itemDataRef);
    }

    /// <summary>
    /// Records the item, then branches on action and item type. A found microbe raises the catch
    /// event, adds to the microbe count and queues microbeCatchXP times amount. Produced
    /// decorations, machines and recipes count as builds, while animal products, crops and machine
    /// products each queue their own XP. Example: 3 crops with a productCropXP amount of 5 queue
    /// 15. Purchased and Reward actions only reach TrackItem. OnTrackItemListeners fires last on
    /// every call.
    /// </summary>
    public void TrackNewItem (ScItemData itemAdded, int amount, TrackAction trackAction)
    {
        trackerSave.TrackItem(itemAdded,amount,trackAction);

        if (trackAction == TrackAction.Found)
        {
            if (itemAdded.itemType == ItemType.Microbe)
            {
                // Listeners run after TrackItem has recorded the find but before TrackMicrobeCount
                // runs.
                OnMicrobeCatchListeners?.Invoke(itemAdded);
                trackerSave.TrackMicrobeCount(amount);
                ScPlayerStats.Instance.AdjustStatQuarterlyQueue(microbeCatchXP.GetStatToAdjust(), microbeCatchXP.GetAmountToAdjust() * amount);
            }
        }
        else if (trackAction == TrackAction.Produced)
        {
            if (itemAdded.itemType == ItemType.Decoration || itemAdded.itemType == ItemType.Machine || itemAdded.itemType == ItemType.Recipe)
            {
                // As with microbes, the build event fires before TrackCraftCount runs.
                OnBuildListeners?.Invoke(itemAdded);
                trackerSave.TrackCraftCount(amount);
                ScPlayerStats.Instance.AdjustStatQuarterlyQueue(craftRecipeXP.GetStatToAdjust(), craftRecipeXP.GetAmountToAdjust() * amount);
            }
            else if (itemAdded.itemType == ItemType.AnimalProduct)
            {
                trackerSave.TrackXenoItemCount(amount);
                ScPlayerStats.Instance.AdjustStatQuarterlyQueue(produceFromAnimalXP.GetStatToAdjust(), produceFromAnimalXP.GetAmountToAdjust() * amount);
            }
            else if (itemAdded.itemType == ItemType.Crop)
            {
                trackerSave.TrackCropCount(amount);
                ScPlayerStats.Instance.AdjustStatQuarterlyQueue(productCropXP.GetStatToAdjust(), productCropXP.GetAmountToAdjust() * amount);
            }
            else if (itemAdded.itemType == ItemType.MachineProduct)
            {
                trackerSave.TrackMachineItemCount(amount);
                ScPlayerStats.Instance.AdjustStatQuarterlyQueue(produceFromMachineXP.GetStatToAdjust(), produceFromMachineXP.GetAmountToAdjust() * amount);
            }
        }
        OnTrackItemListeners?.Invoke(itemAdded, trackAction);
    }

    /// <summary>
    /// totalCount goes to the save as given; the achievement data itself only goes to listeners.
    /// </summary>
    public void TrackAchievement (ScAchievementData achieveData, int totalCount)
    {
        trackerSave.TrackAchievement (totalCount);
        OnAchievementUnlockListeners?.Invoke(achieveData);
    }

    /// <summary>
    /// This method, like the collection-updated, location, NPC and relic methods, raises its event
    /// without writing to the save.
    /// </summary>
    public void TrackCaptainLevelUp ()
    {
        OnCaptainLevelUpListeners?.Invoke();
    }

    /// <summary>
    /// Cinematics and events are stored by saveID only and raise no event.
    /// </summary>
    public void TrackCineComplete (ScCinematicData cineData)
    {
        trackerSave.TrackCine(cineData.saveID);
    }

    public void CollectionUpdated ()
    {
        OnCollectionUpdatedListeners?.Invoke();
    }

    public void CollectionRewardUnlocked (ScCollectionRewardData collectReward)
    {
        trackerSave.TrackCollectionReward(collectReward);
        OnCollectionRewardCompleteListeners?.Invoke();
    }

    public void EggHatched (ScAnimalData animalData)
    {
        // The save's return value is forwarded as the Hatch event's second argument.
        bool firstTime = trackerSave.TrackAnimalsHatched(animalData);
        OnHatchingListeners?.Invoke(animalData,firstTime);
    }

    public void EnemyKilled (ScEnemyData enemyData)
    {
        trackerSave.TrackEnemy(enemyData);
        OnEnemyKillListeners?.Invoke(enemyData);
    }

    public void TrackEventComplete (ScEventData eventData)
    {
        trackerSave.TrackEvent(eventData.saveID);
    }

    public void LocationUnlocked (ScLocationData locationData)
    {
        OnLocationUnlockListeners?.Invoke(locationData);
    }

    public void LocationDepartingFor (ScLocationData locationHeadingTo)
    {
        OnLocationDepartListeners?.Invoke(locationHeadingTo);
    }

    public void LocationArrived (ScLocationData locationArrive)
    {
        OnLocationArriveListeners?.Invoke(locationArrive);
    }

    public void LocationExploreCheckpoint (ScLocationData locationExplored, int checkpointIndex)
    {
        OnExploreCheckpointListeners?.Invoke(locationExplored, checkpointIndex);
    }

    public void MapObjectRemoved (ScMapObjData mapObjData)
    {
        trackerSave.TrackMapObjects(mapObjData);
        // Only objects that need the restoration ray grant restoreObjXP, once per object removed.
        if (mapObjData.GetToolNeeded() == Tools.RestorationRay)
        {
            ScPlayerStats.Instance.AdjustStatQuarterlyQueue(restoreObjXP.GetStatToAdjust(), restoreObjXP.GetAmountToAdjust());
        }
        OnRemovedListeners?.Invoke(mapObjData);
    }

    /// <summary>
    /// Returns the save's answer directly, with no event and no XP.
    /// </summary>
    public bool TrackMicrobeSize (ScItemData microbeData, int sizeToTrack)
    {
        return trackerSave.TrackMicrobeSizeReportRecord(microbeData, sizeToTrack);
    }

    public void NPCGiftItem(ScNPCData npc)
    {
        OnNPCReceiveGiftListeners?.Invoke(npc);
    }

    public void NPCGivenItem(ScNPCData npc, ScItemData itemRecieved)
    {
        OnNPCReceiveItemListeners?.Invoke(npc, itemRecieved);
    }

    public void NPCInteractingWith (ScNPCData interactingWith, bool inCine)
    {
        OnInteractListeners?.Invoke(interactingWith, inCine);
    }

    public void NPCFriendshipIncrease (ScNPCData npcData, ScNPCFriendshipLevel friendLevel)
    {
        OnNPCFriendLevelUpListeners?.Invoke(npcData, friendLevel);
    }
    /// <summary>
    /// Points are counted in the save and queue friendshipPtXP for each point; for example, 4
    /// points with an amount of 2 queue 8. No event is raised.
    /// </summary>
    public void NPCFriendshipPoints (int amount)
    {
        trackerSave.TrackNPCFriendshipPoints(amount);
        ScPlayerStats.Instance.AdjustStatQuarterlyQueue(friendshipPtXP.GetStatToAdjust(), friendshipPtXP.GetAmountToAdjust() * amount);
    }

    /// <summary>
    /// The save keeps the amount, but listeners only learn which stat changed.
    /// </summary>
    public void PlayerStatChange (PlayerStat statChange, float amount)
    {
        trackerSave.TrackStat(statChange,amount);
        OnPlayerStatIncreaseListeners?.Invoke(statChange);
    }

    public void CompleteQuest (ScQuestData questData)
    {
        trackerSave.TrackQuest(questData);
        // Only story quests grant mainQuestXP, a flat amount per quest; other quest types are
        // still recorded and announced.
        if (questData.GetQuestType() == QuestType.Story)
        {
            ScPlayerStats.Instance.AdjustStatQuarterlyQueue(mainQuestXP.GetStatToAdjust(), mainQuestXP.GetAmountToAdjust());
        }
        OnQuestCompleteListeners?.Invoke(questData);
    }

    public void RelicPiecedDelivered (ScLocationData locRelicPieceTurnedIn)
    {
        OnRelicPieceRecievedListeners?.Invoke(locRelicPieceTurnedIn);
    }

    public void UpgradeFinished (ScUpgradeData upgrade)
    {
        trackerSave.TrackUpgrade(upgrade);
        // An upgrade without a stat reward still updates the save and raises the event.
        ScStatReward reward = upgrade.GetStatReward();
        if (reward != null)
        {
            ScPlayerStats.Instance.AdjustStatQuarterlyQueue(reward.GetStatToAdjust(), reward.GetAmountToAdjust());
        }
        OnUpgradeListeners?.Invoke(upgrade);
    }
}
