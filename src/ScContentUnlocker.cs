/*
 * Applies a bundle of rewards and unlocks by forwarding each entry to the manager that owns it:
 * cinematics, NPCs and crew, locations, emails, inventory, quests, map objects, notifications,
 * store items and doors. SetUpContentUnlocker must run first, because it registers the static
 * Instance and caches the managers from ScGameManager.Instance that most methods call. The array
 * methods share one shape: a null or empty array does nothing, each non-null entry is forwarded in
 * order, and each null entry logs a warning naming debugObjName, which is set through
 * SetDebugName.
 */
using UnityEngine;

public class ScContentUnlocker : MonoBehaviour {

    /// <summary>
    /// Filled by SetUpContentUnlocker rather than by Awake, so it stays null until that method has
    /// run.
    /// </summary>
    public static ScContentUnlocker Instance { set; get; }

    #region Set Up Script

    public void SetUpContentUnlocker() {
        // A second unlocker destroys its own GameObject. The first object to call, or a repeat
        // call on that same object, takes or keeps Instance.
        if (Instance != null && Instance != this) {
            Destroy(this.gameObject);
        } else {
            Instance = this;
        }

        // Every method that uses one of these cached fields, such as AddCines or UnlockDoors,
        // needs this setup to have run first.
        cineManager = ScGameManager.Instance.GetCinematicManager();
        emailManager = ScGameManager.Instance.GetEmailManager();
        questManager = ScGameManager.Instance.GetQuestManager();
        locationManager = ScGameManager.Instance.GetLocationManager();
        mapManager = ScGameManager.Instance.GetMapManager();
        npcManager = ScGameManager.Instance.GetNPCManager();
        storeManager = ScGameManager.Instance.GetStoreManager();
        sceneManager = ScGameManager.Instance.GetSceneManager();
    }

    #endregion


    private ScCinematicManager cineManager;
    private ScEmailManager emailManager;
    private ScQuestManager questManager;
    private ScLocationManager locationManager;
    private ScMapManager mapManager;
    private ScNPCManager npcManager;
    private ScStoreManager storeManager;
    private ScSceneManager sceneManager;

    /// <summary>
    /// Read only by LogAddContentWarning, to say which data object held a null entry. It keeps its
    /// last value until SetDebugName is called again.
    /// </summary>
    private string debugObjName;


    /// <summary>
    /// Call this before applying a data object's arrays, so warnings name that object rather than
    /// the previous one.
    /// </summary>
    public void SetDebugName(string dataObjName) {
        debugObjName = dataObjName;
    }

    //CINEMATICS
    public void AddCines(ScCinematicData[] cinesToAdd) {
        if (cinesToAdd != null && cinesToAdd.Length > 0) {
            for(int a = 0; a < cinesToAdd.Length; a++) {
                if(cinesToAdd[a] != null) {
                    cineManager.AddCinematicToSaveList(cinesToAdd[a]);
                } else {
                    // A null entry is skipped with a warning. The loop goes on, so later
                    // cinematics in the array are still added.
                    LogAddContentWarning("cines");
                }
            }
        }
    }

    //NPC MANAGER
    public void AddCrewMembers(ScNPCData[] crewToAdd) {
        if(crewToAdd != null && crewToAdd.Length > 0) {
            for(int a = 0; a < crewToAdd.Length; a++) {
                if(crewToAdd[a] != null) {
                    // First resolves the NPC's save record from its data, then passes that record,
                    // not the data, to AddNPCToCrew with true.
                    ScNPCSave npcSave = npcManager.GetNPCSave(crewToAdd[a]);
                    npcManager.AddNPCToCrew(npcSave, true);
                } else {
                    LogAddContentWarning("add crew");
                }
            }
        }
    }

    /// <summary>
    /// Uses the same lookup as AddCrewMembers, but the save record goes to UnlockNPC instead.
    /// </summary>
    public void UnlockNPCs(ScNPCData[] npcsToUnlock) {
        if (npcsToUnlock != null && npcsToUnlock.Length > 0) {
            for (int a = 0; a < npcsToUnlock.Length; a++) {
                if (npcsToUnlock[a] != null) {
                    ScNPCSave npcSave = npcManager.GetNPCSave(npcsToUnlock[a]);
                    npcManager.UnlockNPC(npcSave);
                } else {
                    LogAddContentWarning("unlock crew");
                }
            }
        }
    }

