/*
 * Quest asset that bundles goals with rules for when the quest activates. It also holds content
 * changes applied at activation, at turn-in and on expiry, all routed through ScContentUnlocker.
 * Text arrives separately through SetText and must be set before names, descriptions or dialogue
 * are read. Goal progress is checked through CheckIfGoalsComplete, and both TurnInQuest and
 * RemoveExpiredQuest close every goal so their behaviors stop tracking.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Quests/New Quest")]
public class ScQuestData : ScSaveIDData
{
    [SerializeField] private QuestType questType;
    /// <summary>
    /// The owner NPC is the speaker for completion dialogue and the recipient of quest friendship
    /// points. A timed quest replaces it at run time.
    /// </summary>
    [Header("ADD DIALOGUE TO QUESTS JSON")]
    [SerializeField] private ScNPCData npcOwner;
    [Header("GOALS")]
    [SerializeField] private ScGoalData[] goalsList;

    [Header("ACTIVATE NOW")]
    [SerializeField] private bool activateWhenAvailable;

    [Header("ACTIVATE LATER BY SCENE OR NPC")]
    [SerializeField] private string activateOnScene;
    [SerializeField] private bool activateByNPC = true;
    /// <summary>
    /// Holds a range; GetExpiresInDays reads RandomInt from it rather than a fixed number.
    /// </summary>
    [SerializeField] private ScIntRangeVariable expiresInDays;
    [Header("IF ACTIVATE LATER ADDITIONAL REQUIREMENT TO ACTIVATE")]
    [SerializeField] private int activateAfterDays;
    [SerializeField] private ScLocationData mustHaveDiscoveredLocation;

    [Header("OPTIONAL: CLOSE INSTANTLY VS RETURNING TO NPC TO COLLECT.")]
    [SerializeField] private bool closeWhenCompleted;
    [SerializeField] private bool skipCompletedDialogue;
    [SerializeField] private bool skipCloseDialogue;
    [SerializeField] private bool playerDecidesToClose;

    [Header("OPTIONAL: FIRES AT ACTIVATION")]
    [SerializeField] private ScLocationData unlockLocation;
    [SerializeField] private ScLocationData unlockExploring;
    [SerializeField] private ScQuestData[] questsToAddAtActivation;
    [SerializeField] private ScCinematicData[] cinesToAddAtActivation;
    [SerializeField] private ScWalkSchedule[] activateWalkingSchedules;
    [SerializeField] private ScItemAmount[] addItemsOnActivation;
    [SerializeField] private ScStoreItemData[] unlockStoreItemsOnActivate;
    [SerializeField] private ScStoreItemData[] purchaseStoreItemOnActivate;
    [SerializeField] private ScSpecialObjData[] specialObjsAdd;
    [SerializeField] private ScSpecialObjData[] specialObjsRemove;
    [SerializeField] private ScNotificationSmartData[] smartNotificationsActivate;
    [SerializeField] private ScNPCData[] advFriendshipOnActivate;
    [Header("If you lock a door make sure to add dialogue in the quest text file. The -key- is the name of door you are locking.")]
    [SerializeField] private string[] doorsToLock;
    [SerializeField] private string[] doorsToUnlock;

    [Header("OPTIONAL: FIRES AT COMPLETED")]
    [SerializeField] private ScCinematicData[] cinesToAddAtComplete;
    [SerializeField] private ScStoreItemData[] unlockStoreItemsAtComplete;
    [SerializeField] private ScStoreItemData[] purchaseStoreItemsAtComplete;
    [SerializeField] private ScWalkSchedule[] changeWalkingSchedules;
    [SerializeField] private ScQuestData[] unlockQuests;
    [SerializeField] private ScEmailData[] addEmails;
    [SerializeField] private ScItemAmount[] addItemsOnComplete;
    [SerializeField] private ScSpecialObjData[] specialObjsAddOnComplete;
    [SerializeField] private ScSpecialObjData[] specialObjsRemoveOnComplete;
    [SerializeField] private ScNPCData[] addNPCToCrew;
    [SerializeField] private ScNPCData[] advanceFriendshipLevel;
    [SerializeField] private string[] doorsToLockOnComplete;
    [SerializeField] private string[] doorsToUnlockOnComplete;
    [SerializeField] private bool rewardFriendshipPts;

    /// <summary>
    /// Both stay null until SetText runs, and dialogues is the dialogue array of questText.
    /// </summary>
    ScQuestText questText;
    ScGeneralText[] dialogues;

    /** Getters and Setters **/
    public QuestType GetQuestType()
    {
        return questType;
    }
    public string GetQuestName()
    {
        return questText.QuestName;
    }

    public string GetQuestDescription()
    {
        return questText.QuestDescription;
    }

    public ScNPCData GetNPCOwner()
    {
        return npcOwner;
    }

    public ScGoalData[] GetGoalsArray()
    {
        return goalsList;
    }

    public string[] GetLockedDoors()
    {
        return doorsToLock;
    }
    public string[] GetUnlockedDoors()
    {
        return doorsToUnlock;
    }

    public bool GetActivateNow()
    {
        return activateWhenAvailable;
    }

    public string GetActivateByScene()
    {
        return activateOnScene;
    }

    public bool GetActivateByNPC()
    {
        return activateByNPC;
    }

    public int GetActiveByDays()
    {
        return activateAfterDays;
    }
    
    public int GetExpiresInDays()
    {
        return expiresInDays.RandomInt;
    }

    public bool GetCloseWhenComplete()
    {
        return closeWhenCompleted;
    }

    public bool SkipCloseDialogue()
    {
        return skipCloseDialogue;
    }
    
    public bool PlayerChoosesToClose()
    {
        return playerDecidesToClose;
    }

    /// <summary>
    /// Changes this asset itself: the NPC owner is replaced, and only the first goal receives the
    /// timed save. goalsList must therefore hold at least one goal.
    /// </summary>
    public void SetVarablesForTimedQuest(ScQuestSaveTertiary questSaveTimed)
    {
        npcOwner = questSaveTimed.GetNPCQuestOwner();
        goalsList[0].SetUpTimedQuest(questSaveTimed);
    }

    public override string GetSaveIDPrefix()
    {
        // The prefix field is overwritten on every call, always with quest_.
        saveIDPrefix = "quest_";
        return saveIDPrefix;
    }
    public void SetText(ScQuestText questTextToStore)
    {
        questText = questTextToStore;
        dialogues = questText.QuestDialogue;
    }
    public ScGoalData GetGoalData(string goalSaveID)
    {
        // Linear search by saveID. The first match wins, and null means no goal in this quest has
        // that ID.
        for (int a = 0; a < goalsList.Length; a++)
        {
            if (goalsList[a].saveID == goalSaveID)
            {
                return goalsList[a];
            }
        }

        return null;
    }
    public ScGeneralText GetQuestDialogue(QuestState questState)
    {
        // Enum member names serve as dialogue keys, so the Completed state looks up the key
        // Completed.
        return GetQuestDialogue(questState.ToString());
    }
    public ScGeneralText GetQuestDialogue(string dialogueString)
    {
        // Keys compare by exact string equality. A missing key logs a warning and returns null,
        // which callers must handle.
        for (int a = 0; a < dialogues.Length; a++)
        {
            if (dialogueString == dialogues[a].Key)
            {
                return dialogues[a];
            }
        }

        Debug.LogWarning("The dialogue key: " + dialogueString + " for quest: " + GetQuestName() + " was not found in the Quest JSON.");
        return null;
    }

    public string GetGoalDescription(int goalIndex)
    {
        // goalIndex selects both the description and the goal, so GoalDescriptions and goalsList
        // must be in the same order. An index past the end of either array throws.
        string descriptionAtIndex = questText.GoalDescriptions[goalIndex];
        if (descriptionAtIndex.Contains("$amount"))
        {
            // For example, with requiredAmount 5, Remove $amount rocks becomes Remove 5 rocks.
            descriptionAtIndex = descriptionAtIndex.Replace("$amount", goalsList[goalIndex].GetGoalAmountString());
        }
        if (descriptionAtIndex.Contains("goalName"))
        {
            // The goal's dynamic name fills $goalName, such as the NPC name of a talk-to goal or
            // the item name of a relic goal.
            descriptionAtIndex = descriptionAtIndex.Replace("$goalName", goalsList[goalIndex].GetGoalDynamicName());
        }

        return descriptionAtIndex;
    }

    public void StartCompleteDialogue()
    {
        // Even with skipping off, a missing Completed key shows nothing, since the null text is
        // never passed to the UI.
        if (!skipCompletedDialogue)
        {
            ScGeneralText textForNpc = GetQuestDialogue(QuestState.Completed);
            if (textForNpc != null)
            {
                ScUIManager.Instance.CreateTextBox(textForNpc, npcOwner);
            }
        }
    }

    public bool SceneRequirementMet()
    {
        // An empty scene string means there is no scene requirement; otherwise the active scene
        // name must match it exactly.
        if(activateOnScene != string.Empty)
        {
            if (ScGameManager.Instance.GetSceneManager().GetActiveSceneName() == activateOnScene)
            {
                return true;
            }
        }
        else
        {
            return true;
        }

        return false;
    }

    public bool LocationRequirementMet()
    {
        // If no location is set, the requirement is met; otherwise the location's save must report
        // it discovered.
        if(mustHaveDiscoveredLocation != null)
        {
            return ScGameManager.Instance.GetLocationManager().GetLocationSave(mustHaveDiscoveredLocation).IsDiscovered();
        }
        else
        {
            return true;
        }
    }
    public bool CheckIfGoalsComplete()
    {
        // Only Incomplete goals block, so Complete and Closed both count as done. A quest with no
        // goals counts as complete.
        for (int a = 0;  a < goalsList.Length; a++)
        {
            if(goalsList[a].GetGoalState() == GoalState.Incomplete)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Doors can unlock on activation
    /// </summary>
    public void ManageDoorsOnActivate()
    {
        // The quest itself is passed along with the doors to lock, while unlocking takes just the
        // names.
        ScContentUnlocker.Instance.LockDoorsQuest(doorsToLock, this);
        ScContentUnlocker.Instance.UnlockDoors(doorsToUnlock);
    }

    /// <summary>
    /// Optional activations for when a quest is bieng activated. These fire instead of a locked door being clicked which is often the first activation.
    /// </summary>
    public void UnlockActivations()
    {
        //Unlock content
        if (unlockLocation != null)
        {
            // Only the two single locations are null-checked here; the arrays go to
            // ScContentUnlocker as they are.
            ScContentUnlocker.Instance.UnlockLocation(unlockLocation);
        }

        if (unlockExploring != null)
        {
            ScContentUnlocker.Instance.UnlockLocationExplore(unlockExploring);
        }

        ScContentUnlocker.Instance.SetDebugName(name);
        ScContentUnlocker.Instance.AddQuests(questsToAddAtActivation);
        ScContentUnlocker.Instance.AddCines(cinesToAddAtActivation);
        ScContentUnlocker.Instance.ChangeWalkingSchedule(activateWalkingSchedules);
        ScContentUnlocker.Instance.AddItems(addItemsOnActivation);
        ScContentUnlocker.Instance.UnlockStoreItems(unlockStoreItemsOnActivate, false);
        ScContentUnlocker.Instance.PurchaseStoreItems(purchaseStoreItemOnActivate);
        ScContentUnlocker.Instance.AddSpecialObjs(specialObjsAdd);
        ScContentUnlocker.Instance.RemoveSpecialObjs(specialObjsRemove);
        ScContentUnlocker.Instance.AddSmartNotifications(smartNotificationsActivate);
        ScContentUnlocker.Instance.AdvanceNPCFriendshipLevel(advFriendshipOnActivate);
    }

    /// <summary>
    /// Rewards are optional and only fire once a quest has been turned in vs a quest being completed which is often skipped.
    /// </summary>
    public void TurnInQuest()
    {
        //Update stats
        ScTrackerManager.Instance.CompleteQuest(this);

        //Unlock Content NOTE: ORDER MATTERS
        ScContentUnlocker.Instance.SetDebugName(name);
        // The tracker has already recorded the quest by this point. The unlocks that follow keep
        // the stated order, ending with door locks and unlocks before friendship points.
        ScContentUnlocker.Instance.AddQuests(unlockQuests);
        ScContentUnlocker.Instance.UnlockStoreItems(unlockStoreItemsAtComplete, false);
        ScContentUnlocker.Instance.PurchaseStoreItems(purchaseStoreItemsAtComplete);
        ScContentUnlocker.Instance.ChangeWalkingSchedule(changeWalkingSchedules);
        ScContentUnlocker.Instance.AddEmails(addEmails);
        ScContentUnlocker.Instance.AddItems(addItemsOnComplete);
        ScContentUnlocker.Instance.AddSpecialObjs(specialObjsAddOnComplete);
        ScContentUnlocker.Instance.RemoveSpecialObjs(specialObjsRemoveOnComplete);
        ScContentUnlocker.Instance.AddCrewMembers(addNPCToCrew);
        ScContentUnlocker.Instance.AdvanceNPCFriendshipLevel(advanceFriendshipLevel);
        ScContentUnlocker.Instance.LockDoorsQuest(doorsToLockOnComplete, this);
        ScContentUnlocker.Instance.UnlockDoors(doorsToUnlockOnComplete);

        //Reward friendship points for quest
        if (rewardFriendshipPts)
        {
            // Points go to npcOwner, which for a timed quest is the owner set by
            // SetVarablesForTimedQuest.
            ScContentUnlocker.Instance.AddFriendshipPointsForQuest(npcOwner);
        }

        //Remove active reminders/notifications
        for (int a = 0; a < goalsList.Length; a++)
        {
            // Each goal is closed, which sets its save to Closed and removes it from the goal
            // behavior it registered with.
            goalsList[a].CloseGoal();
        }

        //Cinematics are last to reduce errors of conflicting cinematics at same time
        ScContentUnlocker.Instance.AddCines(cinesToAddAtComplete);
    }

    /// <summary>
    /// Removing features for an expired quests.
    /// </summary>
    public void RemoveExpiredQuest()
    {
        // On expiry only two completion-side changes fire, the object removals and the door
        // unlocks, and each only when its array is non-empty. No turn-in rewards are granted.
        if(specialObjsRemoveOnComplete != null && specialObjsRemoveOnComplete.Length > 0)
        {
            ScContentUnlocker.Instance.RemoveSpecialObjs(specialObjsRemoveOnComplete);
        }

        if (doorsToUnlockOnComplete != null && doorsToUnlockOnComplete.Length > 0)
        {
            ScContentUnlocker.Instance.UnlockDoors(doorsToUnlockOnComplete);
        }

        //Remove active reminders/notifications
        for (int a = 0; a < goalsList.Length; a++)
        {
            // Goals are closed just as on turn-in, so their behaviors stop reporting progress.
            goalsList[a].CloseGoal();
        }
    }
}
