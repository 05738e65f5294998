/*
 * Tracks which inventory slot the player has equipped and turns primary and secondary input into
 * tool use, building placement, pickups, eating and passing out. It is a singleton set in Awake.
 * OnEnable caches the other managers, and Start subscribes to inventory changes and game-running
 * events, both of which lead to EquipItem. While the player is mid-action or lacks control, equip
 * requests are queued in refreshEquip and refreshSlotNumber and applied on the next EquipItem
 * call. Tool and interact actions set waitForAnimation and start an animation, and public
 * completion methods such as ShovelComplete or InteractionComplete later apply the effect and
 * release the wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScPlayerEquippedManager : MonoBehaviour
{
    // Listeners
    public event LeftHoldRelease LeftHoldListeners;
    public delegate void LeftHoldRelease();
    public event RightHoldRelease RightHoldListeners;
    public delegate void RightHoldRelease();
    /// <summary>
    /// Raised from EquipItem (only when the controller allows equipping) and from UnequipItem; both
    /// pass equippedItem, which UnequipItem leaves unchanged.
    /// </summary>
    public event EquipChange EquipChangeListeners;
    public delegate void EquipChange(ScItemSave equipItem);

    /// <summary>
    /// Assigned in Awake; a later duplicate destroys itself instead of replacing it.
    /// </summary>
    public static ScPlayerEquippedManager Instance { get; set; }

    [SerializeField] private ScPlayerAnimReceiver playerAnimReciever;

    [SerializeField] private GameObject equipObj;
    [SerializeField] private SpriteRenderer equipObjSpriteRenderer;
    [SerializeField] private GameObject itemParent;
    [SerializeField] private GameObject projectilePrefab;
    [SerializeField] private GameObject projectileVerticalPrefab;
    [SerializeField] private GameObject projectileChargedPrefab;
    [SerializeField] private GameObject projectileChargedVerticalPrefab;
    [SerializeField] private GameObject projectileChargeVFX;
    [SerializeField] private float projectileSpeed;
    [SerializeField] private Vector3 projectileOffsetRight;
    [SerializeField] private Vector3 projectileOffsetLeft;
    [SerializeField] private Vector3 projectileOffsetUp;
    [SerializeField] private Vector3 projectileOffsetDown;
    [SerializeField] private ScCinematicData exhaustedCineData;
    [SerializeField] private GameObject vfxEnergyBooster;
    [SerializeField] private ScNPCTextSpecial forceToBedSpecialText;
    private ScPlayerController playerController;
    private ScPlayerRaycaster playerRaycaster;
    private ScMapManager mapManager;
    private ScBuildablesManager buildManager;

    /// <summary>
    /// Save entry for the selected slot; code tests only equippedItem.item for null, treating a
    /// null item as an empty slot.
    /// </summary>
    private ScItemSave equippedItem;
    /// <summary>
    /// Set by UnequipItem and cleared at the start of EquipItem; while set, CheckForBuildingMode
    /// switches buildable mode off even if a buildable is still selected.
    /// </summary>
    private bool unequipItem;
    /// <summary>
    /// True when CheckForBuildingMode last turned the raycaster's buildable mode on; UnequipItem
    /// reruns the check only in that case.
    /// </summary>
    private bool buildableModeOn;

    private Tools activeTool;
    private int selectedSlotNumber;
    private ScInteractable interactable;
    private ScBuilding interactWithBuilding;
    private GameObject projToUse;
    private GameObject projVertToUse;
    /// <summary>
    /// Water units spent since the last PrimaryInteractionStart, passed to the raycaster's preview
    /// calls.
    /// </summary>
    private int waterCounter;
    private ScEndOfDayManager eodManager;

    private GameObject interactObject;
    private ScItemData interactItem;
    private int interactItemAmount;
    private TrackAction interactAction;
    private ScItemSave saveItemToEat;
    private bool moveBuildingMode;
    /// <summary>
    /// Set when an interact or tool animation starts and cleared only by InteractionComplete;
    /// StartInteractAnimation keeps yielding until then.
    /// </summary>
    private bool waitForAnimation;

    public bool interactionSuccessful;
    /// <summary>
    /// Queued equip request: EquipSlot or InventoryChange set it while the player is busy, and
    /// EquipItem applies refreshSlotNumber and clears the flag.
    /// </summary>
    private bool refreshEquip;
    private int refreshSlotNumber;
    /// <summary>
    /// Record whether the UI listeners are attached, so OnDisable removes only the ones still
    /// subscribed.
    /// </summary>
    private bool subscribeOptions;
    private bool subscribeTextComplete;

    private ScMicrobeManager microbeManager;
    /// <summary>
    /// Microbe count sampled in StartDetectingIcon; MicrobeDetectorComplete shows a notice when it
    /// was zero or less.
    /// </summary>
    private int microbesAtStart;

    /// <summary>
    /// Localization keys for the eat confirmation box, chosen by the item's consume type.
    /// </summary>
    private const string DRINK_CONFIRM_KEY = "confirm_consume_drink";
    private const string EAT_CONFIRM_KEY = "confirm_consume_eat";
    private const string USE_CONFIRM_KEY = "confirm_consume_use";

    public Tools GetActiveTool()
    {
        return activeTool;
    }

    public int GetSelectedSlotNumber()
    {
        return selectedSlotNumber;
    }

    private void OnDisable()
    {
        ScInventoryManager.Instance.InventoryChangeListeners -= InventoryChange;
        ScGameManager.Instance.GameRunningListeners -= EquipItem;
        // The UI handlers are removed only when the flags show them attached, and the flags are
        // reset so a later handler does not remove them again.
        if (subscribeOptions == true)
        {
            ScUIManager.Instance.OptionSelectedListeners -= EatItemOption;
            subscribeOptions = false;
        }
        if (subscribeTextComplete == true)
        {
            ScUIManager.Instance.TextCompletedListeners -= ForceEndOfDay;
            subscribeTextComplete = false;
        }
    }

    private void Awake()
    {
        // The first instance is kept; a duplicate destroys its whole GameObject, not just this
        // component.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    private void OnEnable()
    {
        // These references are used without null checks, so they must be cached here before
        // EquipSlot, EquipItem or any tool method runs.
        playerRaycaster = ScGameManager.Instance.GetPlayerRaycaster();
        playerController = ScGameManager.Instance.GetPlayerController();
        eodManager = ScGameManager.Instance.GetEndOfDayManager();
        mapManager = ScGameManager.Instance.GetMapManager();
        buildManager = ScGameManager.Instance.GetBuildablesManager();
        microbeManager = ScGameManager.Instance.GetMicrobeManager();
    }

    private void Start()
    {
        ScInventoryManager.Instance.InventoryChangeListeners += InventoryChange;
        ScGameManager.Instance.GameRunningListeners += EquipItem;
        // Slot 0 is loaded into equippedItem, but nothing is shown in the hands until EquipItem
        // runs, for example through GameRunningListeners.
        selectedSlotNumber = 0;
        equippedItem = ScInventoryManager.Instance.GetSaveItemBySlot(selectedSlotNumber);
    }

    public void LeftHoldEnd(bool isCharged)
    {
        LeftHoldListeners?.Invoke();
    }

    public void RightHoldEnd(bool isCharged)
    {
        RightHoldListeners?.Invoke();
    }

    public ScItemSave GetEquipItem()
    {
        return equippedItem;
    }

    public void EquipSlot(int slotNumber)
    {
        // When the player is in an action or lacks control, the slot is queued for the next
        // EquipItem; e.g. pressing slot 3 mid-swing sets refreshSlotNumber to 3 and leaves
        // selectedSlotNumber unchanged until then.
        if (ScGameManager.Instance.GetGameControllerStat(GameControllers.PlayerInAction) == false && playerController.GetUserControlStatus() == true)
        {
            selectedSlotNumber = slotNumber;
            EquipItem();
        }
        else
        {
            refreshSlotNumber = slotNumber;
            refreshEquip = true;
        }
    }

    public void InventoryChange(ScItemData item)
    {
        if (ScGameManager.Instance.GetGameControllerStat(GameControllers.PlayerInAction) == false && playerController.GetUserControlStatus() == true)
        {
            EquipItem();
        }
        else
        {
            // Keeps an earlier EquipSlot request: if slot 3 was queued, a later inventory change
            // keeps 3 instead of resetting to the current slot.
            if (refreshEquip == false)
            {
                refreshSlotNumber = selectedSlotNumber;
                refreshEquip = true;
            }
        }
    }

    public void EquipItem()
    {
        // refreshEquip is cleared only inside the CanEquipItem branch, so if equipping is refused
        // the queued slot stays pending for the next call.
        if (refreshEquip == true)
        {
            selectedSlotNumber = refreshSlotNumber;
        }
        // The unequip flag and active tool are reset before the slot is re-read; if CanEquipItem
        // is false, activeTool stays None and the old equippedItem stays.
        unequipItem = false;
        activeTool = Tools.None;

        if (playerController.CanEquipItem() == true)
        {
            equippedItem = ScInventoryManager.Instance.GetSaveItemBySlot(selectedSlotNumber);
            // Hides the held sprite when one is shown or the slot is empty, so swapping between
            // two held items shows the new sprite below.
            if (equipObj.activeSelf == true || equippedItem.item == null)
            {
                HideItemHolding();
            }
            playerRaycaster.AdjustAnyZDepths();
            // CheckForBuildingMode runs even for empty slots so that it can also switch buildable
            // mode off; buildables are placed through it rather than held.
            if (CheckForBuildingMode() == false && equippedItem.item != null)
            {
                // isTool and itemType are checked separately: isTool sets the active tool and
                // charge time, while only items whose type is not Tool are drawn in the hands with
                // arms raised.
                if (equippedItem.item.isTool == true)
                {
                    activeTool = equippedItem.item.toolData.toolType;
                    playerController.SetChargeDuration(equippedItem.item);
                }
                if (equippedItem.item.itemType != ItemType.Tool)
                {
                    equipObjSpriteRenderer.sprite = equippedItem.item.itemSprite;
                    equipObj.SetActive(true);
                    playerController.ArmsUp(true);
                }
            }
            refreshEquip = false;
            EquipChangeListeners?.Invoke(equippedItem);
        }
    }

    public bool CheckForBuildingMode()
    {
        // Moving a building takes priority and leaves the raycaster as SetMoveBuildingMode set it;
        // otherwise buildable mode follows whether a buildable is selected and not unequipped.
        if (moveBuildingMode == true)
        {
            return true;
        }
        if (equippedItem.item != null && equippedItem.item.isBuildable == true && unequipItem == false)
        {
            playerRaycaster.SetBuildableMode(true, equippedItem.item);
            buildableModeOn = true;
            return true;
        }
        else
        {
            playerRaycaster.SetBuildableMode(false, null);
            buildableModeOn = false;
        }
        return false;
    }

    public void UnequipItem()
    {
        // Hides the item without clearing equippedItem or selectedSlotNumber; with unequipItem
        // set, the building-mode recheck switches buildable mode off.
        unequipItem = true;
        HideItemHolding();
        if (buildableModeOn == true)
        {
            CheckForBuildingMode();
        }
        EquipChangeListeners?.Invoke(equippedItem);
    }

    public void HideItemHolding()
    {
        equipObj.SetActive(false);
        playerController.ArmsUp(false);
    }

    public void SetMoveBuildingMode(bool modeActive, ScItemData buildingData)
    {
        moveBuildingMode = modeActive;
        if (moveBuildingMode == true)
        {
            playerRaycaster.SetBuildableMode(true, buildingData);
        }
        else
        {
            playerRaycaster.SetBuildableMode(false, null);
        }
    }

    public void BuildItem(Vector3 position, ScMapGenerator mapGenerator, WalkDirection faceDirection, int activeAreaIndex)
    {
        // In move mode the building is relocated and EquipItem restores the slot, and no inventory
        // is used.
        if (moveBuildingMode == true)
        {
            mapManager.MoveBuilding(position);
            buildManager.PlaySFXBuild();
            EquipItem();
            return;
        }
        switch (equippedItem.item.buildData.buildingLayer)
        {
            case BuildLayer.Ground:
                mapGenerator.PlaceGroundObj(position, equippedItem.item, true);
                break;

            case BuildLayer.Object3D:
                mapGenerator.PlaceNewBuilding(position, equippedItem.item, faceDirection, activeAreaIndex, true);
                break;

            case BuildLayer.ObjectFlat:
                mapGenerator.PlaceFlatObject(position, equippedItem.item, faceDirection, true);
                break;
        }
        buildManager.PlaySFXBuild();
        // One unit is used per placement, and the slot is re-equipped only when the removal
        // succeeds, so the hands and the build preview update for the remaining stack.
        if (ScInventoryManager.Instance.RemoveItems(equippedItem, 1, false))
        {
            EquipItem();
        }
    }



    public void PrimaryInteractionStart(ScInteractable interactableBase)
    {
        interactable = interactableBase;
        // Each new primary action restarts the water count used by the watering previews.
        WaterCounterClear();
        if (activeTool != Tools.None)
        {
            if (equippedItem.item != null)
            {
                SetCanChargeState(equippedItem.item.CanCharge());
            }
            // A target that refuses the active tool gets its plain primary interaction; otherwise
            // the tool fires, even with no target.
            if (interactableBase != null && interactable.AllowToolActions(activeTool) == false)
            {
                interactableBase.InteractPrimary();
            }
            else
            {
                FirePrimaryTool();
            }
        }
        else
        {
            if (interactableBase != null)
            {
                interactableBase.InteractPrimary();
            }
        }
    }

    public void CancelLeftHold()
    {
        playerController.LeftHold(false);
    }

    public void SetCanChargeState(bool canCharge)
    {
        // Turning charging off also cancels a left hold already in progress.
        playerController.CanChargeTool(canCharge);
        if (canCharge == false)
        {
            CancelLeftHold();
        }
    }

    public void FireSecondary()
    {
        if (equippedItem.item != null)
        {
            if (equippedItem.item.secondaryAction != PlayerActions.None)
            {
                // Secondary actions run only from the General state; Eat opens a confirmation box
                // instead of triggering its animation directly.
                if (playerController.GetCurrentState() == PlayerState.General)
                {
                    if (equippedItem.item.secondaryAction == PlayerActions.Eat)
                    {
                        EatItemConfirmation();
                    }
                    else
                    {
                        playerController.SetAnimTrigger(equippedItem.item.secondaryAction);
                    }
                }
            }
        }
    }

    public void StartDetectingIcon()
    {
        // Defaults to a miss with a count of 1; scan results are used only when the current target
        // needs the microbe detector.
        MicrobeResults microbeResults = MicrobeResults.Miss;
        int displayCount = 1;
        microbesAtStart = microbeManager.GetMicrobeCount();
        if (interactable != null && interactable.GetToolNeeded() == Tools.MicrobeDetector)
        {
            microbeResults = microbeManager.GetMicrobeScanResults();
            displayCount = microbeManager.DisplayFoundCount();
        }
        playerController.TurnOnDetector(microbeResults, displayCount);
    }

    public void FirePrimaryTool()
    {
        if (playerController.GetCurrentState() == PlayerState.General)
        {
            // Stats are sampled once: energy above zero gates the whole action, while water
            // matters only for UseWater.
            bool hasEnergy = ScPlayerStats.Instance.GetStatValue(PlayerStat.Energy) > 0;
            bool hasWater = ScPlayerStats.Instance.GetStatValue(PlayerStat.Water) > 0;
            PlayerActions primaryAction = equippedItem.item.primaryAction;

            if (hasEnergy == true)
            {
                // The detector retargets to the closest microbe found, replacing the interactable
                // passed to PrimaryInteractionStart.
                if (activeTool == Tools.MicrobeDetector)
                {
                    microbeManager.FindAllMicrobes();
                    interactable = microbeManager.GetClosestMicrobeFound();
                }
                if (interactable != null && interactable.GetToolNeeded() == activeTool)
                {
                    // The tool level must be at least the target's minimum; e.g. a level 1 tool on
                    // a minimum-level 2 target shows the level-fail notice, but the animation
                    // below still plays.
                    if (interactable.GetToolMinLevel() <= equippedItem.item.toolData.toolLevel)
                    {
                        // A target may replace the animation, and doing so also turns charging
                        // off.
                        if (interactable.OverwriteToolAction() != PlayerActions.None)
                        {
                            primaryAction = interactable.OverwriteToolAction();
                            SetCanChargeState(false);
                        }
                        interactable.InteractWithToolStart();
                        playerAnimReciever.ActionWillSucceed();
                    }
                    else
                    {
                        ScNotificationManager.Instance.AddNotificationToolLevelFail(equippedItem.item.itemSprite);
                    }
                }
                // With no water, the fail animation is played instead and charging is turned off.
                if (primaryAction == PlayerActions.UseWater && hasWater == false)
                {
                    SetCanChargeState(false);
                    primaryAction = PlayerActions.UseWaterFail;
                    ScNotificationManager.Instance.AddNotificationOutWater(equippedItem.item.itemSprite);
                }
                // At zero energy the tool is not used and the player passes out instead.
                StartToolAnimation(primaryAction);
            }
            else
            {
                PassOut();
            }
        }
    }

    public void ToolCharged()
    {
        // Runs when charging finishes. Tools covering more than one tile on either axis, e.g.
        // (3,1) but not (1,1), preview and raycast their area, and each shovel target hit marks
        // the action as succeeding.
        if (activeTool == Tools.Shovel)
        {
            if (equippedItem.item.toolData.toolCoverage.x > 1f || equippedItem.item.toolData.toolCoverage.y > 1f)
            {
                playerRaycaster.PreviewToolGuideRange(equippedItem.item.toolData.toolCoverage);
                List<ScInteractable> interactables = playerRaycaster.RaycastRangeForTool(equippedItem.item.toolData.toolCoverage, false);
                for (int i = 0; i < interactables.Count; i++)
                {
                    if (interactables[i] != null && interactables[i].GetToolNeeded() == Tools.Shovel)
                    {
                        playerAnimReciever.ActionWillSucceed();
                    }
                }
            }
        }
        if (activeTool == Tools.WateringPack)
        {
            if (equippedItem.item.toolData.toolCoverage.x > 1f || equippedItem.item.toolData.toolCoverage.y > 1f)
            {
                playerRaycaster.PreviewToolGuideRange(equippedItem.item.toolData.toolCoverage);
                playerRaycaster.RaycastRangeForTool(equippedItem.item.toolData.toolCoverage, false);
            }
        }
        if (activeTool == Tools.LaserGun)
        {
            // The charge effect stays visible until CreateLaser fires and hides it.
            projectileChargeVFX.SetActive(true);
        }
    }

    public void FireLowEnergy()
    {
        // Tool-type items keep charging allowed according to CanCharge; any other item has
        // charging turned off before the warning animation.
        if (equippedItem.item != null && equippedItem.item.itemType == ItemType.Tool)
        {
            SetCanChargeState(equippedItem.item.CanCharge());
        }
        else
        {
            SetCanChargeState(false);
        }
        UnequipItem();
        playerController.SetAnimTrigger(PlayerActions.PassOutWarning);
    }

    public void LowEnergyWarningComplete()
    {
        ScGameManager.Instance.TimeAndControls(false, GameControllers.MiniSequence);
    }

    public void ForceToBed()
    {
        // Shows the forced-bed dialog and ends the day once its text completes; the flag lets
        // OnDisable drop the listener if the object is disabled first.
        FireLowEnergy();
        ScUIManager.Instance.CreateTextBox(forceToBedSpecialText.GetDialogue(), forceToBedSpecialText.GetNPCData());
        ScUIManager.Instance.TextCompletedListeners += ForceEndOfDay;
        subscribeTextComplete = true;
    }

    public void ForceEndOfDay()
    {
        // The handler unsubscribes first, so each ForceToBed call ends the day only once.
        ScUIManager.Instance.TextCompletedListeners -= ForceEndOfDay;
        subscribeTextComplete = false;
        ScPlayerStats.Instance.LateNightPenalty();
        eodManager.EndCurrentDay(1);
    }

    public void OutOfHealth()
    {
        PassOut();
    }

    public void DrainedEnergy()
    {
        PassOut();
    }

    public void PassOut()
    {
        if (equippedItem.item != null)
        {
            SetCanChargeState(equippedItem.item.CanCharge());
        }
        else
        {
            SetCanChargeState(false);
        }
        // The passOutHolding animator flag is set before the pass-out animation; the coroutine
        // then waits for InteractionComplete.
        playerController.SetAnimBool("passOutHolding", true);
        StartCoroutine(StartInteractAnimation(PlayerActions.PassOut));
    }

    public IEnumerator StartPickUpAnimation(GameObject itemObj, ScItemData itemToAdd, int amountToAdd, TrackAction action)
    {
        // This first add passes false; on failure the pick-up is refused with a full-inventory
        // notice and no animation.
        if (ScInventoryManager.Instance.AddItemToInventory(itemToAdd, amountToAdd, action, false) == false)
        {
            interactionSuccessful = false;
            ScNotificationManager.Instance.AddNotificationInventoryFull();
            yield return new WaitForEndOfFrame();
        }
        else
        {
            UnequipItem();
            // Stores the pick-up details for SnapItemToHands and AddPickUpItemsToInventory, which
            // repeats the add with true.
            interactObject = itemObj;
            interactItem = itemToAdd;
            interactItemAmount = amountToAdd;
            interactAction = action;
            yield return StartInteractAnimation(PlayerActions.PickUp);
        }
    }

    public IEnumerator StartPutIntoAnimation(int amountToPutIn)
    {
        // The amount is stored for RemoveEquipItem to take from the equipped stack.
        interactItemAmount = amountToPutIn;
        yield return StartInteractAnimation(PlayerActions.PutInto);
    }

    public IEnumerator StartInteractAnimation(PlayerActions action)
    {
        // Yields every frame until InteractionComplete clears waitForAnimation, so something must
        // call it for the coroutine to end; callers then read interactionSuccessful.
        interactionSuccessful = false;
        waitForAnimation = true;
        playerController.SetAnimTrigger(action);
        while (waitForAnimation == true)
        {
            yield return null;
        }
    }

    public void StartToolAnimation(PlayerActions action)
    {
        // Does not wait, unlike StartInteractAnimation; energy is adjusted at once using the
        // current charge state, and a completion method later clears waitForAnimation.
        interactionSuccessful = false;
        waitForAnimation = true;
        playerAnimReciever.AdjustEnergy(equippedItem.item, playerController.GetPrimaryChargedState());
        playerController.SetAnimTrigger(action);
    }

    public bool RemoveEquipItem()
    {
        // On success the player unequips and the stored amount is zeroed, so a repeated call
        // cannot remove the same amount again.
        if (ScInventoryManager.Instance.RemoveItems(equippedItem, interactItemAmount, false) == true)
        {
            UnequipItem();
            interactItemAmount = 0;
            return true;
        }
        Debug.LogError("could not remove the amount of items requested from inventory.");
        return false;
    }

    public bool AddPickUpItemsToInventory()
    {
        return ScInventoryManager.Instance.AddItemToInventory(interactItem, interactItemAmount, interactAction, true);
    }

    public void InteractionComplete(bool successful)
    {
        interactionSuccessful = successful;
        waitForAnimation = false;
    }

    public void MicrobeDetectorComplete(bool successful)
    {
        // Finishes the detector action on the current interactable, which FirePrimaryTool set to
        // the closest microbe.
        InteractionComplete(successful);
        // Turn off microbe detector
        playerController.TurnOffDetector();
        UseToolOnInteractable(interactable, false);
        if (microbesAtStart <= 0)
        {
            ScNotificationManager.Instance.AddNotificationNoMicrobes(equippedItem.item.itemSprite);
        }
    }

    public void RestoringComplete(bool successful)
    {
        InteractionComplete(successful);
        UseToolOnInteractable(interactable, false);
    }

    public void ShovelComplete(bool successful)
    {
        InteractionComplete(successful);
        // A charged shovel with multi-tile coverage adjusts energy with the charged flag and
        // processes the whole previewed range instead of the single target.
        if (playerController.GetPrimaryChargedState() == true)
        {
            Vector2 range = equippedItem.item.toolData.toolCoverage;
            playerAnimReciever.AdjustEnergy(equippedItem.item, true);
            if (range.x > 1f || range.y > 1f)
            {
                playerRaycaster.ProcessToolRange(false);
                playerRaycaster.DisableToolRangePreview(Tools.Shovel, waterCounter);
                return;
            }
        }
        UseToolOnInteractable(interactable, false);
    }

    public void WateringComplete(bool successful)
    {
        InteractionComplete(successful);
        // Works like ShovelComplete, except that a single-target watering spends one water unit
        // and refreshes the single-tile preview with the updated waterCounter.
        if (playerController.GetPrimaryChargedState() == true)
        {
            Vector2 range = equippedItem.item.toolData.toolCoverage;
            playerAnimReciever.AdjustEnergy(equippedItem.item, true);
            if (range.x > 1f || range.y > 1f)
            {
                playerRaycaster.ProcessToolRange(true);
                playerRaycaster.DisableToolRangePreview(Tools.WateringPack, waterCounter);
                return;
            }
        }

        UseToolOnInteractable(interactable, true);
        playerRaycaster.PreviewToolGuideSingle(interactable, Tools.WateringPack, waterCounter);
    }

    public void UseToolOnInteractable(ScInteractable interactable, bool useWater)
    {
        // Success needs a target whose required tool and minimum level match the equipped tool;
        // the parameter hides the field of the same name.
        bool toolWillSucceed = interactable != null && interactable.GetToolNeeded() == equippedItem.item.toolData.toolType && interactable.GetToolMinLevel() <= equippedItem.item.toolData.toolLevel;

        // Take off water use cost of tool if need is for water
        if (useWater == true)
        {
            // Water is spent even when the target does not match; e.g. water 3 becomes 2 and
            // waterCounter goes up by one, while water 0 makes the use fail.
            if (ScPlayerStats.Instance.GetStatValue(PlayerStat.Water) > 0)
            {
                ScPlayerStats.Instance.AdjustStat(PlayerStat.Water, -1);
                WaterCounterAdd();
            }
            else
            {
                toolWillSucceed = false;
            }
        }
        // Activate what's underneath
        if (toolWillSucceed == true)
        {
            interactable.InteractWithToolStop();
        }
    }

    public void WaterCounterAdd()
    {
        waterCounter++;
    }

    public void WaterCounterClear()
    {
        waterCounter = 0;
    }

    public void InteractionPassOutComplete()
    {
        // Applies the exhausted penalty, sets the pass-out loading screen, queues the exhausted
        // cinematic, then calls TimeAndControls with false for MiniSequence.
        ScPlayerStats.Instance.ExhaustedPenalty();
        ScGameManager.Instance.GetSceneManager().SetLoadingScreen(LoadingScreens.PassOut);
        ScGameManager.Instance.GetCinematicManager().AddCinematicToSaveList(exhaustedCineData);
        ScGameManager.Instance.TimeAndControls(false, GameControllers.MiniSequence);
    }

    public void CreateLaser(WalkDirection playerDirection)
    {
        float projectileDamage = 0;
        // Charged shots use the charged prefabs and charge damage and adjust energy again;
        // uncharged shots use the base prefabs and damage.
        if (playerController.GetPrimaryChargedState() == true)
        {
            projToUse = projectileChargedPrefab;
            projVertToUse = projectileChargedVerticalPrefab;
            projectileDamage = equippedItem.item.toolData.laserChargeDamage;
            playerAnimReciever.AdjustEnergy(equippedItem.item, true);
        }
        else
        {
            projToUse = projectilePrefab;
            projVertToUse = projectileVerticalPrefab;
            projectileDamage = equippedItem.item.toolData.laserDamage;
        }
        GameObject projectileToFireObj = projToUse;
        Vector3 spawnPos = this.transform.position;
        float diffX = 0f;
        float diffY = 0f;
        // Velocity runs along the facing axis; e.g. speed 8 facing Left gives (-8, 0, 0). Only
        // Down uses the vertical prefab, and any other direction spawns at the player's position
        // with zero velocity.
        switch (playerDirection)
        {
            case WalkDirection.Right:
                spawnPos += projectileOffsetRight;
                diffX = projectileSpeed;
                break;
            case WalkDirection.Left:
                spawnPos += projectileOffsetLeft;
                diffX = projectileSpeed * -1f;
                break;
            case WalkDirection.Up:
                spawnPos += projectileOffsetUp;
                diffY = projectileSpeed;
                break;
            case WalkDirection.Down:
                spawnPos += projectileOffsetDown;
                diffY = projectileSpeed * -1f;
                projectileToFireObj = projVertToUse;
                break;
        }

        ScProjectile projecitleScript = Instantiate(projectileToFireObj, spawnPos, Quaternion.identity).GetComponent<ScProjectile>();
        projecitleScript.SetUpProjectile(new Vector3(diffX, diffY, 0f), projectileDamage);
        // The charge effect from ToolCharged is hidden after every shot, charged or not.
        projectileChargeVFX.SetActive(false);
    }

    public bool SuckUpItem(ScItemData item, int amtToAdd, TrackAction actionWhenSuckUp)
    {
        interactItem = item;
        // The add passes false first and, only if that returns true, repeats with true;
        // interactItem is stored even when the add fails.
        if (ScInventoryManager.Instance.AddItemToInventory(item, amtToAdd, actionWhenSuckUp, false))
        {
            ScInventoryManager.Instance.AddItemToInventory(item, amtToAdd, actionWhenSuckUp, true);
            return true;
        }

        return false;
    }

    public void SnapItemToHands()
    {
        // Needs interactObject from a successful StartPickUpAnimation; it is reparented and moved
        // onto the hands point.
        interactObject.transform.SetParent(itemParent.transform);
        interactObject.transform.position = itemParent.transform.position;
    }

    public void SetPickupBuilding(ScBuilding buildingForPickup)
    {
        interactWithBuilding = buildingForPickup;
    }

    public void DropExtrasOnPickup()
    {
        // Extras drop once and the reference is cleared, so repeat calls do nothing until
        // SetPickupBuilding runs again.
        if (interactWithBuilding != null)
        {
            interactWithBuilding.DropExtrasOnPickup();
            interactWithBuilding = null;
        }
    }

    // Items and Consumables

    public bool OverrideEatItem()
    {
        // Lets primary input eat the equipped food: always on gamepad, and with keyboard and mouse
        // only when the cursor is within 1 unit of a point 0.5 above the player. E.g. player (2,3)
        // gives head (2,3.5), and cursor (2.6,4.2) is about 0.92 away, so eating is offered.
        if (playerController.GetCurrentState() == PlayerState.General && equippedItem.item != null && equippedItem.item.secondaryAction == PlayerActions.Eat)
        {
            ActiveLayoutType layout = ScInputManager.Instance.GetActiveLayoutType();
            if (layout == ActiveLayoutType.gamepad)
            {
                EatItemConfirmation();
                return true;
            }
            else if (layout == ActiveLayoutType.keyboardAndMouse)
            {
                Vector2 mouseWorldPos = Camera.main.ScreenToWorldPoint(ScMouse.Instance.GetMousePosition());
                Vector3 playerAdjustToHead = new(playerController.transform.position.x, playerController.transform.position.y + 0.5f);
                if (Mathf.Abs(Vector2.Distance(mouseWorldPos, playerAdjustToHead)) <= 1f)
                {
                    EatItemConfirmation();
                    return true;
                }
            }
        }

        return false;
    }

    public void EatItemConfirmation()
    {
        // The item is stored now, so slot changes during the dialog don't change what is eaten;
        // the animation focus is pointed at (0, -1).
        saveItemToEat = equippedItem;
        playerController.SetAnimFocusToDirection(0, -1);


        ScGeneralText genText;
        ItemConsumeType consumeType = ItemConsumeType.Eat;
        // consumeData takes priority over boosterData; with neither set, the eat text is used
        // after a warning.
        if (equippedItem.item.consumeData != null)
        {
            consumeType = equippedItem.item.consumeData.GetItemConsumeType();
        }
        else if (equippedItem.item.boosterData != null)
        {
            consumeType = equippedItem.item.boosterData.GetItemConsumeType();
        }
        else
        {
            Debug.LogWarning("K: The player is eating a consumable that does not have a consumable type set: " + equippedItem.item.name);
        }
        switch (consumeType)
        {
            case ItemConsumeType.Drink:
                genText = ScLocalizationManager.Instance.GetText(DRINK_CONFIRM_KEY);
                break;

            case ItemConsumeType.Use:
                genText = ScLocalizationManager.Instance.GetText(USE_CONFIRM_KEY);
                break;

            default:
                genText = ScLocalizationManager.Instance.GetText(EAT_CONFIRM_KEY);
                break;
        }

        // The $itemName token is replaced with the item's name, and the option listener is tracked
        // so OnDisable can remove it.
        ScGeneralText replacedText = ScUIManager.Instance.ReplaceSmartText(genText, "$itemName", equippedItem.item.itemName);
        ScUIManager.Instance.CreateTextBox(replacedText, null);
        ScUIManager.Instance.OptionSelectedListeners += EatItemOption;
        subscribeOptions = true;
    }

    public void EatItemOption(int optionSelected)
    {
        // The handler detaches on the first answer. Option 2 starts the eat animation under
        // LiveSequence, and any other option restores the player's XY.
        ScUIManager.Instance.OptionSelectedListeners -= EatItemOption;
        subscribeOptions = false;
        if (optionSelected == 2) // yes option selected
        {
            ScGameManager.Instance.TimeAndControls(true, GameControllers.LiveSequence);
            StartCoroutine(StartInteractAnimation(PlayerActions.Eat));
        }
        else
        {
            playerController.ApplyPlayerXY();
        }
    }

    public void EatItem()
    {
        // Acts on saveItemToEat rather than the current slot; boosters go to the reward sequence
        // under MiniSequence.
        if (saveItemToEat.item.itemType == ItemType.Booster)
        {
            ScGameManager.Instance.TimeAndControls(true, GameControllers.MiniSequence);
            StartCoroutine(ItemBoosterRewardSequence());
        }
        else
        {
            float energyAdjust = saveItemToEat.item.energyGain;
            // Pending damage is taken from the health gain; e.g. healthGain 10 with pending damage
            // 4 adds 6 health.
            float healthAdjust = saveItemToEat.item.healthGain - playerController.GetPendingDamage();
            ScInventoryManager.Instance.RemoveItems(saveItemToEat, 1, false);
            UnequipItem();
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Energy, energyAdjust);
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Health, healthAdjust);
        }
        // LiveSequence, taken when the player answered yes, is released on both paths.
        ScGameManager.Instance.TimeAndControls(false, GameControllers.LiveSequence);
        playerController.FinishPendingDamage();
    }

    public IEnumerator ItemBoosterRewardSequence()
    {
        // boosterData is read before the item is removed; the info box appears after 0.5 s, and
        // then the MiniSequence taken in EatItem is released.
        ScItemDataBooster itemBooster = saveItemToEat.item.boosterData;
        ScInventoryManager.Instance.RemoveItems(saveItemToEat, 1, false);
        UnequipItem();

        ScPlayerStats.Instance.AddNewBooster(itemBooster);
        vfxEnergyBooster.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        ScUIManager.Instance.CreateTextBox(itemBooster.GetItemInfoBox(ItemInfoBoxKey.generic), null);

        ScGameManager.Instance.TimeAndControls(false, GameControllers.MiniSequence);
    }
}