    public void ChangeWalkingSchedule(ScWalkSchedule[] newWalkSchedules) {
        if (newWalkSchedules != null && newWalkSchedules.Length > 0) {
            for (int a = 0; a < newWalkSchedules.Length; a++) {
                if (newWalkSchedules[a] != null) {
                    npcManager.ChangeWalkSchedule(newWalkSchedules[a]);
                } else {
                    LogAddContentWarning("walking schedule");
                }
            }
        }
    }

    //LOCATION MANAGER
    public void UnlockLocation(ScLocationData locationToUnlock) {
        // The location calls forward their argument as is, without the null check or warning that
        // the array methods use.
        locationManager.UnlockLocation(locationToUnlock);
    }

    public void UnlockLocationExplore(ScLocationData locationExploreToUnlock) {
        locationManager.UnlockExploring(locationExploreToUnlock);
    }

    public void IncreaseRelicIndex() {
        locationManager.IncreaseRelicPieceIndex();
    }


    //EMAIL MANAGER

    public void AddEmails(ScEmailData[] emailsToAdd) {
        if (emailsToAdd != null && emailsToAdd.Length > 0) {
            for (int a = 0; a < emailsToAdd.Length; a++) {
                if (emailsToAdd[a] != null) {
                    emailManager.AddEmail(emailsToAdd[a]);
                } else {
                    LogAddContentWarning("email");
                }
            }
        }
    }

    //INVENTORY MANAGER

    public void AddItems(ScItemAmount [] itemsToReward) {
        if (itemsToReward != null && itemsToReward.Length > 0) {
            for (int a = 0; a < itemsToReward.Length; a++) {
                // Inventory goes through ScInventoryManager.Instance at call time, not a cached
                // field. Each reward first calls AddItemToInventory with false as the last
                // argument. If that returns true, it calls again with true. If it returns false,
                // the same item and amount go to AddItemsToOverflow instead. For example, an entry
                // of 5 items leads either to two inventory calls or to one inventory call plus one
                // overflow call.
                if(ScInventoryManager.Instance.AddItemToInventory(itemsToReward[a].GetItemData(), itemsToReward[a].GetAmount(), TrackAction.Reward, false)) {
                    //make sure to update tracking count...
                    ScInventoryManager.Instance.AddItemToInventory(itemsToReward[a].GetItemData(), itemsToReward[a].GetAmount(), TrackAction.Reward, true);
                } else {
                    ScInventoryManager.Instance.AddItemsToOverflow(itemsToReward[a].GetItemData(), itemsToReward[a].GetAmount(), TrackAction.Reward, false);
                }
            }
        }
    }

    //FANCY UNLOCKS

    public void AddFriendshipPointsForQuest(ScNPCData npcData) {
        npcManager.RewardQuestFriendPts(npcData);
    }

    //quest complete unlock npc level....
    public void AdvanceNPCFriendshipLevel(ScNPCData[] npcsToAdvance) {
        if (npcsToAdvance != null && npcsToAdvance.Length > 0) {
            for(int a = 0; a < npcsToAdvance.Length; a++) {
                // Each entry gets one AdvanceFriendshipStatus call on the save record that
                // GetNPCSave returns. This loop has no null-entry warning branch.
                ScNPCSave npcSave = npcManager.GetNPCSave(npcsToAdvance[a]);
                npcSave.AdvanceFriendshipStatus();
            }
        }
    }

    public void AddQuests(ScQuestData[] questsToAdd) {
        if (questsToAdd != null && questsToAdd.Length > 0) {
            for(int a = 0; a < questsToAdd.Length; a++) {
                if (questsToAdd[a] != null) {
                    questManager.AddQuest(questsToAdd[a]);
                } else {
                    LogAddContentWarning("quests");
                }
            }
        }
    }

    /// <summary>
    /// Turns special objects on through the map manager. RemoveSpecialObjs below is the matching
    /// off switch, with the same null handling.
    /// </summary>
    public void AddSpecialObjs(ScSpecialObjData[] specialObjsToAdd) {
        if (specialObjsToAdd != null && specialObjsToAdd.Length > 0) {
            for(int a = 0; a < specialObjsToAdd.Length; a++) {
                if (specialObjsToAdd[a] != null) {
                    mapManager.ActivateSpecialObj(specialObjsToAdd[a]);
                } else {
                    LogAddContentWarning("add special objs");
                }
            }
        }
    }

