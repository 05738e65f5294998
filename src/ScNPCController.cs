/*
 * Handles the player's interactions with one NPC. Start gathers the game managers and SetUpNPC
 * loads this NPC's save, help text, birthday flag and quest icons. Primary interaction picks one
 * dialogue from a fixed priority list. Secondary interaction first routes to event or quest
 * dialogue. Otherwise it acts on the equipped item: special items lead to proposal, courtship or a
 * generic accept sequence, and other items go through gift limits. Several flows finish inside UI
 * callbacks. The subscribe flags record which handlers are attached so OnDisable can detach them.
 * A quest giver component is attached lazily when a quest is assigned.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScNPCController : ScInteractable
{
    [SerializeField] protected ScNPCData npcData;
    [SerializeField] private ScNPCNotificationIcons notificationIcon;
    [SerializeField] protected Animator bodyAnimator;
    [SerializeField] private ScInputHelpTextData nonCrewHelpText;
    [SerializeField] private ScInputHelpTextData crewHelpText;

    [Header("OPTIONAL INTERACT SFX")]
    [SerializeField] private ScSoundData sfxInteract;
    [SerializeField] private AudioSource sfxLocalInteract;

    private string proposeConfirmKey = "confirm_proposal";
    private string notifyFavGiftKey = "gift_favorite_found";

    /// <summary>
    /// Set in ReceiveGift and used for the response icon, dialogue and friendship points.
    /// </summary>
    private GiftLevel giftLevel;

    protected ScNPCSave npcSave;
    protected ScNPCMovement npcMovement;
    private ScNPCManager npcManager;
    private ScCalendar calendar;
    private ScQuestManager questManager;
    private ScQuestGiver questGiver;
    private ScUpgradeManager upgradeManager;
    private ScEventManager eventManager;
    private ScEventData activeEventData;
    /// <summary>
    /// Set in InteractSecondary and read later by the proposal, courtship and accept flows,
    /// including UI callbacks.
    /// </summary>
    private ScNPCSpecialtyItem specialItem;

    protected NPCState state;
    protected SceneCategory sceneCategory = SceneCategory.cine;

    protected bool isBirthday;
    /// <summary>
    /// Starts at random so the first active-mission check can go either way.
    /// UseActiveMissionDialogue then flips it on each call.
    /// </summary>
    private bool lastDiaWasActiveMission;

    private bool subscribeDialogue;
    private bool subscribeOptions;
    private bool subscribeCourtSelection;

    protected virtual void OnDisable()
    {
        // Tells the NPC manager this NPC is leaving before any still-attached UI handlers are
        // removed.
        npcManager.NPCExitingScene(npcData);

        if (subscribeDialogue)
        {
            ScUIManager.Instance.TextCompletedListeners -= ExecuteSpecialItems;
            subscribeDialogue = false;
        }
        if (subscribeOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= TryProposing;
            subscribeOptions = false;
        }
        if (subscribeCourtSelection)
        {
            ScUIManager.Instance.TextCompletedListeners -= OpenCourtshipSelection;
            subscribeCourtSelection = false;
        }   
    }

    private void Start()
    {
        npcManager = ScGameManager.Instance.GetNPCManager();
        calendar = ScGameManager.Instance.GetCalendarManager();
        questManager = ScGameManager.Instance.GetQuestManager();
        upgradeManager = ScGameManager.Instance.GetUpgradeManager();
        eventManager = ScGameManager.Instance.GetEventManager();

        activeEventData = eventManager.GetEventDayData();

        npcMovement = GetComponent<ScNPCMovement>();
        // Runs after the managers above are fetched, since SetUpNPC reads from them.
        SetUpNPC();
    }

    private void SetUpNPC()
    {
        npcSave = npcManager.GetNPCSave(npcData);

        // Crew members and non-crew NPCs show different input help text.
        if (npcSave.OnCrew()) { helpTextData = crewHelpText; }
        else { helpTextData = nonCrewHelpText; }   

        // A birthday needs both the quarter and the date to match the NPC's data.
        isBirthday = calendar.GetQuarterInternal() == npcData.GetBirthdayQuarter() && calendar.GetDateInternal() == npcData.GetBirthday();
        lastDiaWasActiveMission = Random.value <= 0.5f;

        DisplayNotificationIcon(false);
        questManager.CheckForNPCQuests(this);
        
        if (ScGameManager.Instance.GetSceneController() != null) { sceneCategory = ScGameManager.Instance.GetSceneController().GetSceneType(); }
        if (sfxInteract != null) { sfxInteract.SetUpLocalSound(sfxLocalInteract); }
    }

    public ScNPCData GetNPCData() { return npcData; }

    public void NPCStateChange()
    {
        if (questGiver) { questGiver.CheckForNotification(); }
    }

    public void DisplayNotificationIcon(bool iconOn)
    {
        if (iconOn)
        {
            // The state is read from the animator's npcState integer. A resting NPC gets no
            // new-quest icon even when asked for one.
            state = (NPCState)bodyAnimator.GetInteger("npcState"); ;
            if (state != NPCState.Resting) { notificationIcon.TurnOnNewQuestIcon(); }
            else { notificationIcon.TurnOffQuestIcon(); }	
        }
        else { notificationIcon.TurnOffQuestIcon(); }
    }
    
    public override void InteractPrimary()
    {
        // The state must be refreshed before IsSleeping, which compares against it.
        UpdateNPCSetState();
        if (IsSleeping()) { return; }

        ScTrackerManager.Instance.NPCInteractingWith(npcData, false);
        ChooseDialogue();
    }

    public override void InteractSecondary()
    {
        UpdateNPCSetState();
        if (IsSleeping()) { return; }

        PlayInteractSFX();
        // During an active event, secondary interaction only talks, so no items are given.
        if (eventManager.GetEventState() == EventState.Active) { ChooseDialogue(); return; }

        if (questGiver)
        {
            questGiver.SetQuestToUse();
            // Quests that are available or completed take precedence over items. Other quest
            // states fall through to the equipped item.
            if (questGiver.GetActiveQuestState() == QuestState.Available || questGiver.GetActiveQuestState() == QuestState.Completed) 
            { 
                ChooseDialogue(); return; 
            }
        }

        ScItemSave equippedItem = ScPlayerEquippedManager.Instance.GetEquipItem();

        if (equippedItem.item != null)
        {
            specialItem = npcData.CheckForSpecialtyItem(equippedItem.item);

            // Special items are checked before the crew and gift checks, so they also work on
            // non-crew NPCs.
            if (specialItem != null)
            {
                // item_178 leads to the proposal confirmation and item_911 to a courtship invite;
                // any other special item is accepted directly.
                if (specialItem.SpecialItem().saveID == "item_178") { ProposeConfirmation(); }
                else if (specialItem.SpecialItem().saveID == "item_911")
                {
                    // The date limit on the save is checked before the manager's once-per-day
                    // courtship limit. The bool passed to the notification tells these two cases
                    // apart.
                    if (!npcSave.CanAskOnDate())
                    {
                        ScNotificationManager.Instance.AddCourtshipMaxNotification(npcData, true);
                    }
                    else if (npcManager.AlreadyCourtedToday())
                    {
                        ScNotificationManager.Instance.AddCourtshipMaxNotification(npcData, false);
                    }
                    else { InviteToCourtship(); }
                }
                else
                {
                    ScTrackerManager.Instance.NPCGivenItem(npcData, equippedItem.item);
                    StartCoroutine(RecieveSpecialItem(SpecialtyItemStatus.Accept));
                    return;
                }
                return;
            }

            if (!npcData.CanAcceptGifts() || !npcSave.OnCrew())
            {
                // This is the case where NPC cannot accept gifts
                ScNotificationManager.Instance.AddGiftNonCrewNotification(npcData);
                return;
            }
            if (npcSave.OnCrew() && equippedItem.item.giftable)
            {
                // A birthday gift within the birthday allowance skips the weekly and daily limits
                // below.
                if (isBirthday && npcSave.CanGiveBirthdayGift())
                {
                    npcSave.UpdateBirthdayGiftTotal();
                    StartCoroutine(ReceiveGift(equippedItem.item));
                    return;
                }

                // The weekly limit is checked before the daily one, so a player over both sees the
                // weekly notification.
                if (!npcSave.CanGiveGiftTheWeek()) { ScNotificationManager.Instance.AddGiftDailyMaxNotification(npcData, true); return; }
                if (!npcSave.CanGiveGiftToday()) { ScNotificationManager.Instance.AddGiftDailyMaxNotification(npcData, false); return; }
                StartCoroutine(ReceiveGift(equippedItem.item));
            }
        }
    }

    protected virtual void UpdateNPCSetState() { state = (NPCState)bodyAnimator.GetInteger("npcState"); }

    protected virtual void ChooseDialogue()
    {
        PlayInteractSFX();

        ScGeneralText dialogue = null;

        // True only for crew members while the event manager has event data for the day.
        bool focusedOnClarissa = npcSave.OnCrew() && activeEventData != null;
        //EVENT DIALOGUE
        if (focusedOnClarissa && eventManager.GetEventState() == EventState.Active)
        {
            // The first match in the order below wins and returns. If an earlier step finds
            // nothing, dialogue is still null when the next step is reached.
            eventManager.SpeakingWithActiveEvent(npcData);

            dialogue = activeEventData.GetEventDialogue(npcData.saveID, EventState.Active);
            if (dialogue != null) { StartDialogue(dialogue, true); return; }
            else { Debug.LogWarning("K: " + npcData.name + " is missing active event dialogue."); }
        }

        //MISSION DIALOGUE
        if (questGiver)
        {
            questGiver.SetQuestToUse();

            if (questGiver.GetActiveQuestState() == QuestState.Available) { dialogue = questGiver.ProcessAvailableQuest(); }
            else if (questGiver.GetActiveQuestState() == QuestState.Completed) { dialogue = questGiver.ProcessCompleteQuest(); }

            // Quest dialogue passes false, so it never earns casual-talk points.
            if (dialogue != null) { SetNPCFocusToInteraction(); StartDialogue(dialogue, false); return; }
        }

        if (focusedOnClarissa)
        {
            dialogue = activeEventData.GetEventDialogue(npcData.saveID, eventManager.GetEventState());
            if (dialogue != null) { SetNPCFocusToInteraction(); StartDialogue(dialogue, true); return; }
        }

        // Crew members outside cine scenes skip commentary and instead reach the bad-news step
        // below.
        bool playerFocused = npcSave.OnCrew() && sceneCategory != SceneCategory.cine;

        //COMMENTARY DIALOGUE
        if (!playerFocused)
        {
            dialogue = npcSave.GetCommentary();
            if (dialogue != null) { SetNPCFocusToInteraction(); StartDialogue(dialogue, true); return; }
        }

        //ACTIVE MISSION 
        if (questGiver)
        {
            // The closed-quest check is reached only when UseActiveMissionDialogue returns false,
            // so an active quest alternates with the later fallbacks.
            if (UseActiveMissionDialogue()) { dialogue = questGiver.ProcessActiveQuest(); }
            else if (questGiver.GetActiveQuestState() == QuestState.Closed) { dialogue = questGiver.ProcessClosedQuest(); }

            if (dialogue != null) { SetNPCFocusToInteraction(); StartDialogue(dialogue, true); return; }
        }

        //BAD NEWS TALK
        if (playerFocused)
        {
            dialogue = npcData.GetDailyDialogue(NPCFriendshipLevel.OutlanderAfter.ToString());
            if (dialogue != null) { SetNPCFocusToInteraction(); StartDialogue(dialogue, true); return; }
        }

        //UPGRADE IN PROGRESS TALK
        if (upgradeManager.GetInConstructUpgrdList().Count > 0)
        {
            dialogue = npcData.GetUpgradeDialogue(upgradeManager.GetInConstructUpgrdList());
            if (dialogue != null) { SetNPCFocusToInteraction(); StartDialogue(dialogue, true); return; }
        }

        //LOCATION TALK
        dialogue = npcData.GetDailyDialogue(state.ToString());
        if (dialogue != null) { SetNPCFocusToInteraction(); StartDialogue(dialogue, true); return; }

        //RELATIONSHIP TALK
        dialogue = npcData.GetDailyDialogue(npcSave.GetNPCSaveFriendLevel().GetDialogueKey());
        if (dialogue != null) { SetNPCFocusToInteraction(); StartDialogue(dialogue, true); }
    }

    public bool IsSleeping()
    {
        // A resting NPC always answers with its resting dialogue, which earns no points. Callers
        // stop the interaction when this returns true.
        if (state == NPCState.Resting)
        {
            ScGeneralText dialogue = npcData.GetDailyDialogue(state.ToString());
            StartDialogue(dialogue, false);
            return true;
        }
        return false;
    }

    public void PlayInteractSFX() { if (sfxInteract != null) { sfxLocalInteract.Play(); } }

    public bool UseActiveMissionDialogue()
    {
        // Returns true at most every other call. Example: with the flag false and the quest active
        // it returns true and sets the flag, and the next call returns false and clears it.
        if (questGiver && !lastDiaWasActiveMission && questGiver.GetActiveQuestState() == QuestState.Active)
        { lastDiaWasActiveMission = true; return true; }

        lastDiaWasActiveMission = false;
        return false;
    }

    public void SetNPCFocusToInteraction() { npcMovement.SetNPCFocusOnPlayer(); }

    public void StartDialogue(ScGeneralText dialogue, bool qualifiesForPoints)
    {
        // Points go only to qualifying dialogue while the casual count is below 1. Example: a
        // count of 0 earns the bonus and a count of 1 does not.
        bool recieveBonusPts = qualifiesForPoints && npcSave.GetCasualDialogueCount() < 1;
        if (recieveBonusPts) { ScNotificationManager.Instance.NewCasualTalkActive(true); }

        ScUIManager.Instance.CreateTextBox(dialogue, npcData);

        // Points and the count are updated after the text box is created.
        if (recieveBonusPts) { npcSave.AdjustFriendshipPts(npcManager.GetFriendPtsCasualDialogue()); npcSave.UpdateCasualTalkCount(); }
    }

    public IEnumerator ReceiveGift(ScItemData gift)
    {
        // The NPC is held in place for the whole sequence and released on both the success and the
        // failure path.
        npcMovement.ReceivingGift(true);
        ScTrackerManager.Instance.NPCGivenItem(npcData, gift);
        ScTrackerManager.Instance.NPCGiftItem(npcData);

        // Waits for the player's hand-over animation. interactionSuccessful then decides whether
        // the gift is actually taken.
        yield return ScPlayerEquippedManager.Instance.StartPutIntoAnimation((int)GiftLevel.GiftNeutral);

        if (ScPlayerEquippedManager.Instance.interactionSuccessful)
        {
            ScGameManager.Instance.TimeAndControls(true, GameControllers.MiniSequence);
            SetNPCFocusToInteraction();

            giftLevel = npcData.GetGiftLevel(gift);
            // The favourite-gift notification needs a love-level gift and a true result from
            // FavoriteGiftFound.
            if (giftLevel == GiftLevel.GiftLove && npcSave.FavoriteGiftFound(gift)) { ScNotificationManager.Instance.AddNotification(notifyFavGiftKey, npcData.GetPortrait(NPCPortrait.PhotoCrop), false); }

            npcSave.UpdateGiftTotal();

            yield return notificationIcon.TurnOnGiftResponse(giftLevel);

            ScNotificationManager.Instance.NewGiftActive(true);

            ScGeneralText giftDialogue = npcData.GetGiftDialogue(isBirthday, giftLevel);
            ScUIManager.Instance.CreateTextBox(giftDialogue, npcData);

            // Points depend on the item's sell value, the gift level and whether it is the NPC's
            // birthday.
            int friendPts = npcManager.GetFriendPtsGift(gift.sellValue, giftLevel, isBirthday);
            npcSave.AdjustFriendshipPts(friendPts);

            yield return notificationIcon.GiftIconFinished();
            npcMovement.ReceivingGift(false);
            // This call with false pairs with the one made with true at the start of the success
            // path.
            ScGameManager.Instance.TimeAndControls(false, GameControllers.MiniSequence);
        }
        else { npcMovement.ReceivingGift(false); }
    }

    public void ProposeConfirmation()
    {
        // A married player can only use this on their spouse, which goes straight to the
        // accept-spouse sequence. Any other NPC gives the married notification.
        if (!ScPlayerStats.Instance.IsPlayerSingle())
        {
            if (npcSave.npcData.saveID == ScPlayerStats.Instance.GetPlayerStatsSave().GetSpouseID())
            {
                SetNPCFocusToInteraction(); StartCoroutine(RecieveSpecialItem(SpecialtyItemStatus.AcceptSpouse));
                return; 
            }
            else { ScNotificationManager.Instance.AddNotification(specialItem.GetNotifyPlayerMarriedKey(), specialItem.GetSpecialItemImage(), true); return; }
        }

        if (!npcSave.npcData.IsSingle()) { ScNotificationManager.Instance.AddNotification(specialItem.GetNotifyNPCFailKey(), specialItem.GetSpecialItemImage(), true); return; }

        SetNPCFocusToInteraction();
        // The answer arrives through TryProposing once the player picks an option in the
        // confirmation box.
        ScUIManager.Instance.OptionSelectedListeners += TryProposing;
        subscribeOptions = true;
        ScUIManager.Instance.CreateTextBox(proposeConfirmKey);
    }

    public void TryProposing(int optionSelected)
    {
        // Unsubscribes first so one answer is handled once. Only option 2 proceeds to Propose.
        ScUIManager.Instance.OptionSelectedListeners -= TryProposing;
        subscribeOptions = false;
        if (optionSelected == 2) { Propose(); }
    }

    public void Propose()
    {
        ScNPCFriendshipLevel bestFriend = npcManager.GetNPCFriendLevelByEnum(NPCFriendshipLevel.BestFriend);
        // The conditions are checked in order: best-friend level, then at least 2 courtships, then
        // a master bedroom. Example: a best friend with 1 courtship is rejected with
        // RejectCourtshipStatus.
        if (npcSave.GetFriendLvID() == bestFriend.saveID)
        {
            if (npcSave.GetCourtshipCount() >= 2)
            {
                if (ScGameManager.Instance.GetUpgradeManager().HasMasterBedroom())
                {
                    GetEngaged();
                }
                else { RejectSpecialItem(SpecialtyItemStatus.RejectHouseStatus); }
            }
            else { RejectSpecialItem(SpecialtyItemStatus.RejectCourtshipStatus);  }
        }
        else { RejectSpecialItem(SpecialtyItemStatus.RejectFriendStatus); }
    }

    private void GetEngaged()
    {
        SetNPCFocusToInteraction();
        ScPlayerStats.Instance.GetEngaged(npcData);
    }

    private void RejectSpecialItem(SpecialtyItemStatus rejectStatus)
    {
        // The rejection text key comes from the special item for the given status.
        ScGeneralText text = npcData.GetDialogue(specialItem.GetSpecialityDialogue(rejectStatus));
        SetNPCFocusToInteraction();
        ScUIManager.Instance.CreateTextBox(text, npcData);
    }

    private IEnumerator RecieveSpecialItem(SpecialtyItemStatus acceptStatus)
    {
        yield return ScPlayerEquippedManager.Instance.StartPutIntoAnimation((int)GiftLevel.GiftNeutral);

        if (ScPlayerEquippedManager.Instance.interactionSuccessful)
        {
            SetNPCFocusToInteraction();
            ScGameManager.Instance.TimeAndControls(true, GameControllers.MiniSequence);

            ScGeneralText text = npcData.GetDialogue(specialItem.GetSpecialityDialogue(acceptStatus));
            ScUIManager.Instance.CreateTextBox(text, npcData);

            // The item's actions run in ExecuteSpecialItems once the player finishes reading this
            // text.
            ScUIManager.Instance.TextCompletedListeners += ExecuteSpecialItems;
            subscribeDialogue = true;

            ScGameManager.Instance.TimeAndControls(false, GameControllers.MiniSequence);
        }
    }

    public void ExecuteSpecialItems()
    {   
        // Detaches itself before running the actions, so they run once per accepted item.
        ScUIManager.Instance.TextCompletedListeners -= ExecuteSpecialItems;
        subscribeDialogue = false;

        specialItem.ExecuteSpecialItemActions();
    }

    public void InviteToCourtship()
    {
        // First Check to see if Player is single
        if (!ScPlayerStats.Instance.IsPlayerSingle())
        {
            // Player is not single then check to see if they are already Married to this NPC
            if (npcSave.npcData.saveID == ScPlayerStats.Instance.GetPlayerStatsSave().GetSpouseID())
            { 
                SetNPCFocusToInteraction();
                StartCourtshipSelection(true); 
                return; 
            }

            // Otherwise show Notification that they're Married
            else { ScNotificationManager.Instance.AddNotification(specialItem.GetNotifyPlayerMarriedKey(), specialItem.GetSpecialItemImage(), true); return; }
        }

        // Check to see if the NPC is Married?
        if (!npcSave.npcData.IsSingle()) { ScNotificationManager.Instance.AddNotification(specialItem.GetNotifyNPCFailKey(), specialItem.GetSpecialItemImage(), true); return; }

        // NPC is single so move on to see if they're a friend of at least Friend level
        SetNPCFocusToInteraction();

        // Reaching the Friend level or any level above it is enough to open the selection.
        ScNPCFriendshipLevel friendLv = npcManager.GetNPCFriendLevelByEnum(NPCFriendshipLevel.Friend);
        if (npcManager.IsNpcAtOrAboveFriendLv(npcSave, friendLv))
        {
            StartCourtshipSelection(false);
        }
        else { RejectSpecialItem(SpecialtyItemStatus.RejectFriendStatus); }
    }

    public void StartCourtshipSelection(bool isSpouse)
    {
        SpecialtyItemStatus status = SpecialtyItemStatus.Accept;
        if (isSpouse) { status = SpecialtyItemStatus.AcceptSpouse; }

        // The NPC is registered for courtship before the dialogue starts, so the selection window
        // opened later can use it.
        npcManager.SetNPCToCourt(npcSave);

        ScGeneralText text = npcData.GetDialogue(specialItem.GetSpecialityDialogue(status));
        ScUIManager.Instance.CreateTextBox(text, npcData);

        ScGameManager.Instance.TimeAndControls(true, GameControllers.LiveSequence);

        // The window opens from OpenCourtshipSelection once this text is completed.
        ScUIManager.Instance.TextCompletedListeners += OpenCourtshipSelection;
        subscribeCourtSelection = true;
    }

    public void OpenCourtshipSelection()
    {
        ScUIManager.Instance.TextCompletedListeners -= OpenCourtshipSelection;
        subscribeCourtSelection = false;

        ScUIManager.Instance.OpenWindow(Window.courtshipSelect);

        // This call with false pairs with the LiveSequence call made with true in
        // StartCourtshipSelection.
        ScGameManager.Instance.TimeAndControls(false, GameControllers.LiveSequence);
    }

    public void TriggerReaction() { bodyAnimator.SetTrigger("isReacting"); }

    public void PlayNPCAction(int actionInt)
    {
        bodyAnimator.SetInteger("npcAction", actionInt);
        // playAction stays true until NPCActionFinished clears it.
        bodyAnimator.SetBool("playAction", true);
    }

    public virtual void NPCActionFinished() { bodyAnimator.SetBool("playAction", false); }

    public void ExpressionAlert(ExpressionIcons expression) { notificationIcon.ExpressionNPCAlert(expression); }

    public void AddActiveQuestToNPC(ScQuestSave questToAssign)
    {
        // Reuses an existing quest giver component or adds one, so several quests can share one
        // list.
        questGiver = gameObject.GetComponent<ScQuestGiver>();
        if (questGiver == null) { questGiver = gameObject.AddComponent<ScQuestGiver>(); }
        questGiver.AddQuestToList(questToAssign);
    }
}
