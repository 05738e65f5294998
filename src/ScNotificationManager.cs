/*
 * Central queue for what the player is told outside direct input: widget notifications, quest
 * notifications, NPC dialogue, save-backed smart notifications, unlock pop-ups, solo dialogue,
 * credit changes and alert icons. Callers add to separate lists or set flags, and
 * PlayNextNotification drains them when the game manager allows it, opening at most one pop-up per
 * call and otherwise starting the next widget. WidgetClosed clears widget state and chains to the
 * next item, and UnlockPopUpComplete removes a finished unlock pop-up. Smart notifications are
 * also part of the player save, restored by LoadSave and counted down by AdvanceDayNotifications.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScNotificationManager : MonoBehaviour, IManager
{
    /// <summary>
    /// Source of every smart notification definition; each entry must be an ScNotificationSmartData
    /// with a unique saveID, or building the lookup throws.
    /// </summary>
    [SerializeField] private ScSaveIDDatabase smartNotificationsDatabase;

    [SerializeField] private ScIconAlert powerAlertIcon;

    [SerializeField] private Sprite spacePackIcon;

    [SerializeField] private GameObject questIconAlert;

    [SerializeField] private Sprite dayNotifySprite;
    [SerializeField] private Sprite daySatNotifySprite;
    [SerializeField] private Sprite nightNotifySprite;
    [SerializeField] private Sprite midnightWarnSprite;
    [SerializeField] private Sprite courtshipSprite;

    /// <summary>
    /// This flag, locationPlate and inventoryOverflow are one-shot requests consumed by
    /// PlayNextNotification or PopUpPending and reset to false once acted on.
    /// </summary>
    private bool powerAlert;
    private bool locationPlate;
    private bool inventoryOverflow;
    /// <summary>
    /// Plain state for other code, read through IsDialogueForNewGift and
    /// IsDialogueForNewCasualTalk; nothing here resets it.
    /// </summary>
    private bool notifyNPCGift;
    private bool notifyCasualTalk;

    /// <summary>
    /// Set by AddSceneFailPause and handled first in PopUpPending, ahead of every other pop-up.
    /// </summary>
    private bool sceneFailed;

    /// <summary>
    /// Pending smart notifications; this list object is what GetNotificationsSave hands out for
    /// saving, and LoadSave replaces it with the saved one.
    /// </summary>
    private List<ScNotificationSave> smartNotifications = new List<ScNotificationSave>();
    private Dictionary<string, ScNotificationSmartData> smartNotificationDict =
        new Dictionary<string, ScNotificationSmartData>();

    /// <summary>
    /// Parallel to notifySprites: index i of each belongs to the same notification, so every add
    /// and remove touches both lists. The head stays in place while its widget shows and is removed
    /// in WidgetClosed.
    /// </summary>
    private List<ScGeneralText> notifyQueue = new List<ScGeneralText>();
    private List<Sprite> notifySprites = new List<Sprite>();

    private List<string> questNotifications = new List<string>();

    /// <summary>
    /// Parallel to dialogueOwners, paired by index like the other queue pairs.
    /// </summary>
    private List<ScGeneralText> dialogueQueue = new List<ScGeneralText>();
    private List<ScNPCData> dialogueOwners = new List<ScNPCData>();

    /// <summary>
    /// Credit changes held until PlayNextNotification may run, then applied in order.
    /// </summary>
    private List<int> creditAmounts = new List<int>();

    /// <summary>
    /// Parallel to unlockPopUpQueue; the head is opened by PopUpPending but removed only in
    /// UnlockPopUpComplete.
    /// </summary>
    private List<Sprite> unlockPopupImages = new List<Sprite>();
    private List<ScUnlockText> unlockPopUpQueue = new List<ScUnlockText>();

    private List<ScSoloDialogue> soloDialogue = new List<ScSoloDialogue>();

    private const string PAUSE_SCENE_FAIL = "pause_scene_fail";

    private ScGeneralText dayNotify;
    private const string dayKey = "day_mode";
    private ScGeneralText daySatNotify;
    private const string daySatKey = "day_mode_sat";
    private ScGeneralText nightNotify;
    private const string nightKey = "night_mode";
    private ScGeneralText midnightWarnNotify;
    private const string midnightWarnKey = "midnight_warning";
    private ScGeneralText inventoryFullNotify;
    private const string inventoryFullKey = "inventory_full";
    private ScGeneralText giftNonCrewNotify;
    private const string giftNonCrewKey = "gift_non_crew";
    private ScGeneralText giftDayMaxNotify;
    private const string giftDayMaxKey = "gift_day_max";
    private ScGeneralText giftWkMaxNotify;
    private const string giftWkMaxKey = "gift_week_max";
    private ScGeneralText courtDayMaxNotify;
    private const string courtDayMaxKey = "date_day_max";
    private ScGeneralText courtWkMaxNotify;
    private const string courtWkMaxKey = "date_week_max";
    private ScGeneralText outWaterNotify;
    private const string outOfWaterKey = "out_water";
    private ScGeneralText toolLevelFailNotify;
    private const string toolLevelFailKey = "tool_level_fail";
    private ScGeneralText noMicrobesNotify;
    private const string noMicrobesKey = "no_microbes";
    private ScGeneralText friendAcquaintNotify;
    private const string friendAcquaintKey = "friend_acquaintance";
    private ScGeneralText friendGoodNotify;
    private const string friendGoodKey = "friend_good";
    /// <summary>
    /// True while a location plate or queued widget is showing; it blocks the next one and the
    /// completion event.
    /// </summary>
    private bool notifyInProgress;
    /// <summary>
    /// True only while a notifyQueue widget is showing, which tells CancelNotificationFromQueue
    /// that index 0 is on screen.
    /// </summary>
    private bool notifyWidgetInProgress;
    /// <summary>
    /// Tracked apart from notifyInProgress, so a quest widget can show at the same time as a
    /// regular notification.
    /// </summary>
    private bool notifyQuestInProgress;
    private ScSceneManager sceneManager;
    private ScCalendar calendar;

    public static ScNotificationManager Instance { get; set; }

    public delegate void NotificationBlockersComplete();
    /// <summary>
    /// Raised from PlayNextNotification whenever no pop-up was opened and no notification is in
    /// progress, just before the next widget may start.
    /// </summary>
    public event NotificationBlockersComplete NotificationsCompleteListeners;

    public List<ScNotificationSave> GetNotificationsSave()
    {
        return smartNotifications;
    }

    private void OnDisable()
    {
        // Removes the subscription made at the end of SetUpManager.
        ScGameManager.Instance.GameRunningListeners -= PlayNextNotification;
    }

    public void SetUpManager()
    {
        // This is a singleton, as it is referenced by every window
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
        }
        // End singleton block

        ScLocalizationManager locManager = ScLocalizationManager.Instance;

        dayNotify = locManager.GetText(dayKey);
        daySatNotify = locManager.GetText(daySatKey);
        nightNotify = locManager.GetText(nightKey);
        midnightWarnNotify = locManager.GetText(midnightWarnKey);
        inventoryFullNotify = locManager.GetText(inventoryFullKey);
        giftNonCrewNotify = locManager.GetText(giftNonCrewKey);
        giftDayMaxNotify = locManager.GetText(giftDayMaxKey);
        giftWkMaxNotify = locManager.GetText(giftWkMaxKey);
        courtDayMaxNotify = locManager.GetText(courtDayMaxKey);
        courtWkMaxNotify = locManager.GetText(courtWkMaxKey);
        outWaterNotify = locManager.GetText(outOfWaterKey);
        toolLevelFailNotify = locManager.GetText(toolLevelFailKey);
        noMicrobesNotify = locManager.GetText(noMicrobesKey);
        friendAcquaintNotify = locManager.GetText(friendAcquaintKey);
        friendGoodNotify = locManager.GetText(friendGoodKey);

        // Must run before LoadSave, which resolves saved IDs through the dictionary built here.
        BuildSmartNotificationDatabase();

        sceneManager = ScGameManager.Instance.GetSceneManager();
        calendar = ScGameManager.Instance.GetCalendarManager();

        // Each time the game manager raises this event, pending notifications get another chance
        // to play.
        ScGameManager.Instance.GameRunningListeners += PlayNextNotification;
    }

    private void BuildSmartNotificationDatabase()
    {
        List<ScSaveIDData> allNotificationData = smartNotificationsDatabase.GetAllData();
        for(int i = 0; i < allNotificationData.Count; i++)
        {
            // A direct cast, so an entry of another type throws instead of being skipped;
            // Dictionary.Add also throws on a repeated saveID.
            ScNotificationSmartData notifyData = (ScNotificationSmartData)allNotificationData[i];
            smartNotificationDict.Add(notifyData.saveID, notifyData);
        }
    }

    public IEnumerator LoadSave(ScPlayerSave playerSave)
    {
        // Takes the saved list as the live list; its entries hold only an ID and a day count, so
        // each is relinked to its definition below.
        smartNotifications = playerSave.GetNotificationsSave();

        for(int i = 0; i < smartNotifications.Count; i++)
        {
            smartNotifications[i].SetNotificationDataOnSave(
                GetSmartNotificationData(smartNotifications[i].GetNotificationID()));
        }

        yield return null;
    }

    /// <summary>
    /// Returns null for an ID with no matching definition, after logging an error.
    /// </summary>
    private ScNotificationSmartData GetSmartNotificationData(string notifyID)
    {
        if (smartNotificationDict.ContainsKey(notifyID))
        {
            return smartNotificationDict[notifyID];
        }

        // Should never happen, but just in case...
        Debug.LogError("K: A smart notification save exists that is missing smart notification data. " +
            "Make sure there is a matching data file for this save: " + notifyID);
        return null;
    }

    public IEnumerator AdvanceDayNotifications(int advanceDays)
    {
        for(int i = 0; i < smartNotifications.Count; i++)
        {
            // Counts each save's wait down by the given days; values may drop below zero, which
            // still counts as ready.
            smartNotifications[i].AdvanceDay(advanceDays);
        }

        yield return null;
    }

    public void InventoryOverflowActivate()
    {
        // Only raises the flag; the overflow window opens from PopUpPending on the next
        // PlayNextNotification.
        inventoryOverflow = true;
    }

    public void AddCreditsWhenTimeStarts(int creditsToAdjust)
    {
        // Not applied here; PlayNextNotification pays it out once notifications are allowed to
        // play.
        creditAmounts.Add(creditsToAdjust);
    }

    public void AddLocationNotification()
    {
        // The plate shows before any queued widget notification, on the next PlayNextNotification
        // that opens no pop-up.
        locationPlate = true;
    }

    public void AlertIconOn(AlertIcons iconToAlert, bool turnOn)
    {
        switch (iconToAlert)
        {
            case AlertIcons.Power:
                {
                    // Acted on later: PlayNextNotification lights the power button alert and
                    // clears the flag. Passing false only cancels a request not yet shown.
                    powerAlert = turnOn;
                    break;
                }
            case AlertIcons.QuestBtn:
                {
                    // Applied at once, and only when the state actually changes.
                    if (questIconAlert.activeSelf != turnOn)
                    {
                        questIconAlert.SetActive(turnOn);
                    }
                    break;
                }
        }
    }

    public void AddSmartNotification(ScNotificationSmartData smartNotification)
    {
        ScNotificationSave newSave = new ScNotificationSave(smartNotification);

        // A new save starts with the definition's day delay, so even with PlayImmediately it is
        // only shown once that delay has run out and its scene rule allows it.
        smartNotifications.Add(newSave);

        if (smartNotification.PlayImmediately())
        {
            PlayNextNotification();
        }
    }

    public void AddNotificationDay()
    {
        // Saturday gets its own text and sprite; both variants share the duplicate check in
        // AddNotification.
        if (calendar.GetDayOfWeek() == System.DayOfWeek.Saturday)
        {
            AddNotification(daySatNotify, daySatNotifySprite, true);
        }
        else
        {
            AddNotification(dayNotify, dayNotifySprite, true);
        }
    }

    public void CancelNotificationDay()
    {
        // Both variants are cancelled since either one may have been queued.
        CancelNotificationFromQueue(dayNotify);
        CancelNotificationFromQueue(daySatNotify);
    }

    public void AddNotificationNight()
    {
        AddNotification(nightNotify, nightNotifySprite, true);
    }

    public void AddNotificationMidnightWarn()
    {
        AddNotification(midnightWarnNotify, midnightWarnSprite, true);
    }

    public void CancelNotificationMidnightWarn()
    {
        CancelNotificationFromQueue(midnightWarnNotify);
    }

    public void AddNotificationInventoryFull()
    {
        AddNotification(inventoryFullNotify, spacePackIcon, true);
    }

    public void AddNotificationOutWater(Sprite wateringToolIcon)
    {
        AddNotification(outWaterNotify, wateringToolIcon, true);
    }

    public void AddNotificationToolLevelFail(Sprite toolIcon)
    {
        AddNotification(toolLevelFailNotify, toolIcon, true);
    }

    public void AddNotificationNoMicrobes(Sprite toolIcon)
    {
        AddNotification(noMicrobesNotify, toolIcon, true);
    }

    public void AddNotificationObservation(string textKey,
        Sprite supportImage, bool playNow)
    {
        ScGeneralText notice = ScLocalizationManager.Instance.GetText(textKey);

        // Goes straight to the queue, so unlike AddNotification it can add the same text twice.
        AddNotificationToQueue(notice, supportImage, playNow);
    }

    public void AddNotification(string textKey,
        Sprite supportImage, bool playNow)
    {
        ScGeneralText notice = ScLocalizationManager.Instance.GetText(textKey);

        AddNotification(notice, supportImage, playNow);
    }

    public void AddNotification(ScGeneralText text,
        Sprite supportImage, bool playNow)
    {
        // Duplicate check on the text object, so a text already waiting is not queued again.
        if (!notifyQueue.Contains(text))
        {
            AddNotificationToQueue(text, supportImage, playNow);
        }
    }

    public void AddNotificationToQueue(ScGeneralText text,
        Sprite supportImage, bool playNow)
    {
        notifyQueue.Add(text);
        notifySprites.Add(supportImage);

        if (playNow)
        {
            PlayNextNotification();
        }
    }

    public void CancelNotificationFromQueue(ScGeneralText notifyTextToRemove)
    {
        if (notifyQueue.Contains(notifyTextToRemove))
        {
            // Finds the first matching index. A match at index 0 is left in place while its widget
            // is on screen, since WidgetClosed removes the head when that widget closes and would
            // otherwise drop the next notification.
            int index = -1;
            for (int i = 0; i < notifyQueue.Count; i++)
            {
                if (notifyQueue[i] == notifyTextToRemove)
                {
                    index = i;
                    break;
                }
            }
            if (index != -1 && !(index == 0 && notifyWidgetInProgress))
            {
                notifyQueue.Remove(notifyQueue[index]);
                notifySprites.Remove(notifySprites[index]);
            }
        }
    }

    public void NewGiftActive(bool active)
    {
        notifyNPCGift = active;
    }

    public bool IsDialogueForNewGift()
    {
        return notifyNPCGift;
    }

    public void NewCasualTalkActive(bool active)
    {
        notifyCasualTalk = active;
    }

    public bool IsDialogueForNewCasualTalk()
    {
        return notifyCasualTalk;
    }

    public void AddGiftNonCrewNotification(ScNPCData nonCrew)
    {
        Sprite npcSprite = nonCrew.GetPortrait(NPCPortrait.PhotoCrop);

        ScUIManager ui = ScUIManager.Instance;
        ScGeneralText notice = ui.ReplaceSmartText(
            giftNonCrewNotify, "$npcName", nonCrew.GetName());

        // Each call builds fresh text, so these additions skip the duplicate check and always
        // queue and try to play.
        notifyQueue.Add(notice);
        notifySprites.Add(npcSprite);

        PlayNextNotification();
    }

    public void AddGiftDailyMaxNotification(ScNPCData receiver, bool weekNotice)
    {
        Sprite npcSprite = receiver.GetPortrait(NPCPortrait.PhotoCrop);
        ScUIManager ui = ScUIManager.Instance;
        ScGeneralText notice;

        if (weekNotice)
        {
            notice = ui.ReplaceSmartText(
                giftWkMaxNotify, "$npcName", receiver.GetName());
        }
        else
        {
            notice = ui.ReplaceSmartText(
                giftDayMaxNotify, "$npcName", receiver.GetName());
        }

        notifyQueue.Add(notice);
        notifySprites.Add(npcSprite);

        PlayNextNotification();
    }

    public void AddCourtshipMaxNotification(ScNPCData receiver, bool weekNotice)
    {
        Sprite npcSprite;
        ScUIManager ui = ScUIManager.Instance;
        ScGeneralText notice;

        if (weekNotice)
        {
            // The weekly notice uses the NPC's portrait and name; the daily one uses the fixed
            // courtship sprite and its text unchanged.
            npcSprite = receiver.GetPortrait(NPCPortrait.PhotoCrop);

            notice = ui.ReplaceSmartText(
                courtWkMaxNotify, "$npcName", receiver.GetName());
        }
        else
        {
            npcSprite = courtshipSprite;
            notice = courtDayMaxNotify;
        }

        notifyQueue.Add(notice);
        notifySprites.Add(npcSprite);

        PlayNextNotification();
    }

    public void AddNotificationFriendship(NPCFriendshipLevel friendLv, ScNPCData npc)
    {
        Sprite npcSprite = npc.GetPortrait(NPCPortrait.PhotoCrop);
        ScUIManager ui = ScUIManager.Instance;
        ScGeneralText notice;

        if (friendLv == NPCFriendshipLevel.Acquaintance)
        {
            notice = ui.ReplaceSmartText(friendAcquaintNotify, "$npcName", npc.GetName());
        }
        else
        {
            notice = ui.ReplaceSmartText(friendGoodNotify, "$npcName", npc.GetName());
        }

        // Queued without calling PlayNextNotification, so it shows the next time something else
        // triggers playback.
        notifyQueue.Add(notice);
        notifySprites.Add(npcSprite);
    }

    public void AddNotificationWithItemByItem(string textKey,
        ScItemData scItem, bool playNow)
    {
        ScGeneralText item = ScLocalizationManager.Instance.GetText(textKey);
        ScGeneralText notice = ScUIManager.Instance.ReplaceSmartText(
            item, "$itemName", scItem.itemName);

        notifyQueue.Add(notice);
        notifySprites.Add(scItem.itemSprite);

        if (playNow)
        {
            PlayNextNotification();
        }
    }

    public void AddQuestNotification(string text)
    {
        // Exact string duplicates are ignored.
        if (!questNotifications.Contains(text))
        {
            questNotifications.Add(text);
        }
    }

    public void AddAvailableDialogue(ScGeneralText newDialogue,
        ScNPCData npcSprite, bool playNow)
    {
        // The NPC data is stored in dialogueOwners at the same index as its line, and PopUpPending
        // shows and removes them as a pair.
        dialogueQueue.Add(newDialogue);
        dialogueOwners.Add(npcSprite);

        if (playNow)
        {
            PlayNextNotification();
        }
    }

    public void AddUnlockPopUp(Sprite mainSprite, ScUnlockText unlockText, bool playNow = false)
    {
        unlockPopupImages.Add(mainSprite);
        unlockPopUpQueue.Add(unlockText);

        if (playNow)
        {
            PlayNextNotification();
        }
    }

    public void AddSoloDialogue(ScSoloDialogue soloDialogueToAdd)
    {
        // Always tries to play at once; this method has no playNow option.
        soloDialogue.Add(soloDialogueToAdd);
        PlayNextNotification();
    }

    public void AddSceneFailPause()
    {
        // A scene failure outranks every other pop-up and also cancels a pending location plate.
        sceneFailed = true;
        PlayNextNotification();
    }

    public void PlayNextNotification()
    {
        // Nothing runs when the game manager refuses, including credit payouts and the power
        // alert, which stay pending. When a pop-up does open, widget and quest notifications wait
        // for a later call, but credits and the power alert below are still handled.
        if (ScGameManager.Instance.CanPlayNotification())
        {
            // Pop-ups have first priority
            if (!PopUpPending())
            {
                // Play each notification if possible
                if (!notifyInProgress)
                {
                    NotificationsCompleteListeners?.Invoke();

                    // Play a notification
                    if (locationPlate)
                    {
                        // A location plate takes precedence over the queue; its flag clears right
                        // away, while a queued notification stays at index 0 until WidgetClosed
                        // removes it.
                        notifyInProgress = true;
                        ScUIManager.Instance.OpenWindowWidget(WindowWidgets.notifyLocation);
                        locationPlate = false;
                    }
                    else if (notifyQueue.Count > 0)
                    {
                        notifyInProgress = true;
                        notifyWidgetInProgress = true;

                        ScUIManager.Instance.CreateWidgetNotification(
                            notifyQueue[0], notifySprites[0]);
                    }
                }

                // Play a quest notification
                if (!notifyQuestInProgress && questNotifications.Count > 0)
                {
                    // Checked independently of the regular notification, so both kinds may be on
                    // screen at once.
                    notifyQuestInProgress = true;
                    ScUIManager.Instance.CreateWidgetQuestNotification(
                        questNotifications[0]);
                }
            }

            // Add credit earning gifts
            while (creditAmounts.Count > 0)
            {
                // Pays out every pending amount in order; queued 50 and -20 apply +50, then -20.
                ScPlayerStats.Instance.AdjustStat(
                    PlayerStat.Credits, creditAmounts[0]);
                creditAmounts.RemoveAt(0);
            }

            if (powerAlert)
            {
                powerAlertIcon.ActivateBtnAlert();

                powerAlert = false;
            }
        }
    }

    /// <summary>
    /// Opens at most one pop-up per call, in a fixed priority: scene failure, inventory overflow,
    /// queued dialogue, an active smart notification, unlock pop-ups, then solo dialogue. Returning
    /// true makes PlayNextNotification hold back widget notifications.
    /// </summary>
    public bool PopUpPending()
    {
        if (sceneFailed)
        {
            locationPlate = false;
            ScUIManager.Instance.OpenPauseOverlay(PAUSE_SCENE_FAIL);
            sceneFailed = false;
            return true;
        }
        if (inventoryOverflow)
        {
            ScUIManager.Instance.OpenWindow(Window.inventoryOverflow);
            inventoryOverflow = false;
            return true;
        }
        if (dialogueQueue.Count > 0)
        {
            ScUIManager.Instance.CreateTextBox(
                dialogueQueue[0], dialogueOwners[0]);

            // Dialogue is removed as soon as its text box opens, unlike unlock pop-ups.
            dialogueQueue.Remove(dialogueQueue[0]);
            dialogueOwners.Remove(dialogueOwners[0]);
            return true;
        }
        if (smartNotifications.Count > 0)
        {
            // Only the first save that is both ready and allowed in the active scene is shown; the
            // rest stay for later calls.
            ScNotificationSave activeSmartSave = GetActiveSmartNotification();
            if (activeSmartSave != null)
            {
                ScUIManager.Instance.CreateTextBox(
                    activeSmartSave.notificationData.GetDialogue(),
                    activeSmartSave.notificationData.GetNPCData());

                // Removed after showing, so each smart notification plays only once.
                smartNotifications.Remove(activeSmartSave);

                return true;
            }
        }
        if (unlockPopUpQueue.Count > 0)
        {
            // Left at the head of the queue; UnlockPopUpComplete removes it.
            ScUIManager.Instance.OpenUnlockPopUp(
                unlockPopupImages[0], unlockPopUpQueue[0]);

            return true;
        }
        if (soloDialogue.Count > 0)
        {
            ScUIManager.Instance.CreateTextBox(soloDialogue[0].GetSoloText(),
                soloDialogue[0].GetSoloNPCData());
            soloDialogue.Remove(soloDialogue[0]);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each case removes the head item for the kind of widget that closed and clears its flags so
    /// the next one of that kind can start.
    /// </summary>
    public void WidgetClosed(WindowWidgets wndOverlay, bool interrupted)
    {
        switch (wndOverlay)
        {
            case WindowWidgets.notify:
                notifySprites.Remove(notifySprites[0]);
                notifyQueue.Remove(notifyQueue[0]);
                notifyInProgress = false;
                notifyWidgetInProgress = false;
                break;
            case WindowWidgets.notifyQuest:
                questNotifications.Remove(questNotifications[0]);
                notifyQuestInProgress = false;
                break;
            case WindowWidgets.notifyLocation:
                notifyInProgress = false;
                break;
        }

        // An interrupted close only clears state; the next notification waits for another trigger.
        if (!interrupted)
        {
            PlayNextNotification();
        }
    }

    public void UnlockPopUpComplete()
    {
        // Guarded against an empty queue, so an extra call does nothing.
        if (unlockPopUpQueue.Count > 0)
        {
            unlockPopUpQueue.Remove(unlockPopUpQueue[0]);
            unlockPopupImages.Remove(unlockPopupImages[0]);
        }
    }

    public ScNotificationSave GetActiveSmartNotification()
    {
        // Scans in insertion order, so the earliest added active save wins.
        string activeScene = sceneManager.GetActiveSceneName();

        for (int i = 0; i < smartNotifications.Count; i++)
        {
            if (smartNotifications[i].IsNotificationActive(activeScene))
            {
                return smartNotifications[i];
            }
        }

        return null;
    }
}