    public void RemoveSpecialObjs(ScSpecialObjData[] specialObjsToRemove) {
        if (specialObjsToRemove != null && specialObjsToRemove.Length > 0) {
            for (int a = 0; a < specialObjsToRemove.Length; a++) {
                if (specialObjsToRemove[a] != null) {
                    mapManager.DeactivateSpecialObj(specialObjsToRemove[a]);
                } else {
                    LogAddContentWarning("remove special objs");
                }
            }
        }
    }
    public void AddSmartNotifications(ScNotificationSmartData[] smartNotifications) {
        if (smartNotifications != null && smartNotifications.Length > 0) {
            for (int a = 0; a < smartNotifications.Length; a++) {
                if (smartNotifications[a] != null) {
                    // Reads ScNotificationManager.Instance directly, so this method does not
                    // depend on the fields cached by SetUpContentUnlocker.
                    ScNotificationManager.Instance.AddSmartNotification(smartNotifications[a]);
                } else {
                    LogAddContentWarning("add smart notification");
                }
            }
        }
    }

    public void UnlockStoreItems(ScStoreItemData[] storeItemsToUnlock, bool ignoreWaitingDay) {
        if (storeItemsToUnlock != null && storeItemsToUnlock.Length > 0) {
            for(int a = 0; a < storeItemsToUnlock.Length; a++) {
                if (storeItemsToUnlock[a] != null) {
                    // ignoreWaitingDay picks the store call: true calls StoreItemNowAvailable, and
                    // false calls ActivateStoreItem.
                    if (ignoreWaitingDay) {
                        storeManager.StoreItemNowAvailable(storeItemsToUnlock[a]);
                    } else {
                        storeManager.ActivateStoreItem(storeItemsToUnlock[a]);
                    }
                    
                } else {
                    LogAddContentWarning("unlock store item");
                }
            }
        }
    }
    
    //PURCHASE ONE DAY UNLOCK
    public void PurchaseStoreItems(ScStoreItemData [] storeItemsToPurchase) {
        if (storeItemsToPurchase != null && storeItemsToPurchase.Length > 0) {
            for(int a = 0; a < storeItemsToPurchase.Length; a++) {
                if (storeItemsToPurchase[a] != null) {
                    // Each entry is bought once, with quantity 1. Listing the same item twice buys
                    // it twice.
                    storeManager.BuyStoreItemByData(storeItemsToPurchase[a], 1);
                } else {
                    LogAddContentWarning("purchase store item");
                }
            }
        }
    }

    public void LockDoorsQuest(string [] doorsToLock, ScQuestData questData) {
        if (doorsToLock != null && doorsToLock.Length > 0) {
            for(int a = 0; a < doorsToLock.Length; a++) {
                // Door names are checked against the empty string, not null. An empty name logs a
                // warning and is skipped.
                if(doorsToLock[a] != string.Empty) {
                    // The door name is used twice: as the door to lock and as the key for that
                    // door's quest dialogue. So questData must be non-null whenever the array
                    // holds a non-empty name.
                    sceneManager.LockDoor(doorsToLock[a], questData.GetQuestDialogue(doorsToLock[a]));
                } else {
                    LogAddContentWarning("lock doors");
                }
                
            }
        }
    }

    public void UnlockDoors(string[] doorsToUnlock) {
        if (doorsToUnlock != null && doorsToUnlock.Length > 0) {
            for (int a = 0; a < doorsToUnlock.Length; a++) {
                // Unlocking needs only the door name.
                if (doorsToUnlock[a] != string.Empty) {
                    sceneManager.UnlockDoor(doorsToUnlock[a]);
                } else {
                    LogAddContentWarning("unlock doors");
                }

            }
        }
    }

    /// <summary>
    /// The warning includes debugObjName and the category the caller passes, such as "email" or
    /// "unlock doors".
    /// </summary>
    public void LogAddContentWarning(string categoryName) {
        Debug.LogWarning("You are trying to award a null field on this data obj: " + debugObjName + "  category: " + categoryName + ". Make sure to clear any arrays with null entries or set array to 0.");
    }


}
