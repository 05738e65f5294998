/*
 * Runs the game's UI as a single scene-level manager that opens one main window at a time, stacks
 * overlays on top of it and shows independent widgets and HUD elements. SetUpManager must run
 * first: it fills the Window and WindowWidgets lookup tables, prepares every window, overlay and
 * widget, subscribes the hotkey actions and loads the localized loot texts. Opening a window while
 * another is open only starts closing the current one; WindowClosed finishes that close and then
 * opens the next deferred text box or the recorded requested window. Overlays go into
 * openWindowOverlays, whose last entry receives Cancel and the first selection. Hotkeys pass
 * through four allow-flags combined by ChangeHotKeyState, and the file also fills text
 * placeholders and pushes player stat changes into HUD counters.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Implements IManager so its setup happens through SetUpManager rather than Awake; nearly all
/// other members depend on the state that method builds.
/// </summary>
public class ScUIManager : MonoBehaviour, IManager
{
    /// <summary>
    /// Assigned in SetUpManager, so it stays null until that method has run on the first instance.
    /// </summary>
    public static ScUIManager Instance;
    // UI
    private Dictionary<Window, ScWindowBhvr> windowDict = new Dictionary<Window, ScWindowBhvr>();
    private Dictionary<WindowWidgets, ScWindowBhvrWidget> windowWidgetDict = new Dictionary<WindowWidgets, ScWindowBhvrWidget>();
    /// <summary>
    /// The single open main window, or null when none is open; OpenWindow, WindowClosed and the HUD
    /// checks all treat null as "no window".
    /// </summary>
    public ScWindowBhvr currentWnd;
    /// <summary>
    /// Set by every OpenWindow call, even a blocked one, and kept through a pending close so
    /// WindowClosed can open it afterwards; cleared once a window is actually shown.
    /// </summary>
    private ScWindowBhvr requestedWindow;
    /// <summary>
    /// Together with queuedDialogue this holds the next deferred text box; further text boxes wait
    /// in queuedTextBoxes until WindowClosed moves them into these two fields.
    /// </summary>
    private ScNPCData queuedNpc;
    private ScGeneralText queuedDialogue;
    /// <summary>
    /// Only holds text boxes beyond the first deferred one. Example: three CreateTextBox calls
    /// while the inventory is open put the first into queuedDialogue/queuedNpc and the second and
    /// third here, in call order.
    /// </summary>
    private Queue<KeyValuePair<ScGeneralText, ScNPCData>> queuedTextBoxes = new Queue<KeyValuePair<ScGeneralText, ScNPCData>>();
    /// <summary>
    /// Kept next to requestedWindow because WindowClosed reopens through OpenWindow, which needs
    /// the key rather than the behaviour.
    /// </summary>
    private Window requestedWindowKey;

    /// <summary>
    /// Turned on when a main window opens and off when the last one closes, through BlockRaycasts.
    /// </summary>
    [SerializeField] private GameObject raycastBlocker = null;
    [SerializeField] private GameObject hud = null;

    #region WINDOWS

    [SerializeField] private ScWndAnimal animalWindow = null;
    [SerializeField] private ScWindowBhvr awayShipWindow = null;
    [SerializeField] private ScWndBuilding buildingWindow = null;
    [SerializeField] private ScWndBuildingUpgrade buildingUpgradeWindow = null;
    [SerializeField] private ScWndBulletin bulletinWindow = null;
    [SerializeField] private ScWindowBhvr calendarWindow = null;
    [SerializeField] private ScWndCaptain captnWindow = null;
    [SerializeField] private ScWndCaptainLevelReview captnLevelReviewWindow = null;
    [SerializeField] private ScWndCaptainLevelUp captnLevelUpWindow = null;
    [SerializeField] private ScWndCaptainEval captnEvalWindow = null;
    [SerializeField] private ScWndCollections collectionWindow = null;
    [SerializeField] private ScWndCourtshipSelection courtshipSelectWindow = null;
    [SerializeField] private ScWndCraft craftingWindow = null;
    [SerializeField] private ScWndCustomization customization = null;
    [SerializeField] private ScWndCustomizationDecor customizationDecorWindow = null;
    [SerializeField] private ScWndDemoEnd demoEndWindow = null;
    [SerializeField] private ScWndElevator elevatorWindow = null;
    [SerializeField] private ScWndEmail emailWindow = null;
    [SerializeField] private ScWndEndOfDaySummary endOfDaySummary = null;
    [SerializeField] private ScWndEvFriendshipCards evFriendshipCards = null;
    [SerializeField] private ScWindowBhvr exitGameWindow = null;
    [SerializeField] private ScWindowBhvr friendshipWindow = null;
    [SerializeField] private ScWndHoloSim holoSimWindow = null;
    [SerializeField] private ScWindowBhvr inventoryWindow = null;
    [SerializeField] private ScWindowBhvr inventoryOverflowWindow = null;
    [SerializeField] private ScWndInventoryHud inventoryHud = null;
    [SerializeField] private ScWndLibrary libraryWindow = null;
    [SerializeField] private ScWindowBhvr mapWindow = null;
    [SerializeField] private ScWndMainMenu mainMenuWindow = null;
    [SerializeField] private ScWndMicrobeBoard microbeBoardWindow = null;
    [SerializeField] private ScWndName nameAnimalWindow = null;
    [SerializeField] private ScWndName namePetWindow = null;
    [SerializeField] private ScWndName namePlayerWindow = null;
    [SerializeField] private ScWndName namePodWindow = null;
    [SerializeField] private ScWndName nameShipWindow = null;
    [SerializeField] private ScWndName nameStorageWindow = null;
    [SerializeField] private ScWindowBhvr navigationWindow = null;
    [SerializeField] private ScWndPause pauseWindow = null;
    [SerializeField] private ScWindowBhvr questsWindow = null;
    [SerializeField] private ScWindowBhvr settingsWindow = null;
    [SerializeField] private ScWndSimpleLetter simpleLetterWindow = null;
    [SerializeField] private ScWndStorage storageWindow = null;
    [SerializeField] private ScWndStoreBuy storeBuyWindow = null;
    [SerializeField] private ScWindowBhvr storeSellWindow = null;
    [SerializeField] private ScWndStoreSellBin storeSellBinWindow = null;
    [SerializeField] private ScWndText textWindow = null;
    [SerializeField] private ScWndUnlockPopUp unlockPopUp = null;
    [SerializeField] private ScWndUpgrade upgradesWindow = null;

    #endregion

    #region OVERLAYS

    /// <summary>
    /// Overlays are set up one by one in SetUpManager rather than through a table, so any overlay
    /// added here also needs its own SetUpWindowOverlay call there.
    /// </summary>
    [Header("OVERLAYS")]
    [SerializeField] private ScOverlayMessage messageBox;
    [SerializeField] private ScOverlayKeyboard keyboard;
    [SerializeField] private ScOverlayPause pausedOverlay;

    [SerializeField] private ScWndEmailOverlay emailOverlay;
    [SerializeField] private ScWndEndOfDayOverlayDeposit eodDepositOverlay;
    [SerializeField] private ScOverlayGameInfo gameInfoOverlay;
    [SerializeField] private ScWndLibraryOverlay libraryOverlay;
    [SerializeField] private ScWndMainMenuLoadOverlay loadOverlay;
    [SerializeField] private ScWndNavigationOverlay navOverlay;
    [SerializeField] private ScWndSettingsOverlay settingsOverlay;

    /// <summary>
    /// Acts as a stack: the last element is the topmost overlay and is the one that handles Cancel,
    /// first selection and the pause check.
    /// </summary>
    private List<ScWindowBhvrOverlay> openWindowOverlays = new List<ScWindowBhvrOverlay>();

    #endregion

    #region WIDGETS

    [Header("WIDGETS")]
    [SerializeField] private ScWidgetLocation locationPlateWindow = null;
    [SerializeField] private ScWidgetNotification notifyBox;
    [SerializeField] private ScWidgetNotifyQuest notifyQuest;
    [SerializeField] private ScWidgetSaver widgetSaver;

    #endregion
    // END UI
    [SerializeField] private ScBtnSkipCine cineSkipBtn;
    [SerializeField] private GameObject btnCancelMove;
    /// <summary>
    /// Only DisableHudBtns reads this array.
    /// </summary>
    [SerializeField] private ScBtnOpenWindow[] hudBtns;
    [SerializeField] private GameObject hudBtnsObj;
    [SerializeField] public ScCounter creditsCounter;
    [SerializeField] private ScCounter powerSupplyCounter;
    [SerializeField] private TextMeshProUGUI powerNeededText;

    [SerializeField] private ScCounterBar energyCounter;
    [SerializeField] private ScCounterBar healthCounter;

    /// <summary>
    /// Used by PowerTextColor when the power needed exceeds the supply.
    /// </summary>
    [SerializeField] private Color colorRed;

    [SerializeField] private TextMeshProUGUI fuelAmountText;
    [SerializeField] private ScHudExplore hudExploreIcon;
    [SerializeField] private ScHudMicrobe hudMicrobeIcon;
    [SerializeField] private ScInputHelpGuide inputHelpGuide;
    [SerializeField] private ScHudStorageBinNm hudStorageBinNm;

    [SerializeField] private InputActionReference primaryInput;
    [SerializeField] private InputActionReference secondaryInput;
    [SerializeField] private InputActionReference primaryUIInput;
    [SerializeField] private InputActionReference secondaryUIInput;

    private PlayerInputActions playerInputActions;
    /// <summary>
    /// Mirrors hotKeyRebindAllow so that Cancel can still go back or close while the other hotkeys
    /// are blocked.
    /// </summary>
    private bool allowHotKeyCancel;

    #region HotKey controls

    /// <summary>
    /// Each of these four flags is set by one HotKeyControls source; hotkeys work only while all of
    /// them are true.
    /// </summary>
    private bool hotKeyGameStateAllow = true;
    private bool hotKeyRebindAllow = true;
    private bool hotKeyWindowBhvrAllow = true;
    private bool hotKeyOverlayAllow = true;
    private bool hotKeysEnabled = true;

    #endregion

    /// <summary>
    /// True from the moment CloseWindow is accepted until WindowClosed runs; OpenWindow refuses to
    /// act during that time.
    /// </summary>
    private bool windowIsClosing;

    /// <summary>
    /// Only stored and returned here; other code registers the typer it wants used.
    /// </summary>
    private ScTextTyper activeTyper;

    /// <summary>
    /// Each key below is loaded once in SetUpManager into its matching field, and
    /// CreateTextBoxForLoot overwrites the first text entry of those loaded objects on every call
    /// instead of creating new ones.
    /// </summary>
    private const string ITEMREWARDKEY = "item_added";
    private ScGeneralText itemRewardText;

    private const string ITEMFOUNDKEY = "item_discovered";
    private ScGeneralText itemFoundText;

    private const string ITEMFOUNDSINGLEKEY = "item_discovered_single";
    private ScGeneralText itemFoundSingleText;

    private const string CREDITREWARDKEY = "credit_added";
    private ScGeneralText creditRewardText;

    private const string CREDITFOUNDKEY = "credit_discovered";
    private ScGeneralText creditFoundText;

    private const string CREDITFOUNDSINGLEKEY = "credit_discovered_single";
    private ScGeneralText creditFoundSingleText;

    /// <summary>
    /// Fetched in SetUpManager; CreateTextBoxWithNPCLookup depends on it.
    /// </summary>
    private ScNPCManager npcManager;
    
    #region Listeners

    /// <summary>
    /// Raised by OptionPicked with the chosen option number.
    /// </summary>
    public delegate void OptionSelected(int optionSelected);
    public event OptionSelected OptionSelectedListeners;

    /// <summary>
    /// Raised by TextSetFinished.
    /// </summary>
    public delegate void TextCompleted();
    public event TextCompleted TextCompletedListeners;

    /// <summary>
    /// Raised only when WindowClosed fully returns to the no-window state, not when it goes on to
    /// open a queued text box or a requested window.
    /// </summary>
    public delegate void WindowIsClosed();
    public event WindowIsClosed WindowIsClosedListeners;

    /// <summary>
    /// Raised after every overlay close, before the hotkey flag and selection are updated.
    /// </summary>
    public delegate void WindowOverlayClosed();
    public event WindowOverlayClosed WindowOverlayClosedListeners;

    #endregion

    /// <summary>
    /// The last entry is the active scroller; SetActiveScroller switches all the others off.
    /// </summary>
    private List<ScScrollSmart> activeScrollers = new List<ScScrollSmart>();
    /// <summary>
    /// These flags let OnDisable remove only the handlers SetUpManager actually added.
    /// </summary>
    private bool subscribedToActions;
    private bool subscribedToInput;

    /// <summary>
    /// Removing the GameRunningListeners handler is unconditional; removing a delegate that was
    /// never added leaves a C# event unchanged.
    /// </summary>
    private void OnDisable()
    {
        ScGameManager.Instance.GameRunningListeners -= EnableInventoryHud;

        if (subscribedToActions)
        {
            playerInputActions.HotKeys.BtnCalendar.performed -= InputActionHotKeys;
            playerInputActions.HotKeys.BtnCaptnLv.performed -= InputActionHotKeys;
            playerInputActions.HotKeys.BtnExit.performed -= InputActionHotKeys;
            playerInputActions.HotKeys.BtnFriendships.performed -= InputActionHotKeys;
            playerInputActions.HotKeys.BtnInventory.performed -= InputActionHotKeys;
            playerInputActions.HotKeys.BtnMap.performed -= InputActionHotKeys;
            playerInputActions.HotKeys.BtnQuests.performed -= InputActionHotKeys;
            playerInputActions.HotKeys.BtnSettings.performed -= InputActionHotKeys;
            playerInputActions.UI.Cancel.performed -= InputActionHotKeys;

            subscribedToActions = false;
        }

        if (subscribedToInput)
        {
            ScInputManager.Instance.ActiveInputChangeListeners -= InputControllerChange;

            subscribedToInput = false;
        }
    }

    #region Set Up

    /// <summary>
    /// A second instance destroys its own GameObject, while the first one becomes Instance; the
    /// rest of the method then fills the tables, so it must not run twice on the same object.
    /// </summary>
    public void SetUpManager()
    {
        // Singleton
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }

        // Keeps the input help guides in step with the active input type; also applied once at the
        // end of this method.
        ScInputManager.Instance.ActiveInputChangeListeners += InputControllerChange;
        subscribedToInput = true;

        // HOTKEYS

        playerInputActions = ScInputManager.Instance.GetPlayerInputActions();
        // Every hotkey and UI Cancel uses the same handler, which tells them apart by the action
        // name.
        playerInputActions.HotKeys.BtnCalendar.performed += InputActionHotKeys;
        playerInputActions.HotKeys.BtnCaptnLv.performed += InputActionHotKeys;
        playerInputActions.HotKeys.BtnExit.performed += InputActionHotKeys;
        playerInputActions.HotKeys.BtnFriendships.performed += InputActionHotKeys;
        playerInputActions.HotKeys.BtnInventory.performed += InputActionHotKeys;
        playerInputActions.HotKeys.BtnMap.performed += InputActionHotKeys;
        playerInputActions.HotKeys.BtnQuests.performed += InputActionHotKeys;
        playerInputActions.HotKeys.BtnSettings.performed += InputActionHotKeys;
        playerInputActions.UI.Cancel.performed += InputActionHotKeys;

        subscribedToActions = true;

        // END HOTKEYS

        #region Sorting ALL Hash Tables

        // Windows
        windowDict.Add(Window.animal, animalWindow);
        // Dictionary.Add throws ArgumentException on a repeated key, so each Window value may
        // appear only once here and this block may run only once per instance.
        windowDict.Add(Window.awayShip, awayShipWindow);
        windowDict.Add(Window.building, buildingWindow);
        windowDict.Add(Window.buildingUpgrade, buildingUpgradeWindow);
        windowDict.Add(Window.bulletin, bulletinWindow);
        windowDict.Add(Window.calendar, calendarWindow);
        windowDict.Add(Window.captn, captnWindow);
        windowDict.Add(Window.captnEval, captnEvalWindow);
        windowDict.Add(Window.captnLevelReview, captnLevelReviewWindow);
        windowDict.Add(Window.captnLevelUp, captnLevelUpWindow);
        windowDict.Add(Window.collections, collectionWindow);
        windowDict.Add(Window.crafting, craftingWindow);
        windowDict.Add(Window.customization, customization);
        windowDict.Add(Window.customizationDecor, customizationDecorWindow);
        windowDict.Add(Window.demoEnd, demoEndWindow);
        windowDict.Add(Window.elevator, elevatorWindow);
        windowDict.Add(Window.email, emailWindow);
        windowDict.Add(Window.endOfDaySummary, endOfDaySummary);
        windowDict.Add(Window.evFriendshipCards, evFriendshipCards);
        windowDict.Add(Window.exitGame, exitGameWindow);
        windowDict.Add(Window.courtshipSelect, courtshipSelectWindow);
        windowDict.Add(Window.friendship, friendshipWindow);
        windowDict.Add(Window.holoSim, holoSimWindow);
        windowDict.Add(Window.inventory, inventoryWindow);
        windowDict.Add(Window.inventoryOverflow, inventoryOverflowWindow);
        windowDict.Add(Window.library, libraryWindow);
        windowDict.Add(Window.map, mapWindow);
        windowDict.Add(Window.mainMenu, mainMenuWindow);
        windowDict.Add(Window.microbeBoard, microbeBoardWindow);
        windowDict.Add(Window.nameAnimal, nameAnimalWindow);
        windowDict.Add(Window.namePet, namePetWindow);
        windowDict.Add(Window.namePlayer, namePlayerWindow);
        windowDict.Add(Window.namePod, namePodWindow);
        windowDict.Add(Window.nameShip, nameShipWindow);
        windowDict.Add(Window.nameStorage, nameStorageWindow);
        windowDict.Add(Window.navigation, navigationWindow);
        windowDict.Add(Window.pause, pauseWindow);
        windowDict.Add(Window.quests, questsWindow);
        windowDict.Add(Window.settings, settingsWindow);
        windowDict.Add(Window.simpleLetter, simpleLetterWindow);
        windowDict.Add(Window.storage, storageWindow);
        windowDict.Add(Window.storeBuy, storeBuyWindow);
        windowDict.Add(Window.storeSell, storeSellWindow);
        windowDict.Add(Window.storeSellBin, storeSellBinWindow);
        windowDict.Add(Window.text, textWindow);
        windowDict.Add(Window.unlockPopUp, unlockPopUp);
        windowDict.Add(Window.upgrades, upgradesWindow);

        // Widgets
        windowWidgetDict.Add(WindowWidgets.notify, notifyBox);
        windowWidgetDict.Add(WindowWidgets.notifyQuest, notifyQuest);
        windowWidgetDict.Add(WindowWidgets.notifyLocation, locationPlateWindow);
        windowWidgetDict.Add(WindowWidgets.saver, widgetSaver);

        #endregion

        // Gives each registered window its own setup before any of them can be opened.
        foreach (Window window in windowDict.Keys)
        {
            windowDict[window].SetUpWindow();
        }

        // Set up Overlays
        messageBox.SetUpWindowOverlay();
        // Each overlay gets its own setup call here; none of them goes through a shared
        // collection.
        keyboard.SetUpWindowOverlay();
        pausedOverlay.SetUpWindowOverlay();

        emailOverlay.SetUpWindowOverlay();
        eodDepositOverlay.SetUpWindowOverlay();
        gameInfoOverlay.SetUpWindowOverlay();
        libraryOverlay.SetUpWindowOverlay();
        loadOverlay.SetUpWindowOverlay();
        navOverlay.SetUpWindowOverlay();
        settingsOverlay.SetUpWindowOverlay();

        // Widgets are prepared from their table, so adding a widget to windowWidgetDict is enough
        // for it to be set up here.
        foreach (WindowWidgets widget in windowWidgetDict.Keys)
        {
            windowWidgetDict[widget].SetUpWindowWidget();
        }

        // Set up Inventory Hud
        ScGameManager.Instance.GameRunningListeners += EnableInventoryHud;

        // Must be assigned before any NPC lookup text box is requested.
        npcManager = ScGameManager.Instance.GetNPCManager();

        // Loaded once and reused for every loot message; a key that cannot be found leaves its
        // field with whatever GetText returns.
        itemRewardText = ScLocalizationManager.Instance.GetText(ITEMREWARDKEY);
        itemFoundText = ScLocalizationManager.Instance.GetText(ITEMFOUNDKEY);
        itemFoundSingleText = ScLocalizationManager.Instance.GetText(ITEMFOUNDSINGLEKEY);
        creditRewardText = ScLocalizationManager.Instance.GetText(CREDITREWARDKEY);
        creditFoundText = ScLocalizationManager.Instance.GetText(CREDITFOUNDKEY);
        creditFoundSingleText = ScLocalizationManager.Instance.GetText(CREDITFOUNDSINGLEKEY);

        // Applies the current input type right away so the guides are correct before the first
        // change event arrives.
        InputControllerChange(ScInputManager.Instance.GetActiveInputType());
    }
    /// <summary>
    /// Subscribed to ScInputManager's input-change event and also called directly at the end of
    /// SetUpManager.
    /// </summary>
    public void InputControllerChange(ActiveInputType newInputType)
    {
        inputHelpGuide.RefreshInputHelpGuides(newInputType);
    }
    /// <summary>
    /// Passes straight to the help guide; moveSupportText is not used here.
    /// </summary>
    public void UpdateInputHelpText(string helpText, bool moveSupportText)
    {
        inputHelpGuide.UpdateHelpText(helpText, moveSupportText);
    }

    public void UpdateInputHelpTextPlacement(bool placeTextOn)
    {
        inputHelpGuide.UpdateHelpTextPlace(placeTextOn);
    }

    public void UpdateHudStorageBinName(string binName)
    {
        hudStorageBinNm.UpdateStorageBinName(binName);
    }

    /// <summary>
    /// Called after an overlay closes so focus returns to the topmost overlay, or to the main
    /// window once no overlay remains.
    /// </summary>
    public void RetriggerWindowFirstSelectable()
    {
        if (openWindowOverlays.Count > 0) // A. Do we have an overlay window open?
        {
            openWindowOverlays[openWindowOverlays.Count - 1].SetFirstSelectionOverlay();
        }
        else if (currentWnd != null) // B. If not, do we have a main window open?
        {
            currentWnd.SetFirstSelection();
        }
        else // C. If we have neither, then we have no windows open.
        {
            Debug.LogWarning("K: We are requesting the first selection from a window but no windows are active. This should not happen.");
        }
    }
    #endregion

    #region Containers for ScWindowsBhvr & Windows

    /// <summary>
    /// The flag is inverted: true hides the HUD, false shows it.
    /// </summary>
    public void DisableHUD(bool disable)
    {
        hud.SetActive(!disable);
    }

    /// <summary>
    /// Also inverted: true makes each HUD button unselectable.
    /// </summary>
    private void DisableHudBtns(bool disable)
    {
        for (int i = 0; i < hudBtns.Length; i++)
        {
            hudBtns[i].SetSelectableState(!disable);
        }
    }

    /// <summary>
    /// Checks activeSelf, so it reflects only the inventory HUD object's own flag and ignores
    /// whether its parents are active.
    /// </summary>
    public bool IsInventoryyHudDisabled()
    {
        return !inventoryHud.gameObject.activeSelf;
    }

    /// <summary>
    /// Runs on GameRunningListeners; when a main window is open it passes false, so the HUD stays
    /// hidden until WindowClosed shows it.
    /// </summary>
    public void EnableInventoryHud()
    {
        if (IsInventoryyHudDisabled())
        {
            ManageInventoryHud(currentWnd == null);
        }
    }

    public void DisableInventoryHud()
    {
        if (currentWnd == null) // If we are closing out of any other window we dont want to do this
        {
            ManageInventoryHud(false);
        }
    }

    /// <summary>
    /// Only stored; nothing in this class uses the typer.
    /// </summary>
    public void SetActiveTyper(ScTextTyper wndTyper)
    {
        activeTyper = wndTyper;
    }

    public ScTextTyper GetActiveTyper()
    {
        return activeTyper;
    }

    public ScWindowBhvr GetCurrentWindow()
    {
        return currentWnd;
    }

    /// <summary>
    /// Returns currentWnd regardless of windowToGet; GetWindowBhvr is the lookup for a given
    /// window.
    /// </summary>
    public ScWindowBhvr GetCurrentWindowBhvr(Window windowToGet)
    {
        return currentWnd;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a Window value that SetUpManager did not add.
    /// </summary>
    public ScWindowBhvr GetWindowBhvr(Window windowBhvrToGet)
    {
        return windowDict[windowBhvrToGet];
    }

    public ScBtnSkipCine GetCineSkipBtn()
    {
        return cineSkipBtn;
    }

    #endregion

    #region Interface Updates

    public void SetUIForSceneType(SceneCategory sceneType)
    {
        hudExploreIcon.UpdateHudExploreIcon(sceneType);
        hudMicrobeIcon.UpdateHudMicrobeScene(sceneType);
    }

    public void UpdatePlayerUpgradeIcons()
    {
        hudMicrobeIcon.SetMicrobeDetector();
    }
    #endregion

    #region Opening Windows from Specific Types

    /// <summary>
    /// Picks one of six cached texts from two questions: is this a Reward, and is the item one of
    /// the credit IDs. Non-reward loot also checks the stack size. The amount, ID, box type and
    /// action are written into the first text entry before the box opens. Example:
    /// TrackAction.Found with a stack of 5 of a non-credit item uses itemFoundText with Amount 5.
    /// With a stack of 1 it uses itemFoundSingleText. A null roll shows nothing.
    /// </summary>
    public void CreateTextBoxForLoot(ScLoot loot, TrackAction trackAction, BoxType boxType)
    {
        var lootRolled = loot.RollForLoot(); // Lets roll the dice one time and use that result in the following

        if (lootRolled != null)
        {
            switch (trackAction)
            {
                case TrackAction.Reward:

                    // Reward messages do not split on stack size; only credits versus items decide
                    // the text.
                    if (IsLootCredits(lootRolled.GetLootItem()))
                    {
                        creditRewardText.TextSet[0].BoxType = boxType;
                        creditRewardText.TextSet[0].ItemReward.ItemID = lootRolled.GetLootItem().saveID;
                        creditRewardText.TextSet[0].ItemReward.Amount = lootRolled.GetAmtInStack();
                        creditRewardText.TextSet[0].ItemReward.TrackAction = trackAction;
                        CreateTextBox(creditRewardText, null);
                    }
                    else
                    {
                        itemRewardText.TextSet[0].BoxType = boxType;
                        itemRewardText.TextSet[0].ItemReward.ItemID = lootRolled.GetLootItem().saveID;
                        itemRewardText.TextSet[0].ItemReward.Amount = lootRolled.GetAmtInStack();
                        itemRewardText.TextSet[0].ItemReward.TrackAction = trackAction;
                        CreateTextBox(itemRewardText, null);
                    }

                    break;
                default:

                    // Covers stacks of 0 and 1 with the single-item wording; anything above 1 uses
                    // the plural texts.
                    if (lootRolled.GetAmtInStack() <= 1)
                    {
                        if (IsLootCredits(lootRolled.GetLootItem()))
                        {
                            creditFoundSingleText.TextSet[0].BoxType = boxType;
                            creditFoundSingleText.TextSet[0].ItemReward.ItemID = lootRolled.GetLootItem().saveID;
                            creditFoundSingleText.TextSet[0].ItemReward.Amount = lootRolled.GetAmtInStack();
                            creditFoundSingleText.TextSet[0].ItemReward.TrackAction = trackAction;
                            CreateTextBox(creditFoundSingleText, null);
                        }
                        else
                        {
                            itemFoundSingleText.TextSet[0].BoxType = boxType;
                            itemFoundSingleText.TextSet[0].ItemReward.ItemID = lootRolled.GetLootItem().saveID;
                            itemFoundSingleText.TextSet[0].ItemReward.Amount = lootRolled.GetAmtInStack();
                            itemFoundSingleText.TextSet[0].ItemReward.TrackAction = trackAction;
                            CreateTextBox(itemFoundSingleText, null);
                        }
                    }
                    else
                    {
                        if (IsLootCredits(lootRolled.GetLootItem()))
                        {
                            creditFoundText.TextSet[0].BoxType = boxType;
                            creditFoundText.TextSet[0].ItemReward.ItemID = lootRolled.GetLootItem().saveID;
                            creditFoundText.TextSet[0].ItemReward.Amount = lootRolled.GetAmtInStack();
                            creditFoundText.TextSet[0].ItemReward.TrackAction = trackAction;
                            CreateTextBox(creditFoundText, null);
                        }
                        else
                        {
                            itemFoundText.TextSet[0].BoxType = boxType;
                            itemFoundText.TextSet[0].ItemReward.ItemID = lootRolled.GetLootItem().saveID;
                            itemFoundText.TextSet[0].ItemReward.Amount = lootRolled.GetAmtInStack();
                            itemFoundText.TextSet[0].ItemReward.TrackAction = trackAction;
                            CreateTextBox(itemFoundText, null);
                        }
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// Loot counts as credits only when its saveID equals one of these two fixed IDs; every other
    /// item uses the item texts.
    /// </summary>
    private bool IsLootCredits(ScItemData lootItem)
    {
        return lootItem.saveID == "item_42" || lootItem.saveID == "item_43";
    }

    public void CreateTextBoxWithNPCLookup(ScGeneralText text, string npcIDLookup)
    {
        // The lookup result goes straight into CreateTextBox, so the text box shows whatever
        // GetNPCDataRef returned for that ID.
        var npcData = npcManager.GetNPCDataRef(npcIDLookup);
        CreateTextBox(text, npcData);
    }

    /// <summary>
    /// The text window gets its microbe data before the loot text box is requested; if another
    /// window is open the loot text is deferred, but this setup has already been applied.
    /// </summary>
    public void CreateTextBoxForMicrobe(ScLoot microbeLoot, ScGeneralText sampleText, bool newRecord)
    {
        textWindow.SetUpMicrobeReward(sampleText, newRecord);
        CreateTextBoxForLoot(microbeLoot, TrackAction.Found, BoxType.RewardMicrobe);
    }

    /// <summary>
    /// A key missing from the localized texts only logs a warning and opens nothing.
    /// </summary>
    public void CreateTextBox(string textKey)
    {
        ScGeneralText genText = ScLocalizationManager.Instance.GetText(textKey);

        if (genText != null)
        {
            CreateTextBox(genText, null);
        }
        else
        {
            Debug.LogWarning("You are requesting a string key that is not in the general english JSON: " + textKey);
        }
    }

    /// <summary>
    /// A null text is ignored without a warning. With no window open the text window opens at once;
    /// otherwise the request is deferred until WindowClosed, first into the queued fields and then
    /// into the queue.
    /// </summary>
    public void CreateTextBox(ScGeneralText text, ScNPCData npcOptional)
    {
        if (text != null)
        {
            if (currentWnd != null) // We already have a window open. Lets queue up this new request for after
            {
                if (queuedDialogue != null)
                {
                    queuedTextBoxes.Enqueue(new KeyValuePair<ScGeneralText, ScNPCData>(text, npcOptional));
                }
                else
                {
                    queuedDialogue = text;
                    queuedNpc = npcOptional;
                }
            }
            else
            {
                // The text is given to the text window before OpenWindow so BeforeOpening and
                // AfterOpening already see it.
                textWindow.SetUpText(text, npcOptional);
                OpenWindow(Window.text);
            }
        }
    }

    /// <summary>
    /// Builds a new ScGeneralText from the given one and replaces every occurrence of oldText in
    /// each entry's Text, because string.Replace replaces all matches. Entries that do not contain
    /// oldText keep their text.
    /// </summary>
    public ScGeneralText ReplaceSmartText(ScGeneralText text, string oldText, string newText)
    {
        ScGeneralText newGenText = new ScGeneralText(text.Key, text.EquipItemUp, text.TextSet, true);

        for (int i = 0; i < newGenText.TextSet.Length; i++)
        {
            if (newGenText.TextSet[i].Text.Contains(oldText))
            {
                string newString = newGenText.TextSet[i].Text.Replace(oldText, newText);
                newGenText.TextSet[i].Text = newString;
            }
        }

        return newGenText;
    }

    /// <summary>
    /// Each token is tested against the original text, but replacements build up in replaceName, so
    /// several different tokens in one string are all filled in. Example: "Welcome $playerName to
    /// $shipName" gets both custom names.
    /// </summary>
    public string ReplaceSmartNames(string text)
    {
        string replaceName = text;

        if (text.Contains("$playerName"))
        {
            replaceName = replaceName.Replace("$playerName", ScPlayerStats.Instance.GetCustomName(CustomNames.Player));
        }

        if (text.Contains("$shipName"))
        {
            replaceName = replaceName.Replace("$shipName", ScPlayerStats.Instance.GetCustomName(CustomNames.Ship));
        }

        if (text.Contains("$inputPrimary"))
        {
            replaceName = replaceName.Replace("$inputPrimary", ScInputManager.Instance.GetBindingDisplayString(primaryInput));
        }

        if (text.Contains("$inputSecondary"))
        {
            replaceName = replaceName.Replace("$inputSecondary", ScInputManager.Instance.GetBindingDisplayString(secondaryInput));
        }

        if (text.Contains("$inputPlacement"))
        {
            replaceName = replaceName.Replace("$inputPlacement", ScInputManager.Instance.GetBindingDisplayJoystickGeneral(false));
        }
        return replaceName;
    }

    /// <summary>
    /// Fills UI binding placeholders the same way, plus a binding for a caller-supplied action
    /// reference through $inputCustomRef.
    /// </summary>
    public string ReplaceUISmartNames(string text, InputActionReference customReference)
    {
        string replaceName = text;

        if (text.Contains("inputUIPrimary"))
        {
            replaceName = replaceName.Replace("$inputUIPrimary", ScInputManager.Instance.GetBindingDisplayString(primaryUIInput));
        }

        if (text.Contains("$inputUISecondary"))
        {
            replaceName = replaceName.Replace("$inputUISecondary", ScInputManager.Instance.GetBindingDisplayString(secondaryUIInput));
        }

        if (text.Contains("$inputCustomRef"))
        {
            replaceName = replaceName.Replace("$inputCustomRef", ScInputManager.Instance.GetBindingDisplayString(customReference));
        }

        return replaceName;
    }

    /// <summary>
    /// Each of these helpers first gives its window the data it needs and then calls OpenWindow; if
    /// another window is open, OpenWindow only starts closing it, and WindowClosed opens this one
    /// later with the data already set.
    /// </summary>
    public void OpenAnimalWindow(ScAnimalSave animalSave)
    {
        animalWindow.SetAnimalSave(animalSave);
        OpenWindow(Window.animal);
    }

    public void OpenBuildingWindow(ScBuildingOptions buildingOptions)
    {
        buildingWindow.UpdateBuildingDetails(buildingOptions);
        OpenWindow(Window.building);
    }

    public void OpenCaptainEvalWindow(ScSummaryController summaryController, ScCaptainEvalData evalData, int captnLv)
    {
        captnEvalWindow.SetUpCaptnEval(evalData, captnLv, summaryController);
        OpenWindow(Window.captnEval);
    }

    public void OpenCaptainLevelReviewWindow(ScSummaryController summaryController, int captnLv)
    {
        captnLevelReviewWindow.SetUpCaptainLevelWindow(summaryController, captnLv);
        OpenWindow(Window.captnLevelReview);
    }

    public void OpenCaptainLevelPopUp(int captnLv, ScSummaryController summaryController)
    {
        captnLevelUpWindow.SetUpCaptainLevelUpWindow(captnLv, summaryController);
        OpenWindow(Window.captnLevelUp);
    }

    public void OpenCraftMenu(CraftType craftType)
    {
        craftingWindow.SetCraftWindow(craftType);
        OpenWindow(Window.crafting);
    }

    public void OpenDecorStation(int stationIndex)
    {
        customizationDecorWindow.UpdateStationIndex(stationIndex);
        OpenWindow(Window.customizationDecor);
    }

    public void OpenElevator(ScDoorElevator elevator)
    {
        elevatorWindow.SetUpElevator(elevator);
        OpenWindow(Window.elevator);
    }

    public void OpenEODSummary(ScSummaryController summaryController)
    {
        endOfDaySummary.SetUpEODWindow(summaryController);
        OpenWindow(Window.endOfDaySummary);
    }

    public void OpenLibraryTopic(ScLibraryTopicData libraryTopic)
    {
        libraryWindow.SetLibraryTopic(libraryTopic);
        OpenWindow(Window.library);
    }

    public void OpenRenameStorageBin(ScStorageBin storageBin)
    {
        nameStorageWindow.RenameStorageBin(storageBin);
        OpenWindow(Window.nameStorage);
    }

    public void OpenRenameXeno(ScAnimalSave specificXeno)
    {
        nameAnimalWindow.RenameSpecificXeno(specificXeno);
        OpenWindow(Window.nameAnimal);
    }

    public void OpenStorageWindow(ScStorageBinSave storageBinSave, ScStorageBin storageBin, Transform storageSlots)
    {
        storageWindow.SetUpStorageBin(storageBinSave, storageBin, storageSlots);
        OpenWindow(Window.storage);
    }

    public void OpenStoreBuyList(Store storeToOpen)
    {
        storeBuyWindow.SetStoreList(storeToOpen);
        OpenWindow(Window.storeBuy);
    }

    /// <summary>
    /// Uses the same buy window as OpenStoreBuyList but sets it up for a single item.
    /// </summary>
    public void OpenStoreBuySingleItem(ScStoreItemSave storeItem, ScStoreItemObj storeItemObj)
    {
        storeBuyWindow.SetStoreSingleItem(storeItem, storeItemObj);
        OpenWindow(Window.storeBuy);
    }

    public void OpenStoreSellBin(ScBinBotObj binBotObj)
    {
        storeSellBinWindow.SetUpStoreSell(binBotObj);
        OpenWindow(Window.storeSellBin);
    }

    public void OpenStoreUpgradesBuyList(Store storeToOpen)
    {
        upgradesWindow.SetUpUpgradeStore(storeToOpen);
        OpenWindow(Window.upgrades);
    }

    public void OpenUnlockPopUp(Sprite mainSprite, ScUnlockText unlockText)
    {
        unlockPopUp.SetUnlockPopUp(mainSprite, unlockText);
        OpenWindow(Window.unlockPopUp);
    }

    public void OpenUpgradeBuildingWindow(ScBuilding buildingToUpgrade)
    {
        buildingUpgradeWindow.SetUpUpgradeBuilding(buildingToUpgrade);
        OpenWindow(Window.buildingUpgrade);
    }

    #endregion

    #region Window Opening & Closing

    /// <summary>
    /// The request is recorded before any check, so even a blocked call leaves requestedWindow set
    /// for WindowClosed to act on later. Asking for the window that is already open closes it,
    /// which makes hotkeys act as toggles. Asking for a different window while one is open starts
    /// closing the current one, and the new one opens from WindowClosed.
    /// </summary>
    public void OpenWindow(Window window)
    {
        requestedWindowKey = window;
        requestedWindow = windowDict[window];

        // No window change happens while the mouse carries an item, while the inventory overflow
        // window is open or while a close is still in progress.
        if (ScMouse.Instance.ItemOnMouse.item == null && currentWnd != inventoryOverflowWindow && !windowIsClosing) // Can we open a window?
        {
            if (requestedWindow == currentWnd) // If we clicked the current window that is open, close it.
            {
                CloseWindow();
            }
            else if (currentWnd != null) // If we have already another window open, lets close that one first. The next window will open after this
            {
                CloseWindow();

            }
            else
            {
                // Only reached when no window is open, so this is the one place a window actually
                // becomes current.
                currentWnd = requestedWindow;
                // Each window decides whether hotkeys stay available while it is open.
                HotKeyControlsChange(HotKeyControls.WindowBhvr, currentWnd.AllowHotKeys());
                ScGameManager.Instance.TimeAndControls(true, GameControllers.UiOpen);

                // The open hooks run around activation: BeforeOpening sees an inactive object and
                // AfterOpening an active one.
                currentWnd.BeforeOpening();
                currentWnd.gameObject.SetActive(true);
                currentWnd.AfterOpening();

                // Cleared so WindowClosed does not try to open this window again when it closes.
                requestedWindow = null;

                BlockRaycasts(true);
                // currentWnd was just set, so this passes false and hides the inventory HUD and
                // HUD buttons while the window is open.
                ManageInventoryHud(currentWnd == null);
            }
        }
    }

    /// <summary>
    /// Only starts a close: the window may refuse through CanCloseWindow, which leaves
    /// windowIsClosing false, and the object stays active until WindowClosed runs.
    /// </summary>
    public void CloseWindow()
    {
        if (ScMouse.Instance.ItemOnMouse.item == null && currentWnd != null)
        {
            windowIsClosing = currentWnd.CanCloseWindow();

            if (windowIsClosing)
            {
                currentWnd.BeforeClosing();
            }
        }
    }

    /// <summary>
    /// Finishes a close started by CloseWindow and needs currentWnd to be set. A deferred text box
    /// comes first, then a recorded request for a different window if the game manager allows it.
    /// Only when neither applies does it clear the window state, show the HUD, release time and
    /// controls and raise WindowIsClosedListeners.
    /// </summary>
    public void WindowClosed()
    {
        currentWnd.gameObject.SetActive(false);
        currentWnd.AfterClosing();

        if (queuedDialogue != null)
        {
            // Cleared before CreateTextBox so that call sees no open window and opens the text
            // window directly instead of queuing again.
            currentWnd = null;
            windowIsClosing = false;

            CreateTextBox(queuedDialogue, queuedNpc); // This will open the new requested window from when there was a queue
            queuedNpc = null;
            queuedDialogue = null;

            // Moves the next waiting text box into the queued fields, so the following close shows
            // it; text boxes come out in the order they were queued.
            if (queuedTextBoxes.Count > 0)
            {
                var nextTextBox = queuedTextBoxes.Dequeue();
                queuedDialogue = nextTextBox.Key;
                queuedNpc = nextTextBox.Value;
            }
        }
        else if (requestedWindow != null && (currentWnd != requestedWindow) && ScGameManager.Instance.CanOpenQueuedUIWindow()) // Are we opening a new window?
        {
            currentWnd = null;
            windowIsClosing = false;

            OpenWindow(requestedWindowKey); // This will open the new requested window from when there was a queue
        }
        else
        {
            currentWnd = null;
            windowIsClosing = false;
            HotKeyControlsChange(HotKeyControls.WindowBhvr, true);

            // currentWnd is null here, so this always shows the inventory HUD and HUD buttons.
            ManageInventoryHud(currentWnd == null);
            BlockRaycasts(false);

            // Released only in this branch; the other two go straight on to another window, so
            // time and controls stay in UI mode.
            ScGameManager.Instance.TimeAndControls(false, GameControllers.UiOpen);
            WindowIsClosedListeners?.Invoke();
        }
    }

    #endregion

    #region Windows Overlay Opening & Closing

    /// <summary>
    /// The enum member's name is used as the text key.
    /// </summary>
    public void CreateMessageBoxCommon(CommonMessages commonMessage)
    {
        CreateMessageBox(commonMessage.ToString());
    }

    public void CreateMessageBox(string textKey)
    {
        ScGeneralText genText = ScLocalizationManager.Instance.GetText(textKey);

        if (genText != null)
        {
            CreateMessageBoxGenTex(genText);
        }
        else
        {
            Debug.LogWarning("You are requesting a string key that is not in the general english JSON: " + textKey);
        }
    }

    /// <summary>
    /// Fills the message overlay before opening it; a null message only logs a warning.
    /// </summary>
    public void CreateMessageBoxGenTex(ScGeneralText message)
    {
        if (message != null)
        {
            messageBox.CreateMessageBox(message);
            OpenWindowOverlay(messageBox);
        }
        else
        {
            Debug.LogWarning("You are requesting text that is not in the general english JSON");
        }
    }

    /// <summary>
    /// The three overloads differ only in whether the keyboard reports back to a window, a window
    /// tab or another overlay.
    /// </summary>
    public void OpenVirtualKeyboard(ScWindowBhvr windowBhvr, KeyboardLayout layoutToUse, string inputFieldSubject, string currentInput)
    {
        keyboard.SetActiveWindow(windowBhvr, layoutToUse, inputFieldSubject, currentInput);
        OpenWindowOverlay(keyboard);
    }

    public void OpenVirtualKeyboard(ScWindowBhvrTab windowTabBhvr, KeyboardLayout layoutToUse, string inputFieldSubject, string currentInput)
    {
        keyboard.SetActiveWindowTab(windowTabBhvr, layoutToUse, inputFieldSubject, currentInput);
        OpenWindowOverlay(keyboard);
    }

    public void OpenVirtualKeyboard(ScWindowBhvrOverlay windowOverlayBhvr, KeyboardLayout layoutToUse, string inputFieldSubject, string currentInput)
    {
        keyboard.SetActiveWindowOverlay(windowOverlayBhvr, layoutToUse, inputFieldSubject, currentInput);
        OpenWindowOverlay(keyboard);
    }

    /// <summary>
    /// Does nothing if the topmost overlay is already a pause overlay. With no main window open it
    /// opens the pause window first, so the pause overlay always sits above a main window.
    /// </summary>
    public void OpenPauseOverlay(string pauseMemoKey)
    {
        if (IsPauseOpenAlready())
        {
            return;
        }

        pausedOverlay.SetPauseMemo(pauseMemoKey);

        if (currentWnd == null)
        {
            OpenWindow(Window.pause);
        }

        OpenWindowOverlay(pausedOverlay);
    }

    /// <summary>
    /// Only the topmost overlay is checked, so a pause overlay covered by another overlay gives
    /// false.
    /// </summary>
    public bool IsPauseOpenAlready()
    {
        if (openWindowOverlays.Count > 0 && openWindowOverlays[openWindowOverlays.Count - 1] is ScOverlayPause)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// An overlay already in the list is ignored, so each overlay raises the UI layer at most once
    /// and is set up only once. Opening any overlay turns the overlay hotkey flag off and clears
    /// the current selection.
    /// </summary>
    public void OpenWindowOverlay(ScWindowBhvrOverlay wndOverlay)
    {
        if (!openWindowOverlays.Contains(wndOverlay))
        {
            // Add to our list of overlays
            openWindowOverlays.Add(wndOverlay);

            HotKeyControlsChange(HotKeyControls.OverlayActive, false);

            ScInputManager.Instance.IncreaseActiveUILayer();
            ScInputManager.Instance.SetSelectable(null);

            wndOverlay.BeforeOpeningOverlay();
            wndOverlay.gameObject.SetActive(true);
            wndOverlay.AfterOpeningOverlay();
        }
    }

    /// <summary>
    /// Like CloseWindow, this only starts the close; WindowOverlayIsClosed completes it.
    /// </summary>
    public void CloseWindowOverlay(ScWindowBhvrOverlay wndOverlayToClose)
    {
        if (wndOverlayToClose.CanCloseWindowOverlay())
        {
            wndOverlayToClose.BeforeClosingOverlay();
        }
    }

    /// <summary>
    /// Removes the overlay and lowers the UI layer only if it was listed, keeping the raise in
    /// OpenWindowOverlay and this lowering in pairs. Hotkeys get the overlay flag back only once
    /// the list is empty, and focus then returns to the next overlay or the main window.
    /// </summary>
    public void WindowOverlayIsClosed(ScWindowBhvrOverlay wndOverlay)
    {
        wndOverlay.gameObject.SetActive(false);
        wndOverlay.AfterClosingOverlay();

        if (openWindowOverlays.Contains(wndOverlay))
        {
            openWindowOverlays.Remove(wndOverlay);
            ScInputManager.Instance.DecreaseActiveUILayer();
        }

        WindowOverlayClosedListeners?.Invoke();

        HotKeyControlsChange(HotKeyControls.OverlayActive, openWindowOverlays.Count < 1);

        // This will run after an overlay is closed. This forces the selectable to either move back to the initial selectable in the overlay OR return to the currentWindow if it exists and the last overlay closed.
        RetriggerWindowFirstSelectable();
    }

    #endregion

    #region Widget Opening & Closing

    /// <summary>
    /// Widgets do not go through the window or overlay flow, so they can show while a main window
    /// or overlay is open.
    /// </summary>
    public void CreateWidgetNotification(ScGeneralText notificationText, Sprite supportImage)
    {
        notifyBox.CreateNotificationBox(notificationText, supportImage);
        OpenWindowWidget(WindowWidgets.notify);
    }

    public void CreateWidgetQuestNotification(string questNotifyText)
    {
        notifyQuest.CreateNotifyIcon(questNotifyText);
        OpenWindowWidget(WindowWidgets.notifyQuest);
    }

    /// <summary>
    /// Returns the serialized saver widget directly, whether or not it is showing.
    /// </summary>
    public ScWidgetSaver GetWidgetSaver()
    {
        return widgetSaver;
    }

    /// <summary>
    /// Both UI texts must exist; if either is missing it logs the keys and shows nothing.
    /// </summary>
    public void OpenWidgetSaver(string inProgressKey, string completeKey)
    {
        ScUIText inProgressText = ScLocalizationManager.Instance.GetUIText(inProgressKey);
        ScUIText completeText = ScLocalizationManager.Instance.GetUIText(completeKey);

        if (inProgressText == null || completeText == null)
        {
            Debug.LogWarning("K: One or more of these text keys can not be found in the UI JSON. Please add them for this widget message to display: " +
                inProgressKey + " " + completeKey);
            return;
        }

        widgetSaver.CreateWidget(inProgressText.InterfaceText, completeText.InterfaceText);
        OpenWindowWidget(WindowWidgets.saver);
    }

    /// <summary>
    /// No list tracks open widgets and nothing blocks a repeat, so opening a widget that is already
    /// showing runs its open hooks again.
    /// </summary>
    public void OpenWindowWidget(WindowWidgets window)
    {
        windowWidgetDict[window].BeforeOpeningWidget();
        windowWidgetDict[window].gameObject.SetActive(true);
        windowWidgetDict[window].AfterOpeningWidget();
    }

    /// <summary>
    /// Only asks the widget to start closing; WindowWidgetIsClosed finishes the close.
    /// </summary>
    public void CloseWindowWidget(WindowWidgets windowToClose)
    {
        if (windowWidgetDict[windowToClose].CanCloseWindowWidget())
        {
            windowWidgetDict[windowToClose].BeforeClosingWidget();
        }
    }

    /// <summary>
    /// After the widget is hidden, the notification manager is told which widget closed and whether
    /// it was interrupted.
    /// </summary>
    public void WindowWidgetIsClosed(WindowWidgets wndOverlay, bool interrupted)
    {
        // Deactivate the game object
        windowWidgetDict[wndOverlay].gameObject.SetActive(false);

        // Run the script for after closing and remove the overlay from the queue
        windowWidgetDict[wndOverlay].AfterClosingWidget();

        ScNotificationManager.Instance.WidgetClosed(wndOverlay, interrupted);
    }

    #endregion

    #region Inventory & Raycast Blocker

    /// <summary>
    /// Blocks or unblocks the raycasts in the current scene/UI
    /// </summary>
    /// <param name="block">TRUE = turn blocking ON. FALSE = turn blocking OFF</param>
    private void BlockRaycasts(bool block)
    {
        // Active while a main window is open, so it catches clicks meant for the scene behind the
        // UI.
        raycastBlocker.SetActive(block);
    }

    /// <summary>
    /// Turns on the Move buildings button in the HUD for the player to press to stop moving buildings
    /// </summary>
    public void MoveBuildingMode(bool moveOn)
    {
        // Shows the cancel-move button while buildings are being moved and hides it otherwise.
        btnCancelMove.SetActive(moveOn);
    }

    /// <summary>
    /// The HUD buttons and inventory HUD are shown or hidden together; the slots panel is moved
    /// before the inventory HUD becomes active.
    /// </summary>
    public void ManageInventoryHud(bool turnOn)
    {
        if (turnOn)
        {
            hudBtnsObj.SetActive(true);

            inventoryHud.MoveSlotsPanel();
            inventoryHud.gameObject.SetActive(true);
        }
        else
        {
            hudBtnsObj.SetActive(false);
            inventoryHud.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Smart Scrollers

    /// <summary>
    /// A scroller already present is not added twice; a new one becomes the active scroller.
    /// Example: adding A then B makes B active and A inactive.
    /// </summary>
    public void AddActiveScroller(ScScrollSmart scroller)
    {
        if (!activeScrollers.Contains(scroller))
        {
            activeScrollers.Add(scroller);
            SetActiveScroller();
        }
    }

    /// <summary>
    /// Removing a scroller makes the previous one active again. Removing the last one leaves
    /// nothing to switch, because SetActiveScroller does nothing on an empty list.
    /// </summary>
    public void RemoveActiveScroller(ScScrollSmart scroller)
    {
        if (activeScrollers.Contains(scroller))
        {
            activeScrollers.Remove(scroller);
            SetActiveScroller();
        }
    }

    /// <summary>
    /// Every registered scroller gets the selectable, not only the active one; each scroller
    /// decides how to respond.
    /// </summary>
    public void AdjustActiveScroller(ScSelectableUI selectable)
    {
        if (activeScrollers.Count > 0)
        {
            for (int i = 0; i < activeScrollers.Count; i++)
            {
                activeScrollers[i].UpdateScrollToSelected(selectable);
            }
        }
    }

    /// <summary>
    /// Only the last scroller is switched on and all earlier ones are switched off, so at most one
    /// is active at a time.
    /// </summary>
    public void SetActiveScroller()
    {
        if (activeScrollers.Count > 0)
        {
            activeScrollers[activeScrollers.Count - 1].ActiveScroller(true);

            // Starts one before the end because the last entry was just switched on.
            for (int i = activeScrollers.Count - 2; i > -1; i--)
            {
                activeScrollers[i].ActiveScroller(false);
            }
        }
    }

    #endregion

    #region Hot Key Management
    /// <summary>
    /// Updates only the flag for the given source and then works out the combined state again, so
    /// each source can block hotkeys without losing the others' settings.
    /// </summary>
    public void HotKeyControlsChange(HotKeyControls hotKeyControl, bool hotKeysAllowed)
    {
        switch (hotKeyControl)
        {
            case HotKeyControls.GameState:
                hotKeyGameStateAllow = hotKeysAllowed;
                break;
            case HotKeyControls.OverlayActive:
                hotKeyOverlayAllow = hotKeysAllowed;
                break;
            case HotKeyControls.Rebinding:
                hotKeyRebindAllow = hotKeysAllowed;
                break;
            case HotKeyControls.WindowBhvr:
                hotKeyWindowBhvrAllow = hotKeysAllowed;
                break;
        }

        ChangeHotKeyState();
    }

    /// <summary>
    /// Example: with an overlay open, hotKeyOverlayAllow is false, so hotKeysEnabled is false, but
    /// allowHotKeyCancel stays true unless rebinding is active, so Cancel still works.
    /// </summary>
    private void ChangeHotKeyState()
    {
        hotKeysEnabled = (hotKeyGameStateAllow && hotKeyOverlayAllow && hotKeyRebindAllow && hotKeyWindowBhvrAllow);
        allowHotKeyCancel = hotKeyRebindAllow;
    }

    /// <summary>
    /// Returns the combined state last worked out by ChangeHotKeyState.
    /// </summary>
    public bool AreHotKeysEnabled()
    {
        return hotKeysEnabled;
    }

    /// <summary>
    /// Tells actions apart by their name string, so renaming an action in the input asset stops its
    /// case from matching. Window hotkeys act only while no overlay is open, and pressing the key
    /// of the window already open closes it through OpenWindow.
    /// </summary>
    public void InputActionHotKeys(InputAction.CallbackContext context)
    {
        if (hotKeysEnabled)
        {
            switch (context.action.name)
            {
                case "BtnInventory":
                    if (openWindowOverlays.Count < 1)
                    {
                        OpenWindow(Window.inventory);
                    }
                    break;
                case "BtnCalendar":
                    if (openWindowOverlays.Count < 1)
                    {
                        OpenWindow(Window.calendar);
                    }
                    break;
                case "BtnQuests":
                    if (openWindowOverlays.Count < 1)
                    {
                        OpenWindow(Window.quests);
                    }
                    break;
                case "BtnMap":
                    if (openWindowOverlays.Count < 1)
                    {
                        OpenWindow(Window.map);
                    }
                    break;
                case "BtnFriendships":
                    if (openWindowOverlays.Count < 1)
                    {
                        OpenWindow(Window.friendship);
                    }
                    break;
                case "BtnCaptnLv":
                    if (openWindowOverlays.Count < 1)
                    {
                        OpenWindow(Window.captn);
                    }
                    break;
                case "BtnSettings":
                    if (openWindowOverlays.Count < 1)
                    {
                        OpenWindow(Window.settings);
                    }
                    break;
                case "BtnExit":

                    // Exit first tries to go back or close the topmost overlay or window; it opens
                    // the exit window only when nothing handled it.
                    if (!GoBackOrCloseTopWindow())
                    {
                        OpenWindow(Window.exitGame);
                    }
                    break;
                case "Cancel":
                    GoBackOrCloseTopWindow();
                    break;
            }
        }
        else if (allowHotKeyCancel && context.action.name == "Cancel")
        {
            GoBackOrCloseTopWindow();
        }
    }

    /// <summary>
    /// Returns true when something handled it. The topmost overlay comes first; a main window
    /// counts only if it allows cancel. With neither it returns false, which BtnExit uses.
    /// </summary>
    public bool GoBackOrCloseTopWindow()
    {
        if (openWindowOverlays.Count > 0)
        {
            openWindowOverlays[openWindowOverlays.Count - 1].GoBackOrClose();
            return true;
        }
        else if (currentWnd != null && !currentWnd.DisallowCancel())
        {
            currentWnd.GoBackOrClose();
            return true;
        }

        return false;
    }
    #endregion

    /// <summary>
    /// Forwards the end of a text set to TextCompletedListeners.
    /// </summary>
    public void TextSetFinished()
    {
        TextCompletedListeners?.Invoke();
    }

    /// <summary>
    /// Forwards the chosen option to OptionSelectedListeners.
    /// </summary>
    public void OptionPicked(int number)
    {
        OptionSelectedListeners?.Invoke(number);
    }

    #region Player Stat Updates
    /// <summary>
    /// Updates the HUD values, sliders and other UI elements related to player stats
    /// </summary>
    /// <param name="changedStat"></param>
    public void UpdateHudStat(ScStatBase changedStat)
    {
        // Each stat goes to its own HUD element, and the counters choose StartCounter or
        // UpdateValue by whether the HUD object is active.
        switch (changedStat.statEnum)
        {
            case PlayerStat.Credits:

                if (hud.gameObject.activeSelf)
                {
                    creditsCounter.StartCounter(changedStat.baseValue, false);
                }
                else
                {
                    creditsCounter.UpdateValue(changedStat.baseValue);
                }

                break;
            case PlayerStat.Energy:

                energyCounter.UpdateBarCounterByStat(changedStat, hud.gameObject.activeSelf);

                break;
            case PlayerStat.Health:

                healthCounter.UpdateBarCounterByStat(changedStat, hud.gameObject.activeSelf);

                break;
            case PlayerStat.Fuel:
                fuelAmountText.text = changedStat.baseValue.ToString();
                break;
            // Power uses the stat's maxValue as the supply and reads PowerNeeded from the player
            // stats to set the text colour.
            case PlayerStat.Power:
                PowerTextColor(changedStat.maxValue, ScPlayerStats.Instance.GetStatValue(PlayerStat.PowerNeeded));

                if (hud.gameObject.activeSelf)
                {
                    powerSupplyCounter.StartCounter(changedStat.maxValue, false);
                }
                else
                {
                    powerSupplyCounter.UpdateValue(changedStat.maxValue);
                }
                break;
            // PowerNeeded uses its baseValue and reads the Power maximum, so the colour is correct
            // whichever of the two stats changed last.
            case PlayerStat.PowerNeeded:
                PowerTextColor(ScPlayerStats.Instance.GetStat(PlayerStat.Power).maxValue, changedStat.baseValue);
                powerNeededText.text = changedStat.baseValue.ToString();
                break;
        }
    }

    /// <summary>
    /// Power that covers the need exactly counts as enough. Example: power 10 with 10 needed shows
    /// white; with 12 needed it shows colorRed.
    /// </summary>
    private void PowerTextColor(float power, float powerNeeded)
    {
        if (powerNeeded <= power)
        {
            powerNeededText.color = Color.white;
        }
        else
        {
            powerNeededText.color = colorRed;
        }
    }
    #endregion
}
