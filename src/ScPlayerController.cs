using UnityEngine;
using UnityEngine.InputSystem;

public class ScPlayerController : ScCharacter
{
    #region Variables
    [SerializeField] private ScPlayerCustomize playerCustomize;
    [SerializeField] private ScPlayerAnimReceiver animReceiver = default;
    [SerializeField] private RuntimeAnimatorController normalAnimController = default;
    [SerializeField] private AnimatorOverrideController spaAnimController = default;
    [SerializeField] private ScPlayerModeRules spaModeRules = default;
    [SerializeField] private BoxCollider2D playerCollider = default;
    [SerializeField] private BoxCollider2D playerColliderBlocker = default;
    [SerializeField] private BoxCollider2D playerTriggerCine = default;
    [SerializeField] private GameObject femaleBody = default;
    [SerializeField] private GameObject maleBody = default;
    [SerializeField] private GameObject spaceSuitBody = default;
    [SerializeField] private GameObject femaleArms = default;
    [SerializeField] private GameObject maleArms = default;
    [SerializeField] private GameObject spaceSuitArms = default;
    [SerializeField] private ScPlayerNotificationIcons notifyIcons = default;
    [SerializeField] private string buildIndoorErrorKey = default;
    [SerializeField] private string buildOutdoorErrorKey = default;
    [SerializeField] private Vector3 spaceboardDefaultPos = default;
    private float secondsToCharge;
    private bool forceDiagonal;
    private bool increaseXUp;
    private bool stopMotion;
    private bool leftHold;
    private bool rightHold;
    private float holdTimerPrimary;
    private float holdTimerSecondary;
    private bool primaryCharged, secondaryCharged;
    private bool userHasControl = true;
    private bool isFemale;
	private float pendingDamage;
    private float saveX, saveY;
    private bool saveWalk;
    private ScSpaceboardTracker spaceBoardTracker;
    private PlayerMode curMode;
    private PlayerMode savedPlayerMode;
    private PlayerState curState;
    private PlayerOutfit curOutfit;
    private SurfaceTexture defaultTexture;
    [HideInInspector] public SurfaceTexture overwriteTexture;
    private ScInteractable curInteractable;
    private ScPlayerRaycaster playerRaycaster;
    private ScNPCController collidingNPC;
    private PlayerInputActions playerInputActions;
    private ScSceneManager sceneManager;
    private bool subscribeFreeSelect;
    private PlayerActions queuedAnimation;

    
    public delegate void PlayerDead();
	public event PlayerDead PlayerIsDeadListeners;

	public delegate void RightClick();
	public event RightClick RightClickListeners;
    
    #endregion


    #region General

    public bool GetPrimaryChargedState()
    {
        return primaryCharged;
    }

    public bool GetSecondaryChargedState()
    {
        return secondaryCharged;
    }

    private void OnDisable()
    {
        if (subscribeFreeSelect)
        {
            playerInputActions.Player.FreeSelection.performed -= SetFreeSelection;
            subscribeFreeSelect = false;
        }
    }

    /// <summary>
    /// OnEnable runs before Start, so on the first enable playerInputActions is still null and
    /// Start does the subscribing. The flag keeps a later re-enable from subscribing
    /// SetFreeSelection a second time.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        Physics2D.IgnoreCollision(playerCollider, playerColliderBlocker);

        if (playerInputActions != null && !subscribeFreeSelect)
        {
            playerInputActions.Player.FreeSelection.performed += SetFreeSelection;
            subscribeFreeSelect = true;
        }
    }

    private void Start()
    {
        playerRaycaster = ScGameManager.Instance.GetPlayerRaycaster();
        playerInputActions = ScInputManager.Instance.GetPlayerInputActions();
        playerInputActions.Player.FreeSelection.performed += SetFreeSelection;
        sceneManager = ScGameManager.Instance.GetSceneManager();
        subscribeFreeSelect = true;
        SetUpSpaceboard();
    }

    protected override void Update()
    {
        base.Update();

        if (leftHold || rightHold)
        {
            RunHoldTimer();
        }
    }

    #endregion


    #region Control Settings
    
    public bool GetUserControlStatus()
    {
        return userHasControl;
    }

    public void UserHasControl(bool enableControl)
    {
        if (userHasControl != enableControl)
        {
            userHasControl = enableControl;

            if (userHasControl)
            {
                stopMotion = false;

                // Regaining control plays the queued action instead of re-equipping the item, and
                // clears the queue so it plays only once.
                if (queuedAnimation != PlayerActions.None)
                {
                    SetAnimTrigger(queuedAnimation);
                    ClearQueuedAnim();
                }
                else
                {
                    ScPlayerEquippedManager.Instance.EquipItem();
                }
            }
            else
            {
                // Motion is zeroed before stopMotion is set because PlayerMovement no longer
                // writes motion once stopMotion is true.
                SetMotion(0, 0);
                stopMotion = true;
            }
        }
    }
    #endregion


    #region Outfits
    /// <summary>
    /// Switches this character's body and arm renderers to female or male
    /// </summary>
    /// <param name="switchToFemale">Switch to female mode on true, otherwise switch to male on false.</param>
    public void SwitchGender(bool switchToFemale)
    {
        isFemale = switchToFemale;
        femaleBody.SetActive(isFemale);
        femaleArms.SetActive(isFemale);
        maleBody.SetActive(!isFemale);
        maleArms.SetActive(!isFemale);
        // SwitchOutfit runs after the gender arms are set so the outfit can hide them again.
        SwitchOutfit();
    }

    public PlayerOutfit GetCurrentOutfit()
    {
        return curOutfit;
    }

    public PlayerState GetCurrentState()
    {
        return curState;
    }

    public void SwitchOutfit()
    {
        // Each gender's own arms show only with no outfit. The other gender's arms are left as
        // SwitchGender set them.
        spaceSuitBody.SetActive(curOutfit == PlayerOutfit.Spacesuit);
        spaceSuitArms.SetActive(curOutfit == PlayerOutfit.Spacesuit);
        playerCustomize.SpaceSuitActive(curOutfit == PlayerOutfit.Spacesuit);
        
        if (isFemale)
        {
            femaleArms.SetActive(curOutfit == PlayerOutfit.None);
        }
        else
        {
            maleArms.SetActive(curOutfit == PlayerOutfit.None);
        }
    }
    #endregion

    
    #region Surface Materials
    public void UpdateSceneDependencies(PlayerOutfit playerOutfit, SurfaceTexture texture, SceneCategory sceneCategory)
    {
        // Outfit and texture are reapplied only when they change. Both planet categories use
        // planet speed, and every other category uses normal speed.
        if (playerOutfit != curOutfit)
        {
            curOutfit = playerOutfit;
            SwitchOutfit();
        }

        if (texture != defaultTexture)
        {
            defaultTexture = texture;
            SetTexture();
        }

        switch (sceneCategory)
        {
            case SceneCategory.storyPlanet:
                PlanetRunSpeed();
                break;

            case SceneCategory.explorePlanet:
                PlanetRunSpeed();
                break;

            default:
                NormalRunSpeed();
                break;
        }
    }

    /// <summary>
    /// Default material switch.
    /// </summary>
    /// <param name="texture"></param>
    public void SwitchOverrideSurfaceTexture(SurfaceTexture texture)
    {
        if (texture != overwriteTexture)
        {
            overwriteTexture = texture;
            SetTexture();
        }
    }

    /// <summary>
    /// This function checks to see if the overwriteTexture is SurfaceTexture.None, then
    /// attempts to apply defaultTexture.
    /// </summary>
    private void SetTexture()
    {
        // A non-None override always wins over the scene's default texture.
        SurfaceTexture surfaceTexture = defaultTexture;

        if (overwriteTexture != SurfaceTexture.None)
        {
            surfaceTexture = overwriteTexture;
        }
        
        animReceiver.SwitchSurfaceTexture(surfaceTexture);
    }
    #endregion


    public void ActivatePlayerCollision(bool turnOn)
    {
        playerCollider.enabled = turnOn;
        playerColliderBlocker.enabled = turnOn;
        // The cinematic trigger is always enabled opposite to the two colliders.
        playerTriggerCine.enabled = !turnOn;
    }

    public void ExpressionAlert(ExpressionIcons expression)
    {
        notifyIcons.ExpressionAlert(expression);
    }

    public void TurnOnRewardIcon(Sprite itemSprite)
    {
        // The arms go up with the reward icon and come down again in TurnOffReward.
        ArmsUp(true);
        notifyIcons.TurnOnAwardIcon(itemSprite);
    }

    public void TurnOffReward()
    {
        notifyIcons.TurnOffAwardIcon();
        notifyIcons.TurnOffCreditsIcon();
        ArmsUp(false);
    }
    
    public void TurnOnDetector(MicrobeResults microbeStatus, int displayCount)
    {
        notifyIcons.TurnOnMicrobeDetector(microbeStatus, displayCount);
    }

    public void TurnOffDetector()
    {
        notifyIcons.TurnOffMicrobeDetector();
    }

    #region Animation
    public void SetAnimTrigger(PlayerActions playerAction)
    {
        if (userHasControl)
        {
            // In spa mode, actions the spa rules reject are dropped silently and are not queued.
            if (curMode == PlayerMode.Spa)
            {
                if (!spaModeRules.CanPlayActionAnim(playerAction))
                {
                    return;
                }
            }

            if (curState == PlayerState.General)
            {
                switch (playerAction)
                {
                    // Pass-out actions set the MiniSequence controls as well as the PlayerInAction
                    // controls set below.
                    case PlayerActions.PassOutWarning:
                        ScGameManager.Instance.TimeAndControls(true, GameControllers.MiniSequence);
                        break;

                    case PlayerActions.PassOut:
                        ScGameManager.Instance.TimeAndControls(true, GameControllers.MiniSequence);
                        break;
                }
            
                ScGameManager.Instance.TimeAndControls(true, GameControllers.PlayerInAction);
                // The action reaches the animator as its integer value, so the order of the
                // PlayerActions members must match the animator's conditions.
                anim.SetInteger("playerAction", (int)playerAction);
                anim.SetTrigger("playAction");
            }
            else
            {
                Debug.Log("K: Action was called but cannot play because users in not in general state: " + playerAction.ToString());
            }
        }
        else
        {
            // Only the most recent action is kept while control is off. It is replayed through
            // this method once control returns, so the spa rules and the General state check apply
            // at that point rather than when it is queued.
            queuedAnimation = playerAction;
        }
    }

    public void ClearQueuedAnim()
    {
        queuedAnimation = PlayerActions.None;
    }

    public void SetAnimBool(string animationName, bool boolSetting)
    {
        anim.SetBool(animationName, boolSetting);
    }

    /// <summary>
    /// Unlike SetAnimTrigger, this ignores control, mode and state, and never queues.
    /// </summary>
    public void PlayCineAction(PlayerActions playerCineAction)
    {
        anim.SetInteger("playerAction", (int)playerCineAction);
        anim.SetTrigger("playAction");
    }

    public void SavePlayerXY()
    {
        saveX = anim.GetFloat("x");
        saveY = anim.GetFloat("y");
        saveWalk = anim.GetBool("isWalking");
    }

    public void ApplyPlayerXY()
    {
        if (userHasControl)
        {
            // The saved floats are truncated to int, and the animator updates with zero time so
            // the values apply at once without advancing the animation.
            SetAnimFocusToDirection((int)saveX, (int)saveY);
            anim.SetBool("isWalking", saveWalk);
            anim.Update(0.0f);
        }
    }
    #endregion


    #region Player Modes

    public void SavePlayerMode()
    {
        savedPlayerMode = curMode;
    }
    
    /// <summary>
    /// Called to switch between animator runtime controllers for game play differences, equips or unequips items, etc.
    /// </summary>
    /// <param name="playerMode"></param>
    public void SetPlayerMode(PlayerMode playerMode)
    {
        if (curMode != playerMode)
        {
            // The spaceboard position and facing are saved while the animator still has the
            // board's x and y, before curMode and the controller change below.
            if (curMode == PlayerMode.Spaceboard)
            {
                PlayerOffSpaceboard();
            }

            curMode = playerMode;
            switch (playerMode)
            {
                case PlayerMode.Spa:
                    anim.runtimeAnimatorController = spaAnimController;
                    ScPlayerEquippedManager.Instance.UnequipItem();
                    break;

                case PlayerMode.Spaceboard:
                    PlayerOnSpaceboard();
                    anim.runtimeAnimatorController = normalAnimController;
                    ScPlayerEquippedManager.Instance.UnequipItem();
                    break;

                default:
                    anim.runtimeAnimatorController = normalAnimController;
                    ScPlayerEquippedManager.Instance.EquipItem();
                    break;
            }
        }
    }

    public PlayerMode GetSavedPlayerMode()
    {
        return savedPlayerMode;
    }

    public PlayerMode GetPlayerMode()
    {
        return curMode;
    }
    #endregion

    #region Player States

    /// <summary>
    /// Called to switch between player states for game play differences, equips or unequips items, etc.
    /// </summary>
    /// <param name="playerState"></param>
    public void SetPlayerState(PlayerState playerState)
    {
        if (curState != playerState)
        {
            curState = playerState;
            // The animator receives the state as its integer value, so the order of the
            // PlayerState members must match the animator's conditions.
            anim.SetInteger("playerState", (int)playerState);

            switch (playerState)
            {
                case PlayerState.General:
                    LockAttachmentDirection(false);
                    ScPlayerEquippedManager.Instance.EquipItem();
                    break;

                // The player faces down before the attachments lock, so they lock in that
                // direction.
                case PlayerState.Resting:
                    SetAnimFocusToDirection(0, -1);
                    LockAttachmentDirection(true);
                    ScPlayerEquippedManager.Instance.UnequipItem();
                    break;

                default:
                    LockAttachmentDirection(true);
                    ScPlayerEquippedManager.Instance.UnequipItem();
                    break;
            }
        }
    }


    /// <summary>
    /// This will lock or unlock an attachment from changing it's rotation as the player change positions. Mostly called when going in sleep or meditation mode.
    /// </summary>
    /// <param name="lockAttachments">True to lock the attachment in place, false to let it be flexible.</param>
    public void LockAttachmentDirection(bool lockAttachments)
    {
        for (int i = 0; i < playerAttachments.Length; i++)
        {
            playerAttachments[i].LockAttachment(lockAttachments);
        }
    }
    
    public bool CanEquipItem()
    {
        // Items can be equipped only in Standard mode and the General state.
        return curMode == PlayerMode.Standard && curState == PlayerState.General;
    }

    #endregion


    public void ArmsUp(bool armsUp)
    {
        anim.SetBool("armsUp", armsUp);
    }


	/// <summary>
	/// This function is called when the player is colliding with an NPC. It is used to determine if we want to interact with the object
	/// that we are facing, OR the closest object. (Like if we're playing a game with a mouse, it's okay to use two different objects.)
	/// But with a keyboard or a gamepad, to best facilitate the experience, and cleanly interact with objects, when an NPC is nearby it'll
	/// take preference over any other object when colliding with the player.
	/// </summary>
	/// <param name="npcController"></param>
    public override void NPCColliding(ScNPCController npcController)
    {
        collidingNPC = npcController;
    }

    public void ResetPlayerAnimationToIdle()
    {
        if (anim.GetBool("passOutHolding"))
        {
            SetAnimBool("passOutHolding", false);
        }
    }

    /// <summary>
    /// Tells what the player is currently facing.
    /// </summary>
    /// <returns>WalkDirection Enumeration</returns>
    public WalkDirection GetPlayerFacingDirection()
    {
        // Exact comparisons with 1 and -1 give horizontal facing priority, so a diagonal (1,1)
        // reads as Right. Every other value, including (0,0), reads as Down.
        float x = anim.GetFloat("x");

        if (x == 1)
        {
            return WalkDirection.Right;
        }
        else if (x == -1)
        {
            return WalkDirection.Left;
        }
        else if (anim.GetFloat("y") == 1)
        {
            return WalkDirection.Up;
        }

        return WalkDirection.Down;
    }

    public Vector2 GetPlayerVectorDirection()
    {
        WalkDirection playerFacing = GetPlayerFacingDirection();

        ScMouse.Instance.UpdateVirtualMousePos();

        switch (playerFacing)
        {
            case WalkDirection.Up:
                return new Vector2(0, 1);

            case WalkDirection.Right:
                return new Vector2(1, 0);

            case WalkDirection.Down:
                return new Vector2(0, -1);

            case WalkDirection.Left:
                return new Vector2(-1, 0);
        }

        // Reached only for a value outside the four directions, where it falls back to facing
        // down.
        return new Vector2(0, -1);
    }
    #region Movement

    /// <summary>
    /// Force player to move diagonal even if playerInputActions suggest otherwise.
    /// </summary>
    /// <param name="yes">True to activate, false to disable.</param>
    /// <param name="inXUp">When we force the player to move diagonal, we want them to move either up or down depending on their motion. This bool will specify which way they're allowed to go.</param>
    public void SetForcedDiagonalMode(bool yes, bool inXUp)
    {
        if (yes)
        {
            forceDiagonal = true;
            increaseXUp = inXUp;
        }
        else
        {
            forceDiagonal = false;
        }
    }

    /// <summary>
    /// This is the main player movement controller. It determines the rate of speed the player goes in. Ratio direction the player goes in, and plays the correct
    /// animation for the way the player is moving.
    /// </summary>
    protected override void PlayerMovement()
    {
        if (userHasControl)
        {
            if (!stopMotion) // This is when the character has arrived at the target and needs to stop moving.
            {
                Vector2 dir = playerInputActions.Player.Movement.ReadValue<Vector2>();

                // Input is dropped while the window has no focus, so the player stands still
                // instead of keeping the last direction.
                if (!Application.isFocused)
                {
                    dir = Vector2.zero;
                }

                // The cast truncates toward zero, so only a full reading of 1 or -1 on an axis
                // moves the player. A stick value of 0.7 becomes 0.
                int x = (int)dir.x;
                int y = (int)dir.y;

                // Only horizontal input is bent. Moving right adds one step of y toward up when
                // increaseXUp is set, and moving left adds it toward down, clamped to -1..1. With
                // increaseXUp, (1,0) becomes (1,1), (1,-1) becomes (1,0), and (-1,0) becomes
                // (-1,-1). Input with x = 0 is left as is.
                if (forceDiagonal)
                {
                    if (Mathf.Abs(x) > 0)
                    {
                        if (x > 0)
                        {
                            if (increaseXUp)
                            {
                                if (y < 1)
                                {
                                    y += 1;
                                }
                            }
                            else if(!increaseXUp)
                            {
                                if (y > -1)
                                {
                                    y -= 1;
                                }
                            }
                        }
                        else
                        {
                            if (increaseXUp)
                            {
                                if (y > -1)
                                {
                                    y -= 1;
                                }
                            }
                            else if (!increaseXUp)
                            {
                                if (y < 1)
                                {
                                    y += 1;
                                }
                            }
                        }
                    }
                }

                // Spa mode always walks. Otherwise InWalkMode is called only when the Walk button
                // state differs from the current one.
                if (curMode == PlayerMode.Spa)
                {
                    InWalkMode(true);
                }
                else if (isWalking != playerInputActions.Player.Walk.IsPressed())
                {
                    InWalkMode(!isWalking);
                }

                SetMotion(x, y);

                // Any movement ends free selection mode.
                if (isMotion)
                {
                    ScMouse.Instance.CancelFreeSelection();
                }
            }
        }
    }

    public void SetFreeSelection(InputAction.CallbackContext context)
    {
        if (userHasControl)
        {
            // Free selection toggles only while the player can move.
            if (!stopMotion)
            {
                ScMouse.Instance.ToggleFreeSelectionMode();
            }
        }
    }
    #endregion


    #region Interactions
    /// <summary>
    /// When an item is in front of the player that the player can build with, this function runs and sees if the player wants to interact, and if they can interact.
    /// </summary>
    /// <param name="position"></param>
    /// <param name="mapGenerator"></param>
    /// <param name="buildingData"></param>
    /// <param name="faceDirection"></param>
    /// <param name="activeAreaIndex"></param>
    public void BuildableItemDetected(Vector3 position, ScMapGenerator mapGenerator, ScItemData buildingData, WalkDirection faceDirection, int activeAreaIndex)
    {
        if (userHasControl)
        {
            // Perform primary click
            if (playerInputActions.Player.PrimaryAction.WasPressedThisFrame())
            {
                // Building goes ahead when the item allows both environments or matches the map.
                // Otherwise the message depends on whether the item is indoor-only.
                BuildEnvironment buildableEnviron = buildingData.buildData.buildableEnvironment;

                if (buildableEnviron == BuildEnvironment.Both || buildableEnviron == mapGenerator.GetMapEnviron())
                {
                    ScPlayerEquippedManager.Instance.BuildItem(position, mapGenerator, faceDirection, activeAreaIndex);
                }
                else if (buildableEnviron == BuildEnvironment.Indoor)
                {
                    ScGeneralText buildText = ScLocalizationManager.Instance.GetText(buildIndoorErrorKey);
                    ScGeneralText replacementBuildText = ScUIManager.Instance.ReplaceSmartText(buildText, "$itemCategory", buildingData.itemCategory);
                    ScUIManager.Instance.CreateTextBox(replacementBuildText, null);
                }
                else
                {
                    ScGeneralText buildText = ScLocalizationManager.Instance.GetText(buildOutdoorErrorKey);
                    ScGeneralText replacementBuildText = ScUIManager.Instance.ReplaceSmartText(buildText, "$itemCategory", buildingData.itemCategory);
                    ScUIManager.Instance.CreateTextBox(replacementBuildText, null);
                }
            }

            if (playerInputActions.Player.SecondaryAction.WasPressedThisFrame())
            {
                RightHold(true);
            }

            if (playerInputActions.Player.SecondaryAction.WasReleasedThisFrame())
            {
                RightHold(false);
            }
        }
    }

    /// <summary>
    /// When an interactable is detected, this function is called to push the information to the player and act on the input, hold durations, etc.
    /// </summary>
    /// <param name="hitObject"></param>
    /// <param name="interactable"></param>
    public void InteractableItemDetected(GameObject hitObject, ScInteractable interactable)
    {
        // This is set even without control, so it always holds the interactable seen this frame.
        curInteractable = interactable;

        if (userHasControl)
        {
            if (playerInputActions.Player.PrimaryAction.WasPressedThisFrame())
            {
                // On the spaceboard, pressing on an interactable that does not allow interaction
                // from the board dismounts instead of interacting.
                if (onSpaceboard && interactable.interactOnBoard == false)
                {
                    SetPlayerMode(PlayerMode.Standard);
                }
                else
                {
                    LeftHold(true);

                    if (interactable.doNotFace)
                    {
                        SetAnimFocusToActiveMouse();
                    }
                    else
                    {
                        SetAnimFocusToObject(interactable.gameObject, true);
                    }

                    ScPlayerEquippedManager.Instance.PrimaryInteractionStart(interactable);
                }
            }
            else if(playerInputActions.Player.SecondaryAction.WasPressedThisFrame())
            {
                if (onSpaceboard && interactable.interactOnBoard == false)
                {
                    SetPlayerMode(PlayerMode.Standard);
                }
                else
                {
                    if (interactable.doNotFace)
                    {
                        SetAnimFocusToActiveMouse();
                    }
                    else
                    {
                        SetAnimFocusToObject(interactable.gameObject, true);
                    }

                    RightHold(true);
                    curInteractable.InteractSecondary();
                }
            }
        }

        // Releases are handled even without user control so a hold started earlier still ends and
        // reports its charge state.
        if (playerInputActions.Player.PrimaryAction.WasReleasedThisFrame())
        {
            LeftHold(false);
        }

        if (playerInputActions.Player.SecondaryAction.WasReleasedThisFrame())
        {
            RightHold(false);
        }
    }


    /// <summary>
    /// In any given frame, either an interactable is found in the interactable function, or this function is called when nothing is found. This primarily is used
    /// to shoot lasers, etc, which needs to happen when nothing is hit. Once something is found, move the data to the interactable detected function.
    /// </summary>
    public void NoInteractableItemFound()
    {
        curInteractable = null;

        // With a gamepad the nearby NPC replaces whatever was found, and InteractableItemDetected
        // sets curInteractable back to that NPC.
        if (CheckIfCollidingWithNPC())
        {
            InteractableItemDetected(collidingNPC.gameObject, collidingNPC);
        }
        else
        {
            if (userHasControl)
            {
                if (playerInputActions.Player.PrimaryAction.WasPressedThisFrame())
                {
                    if (onSpaceboard)
                    {
                        SetPlayerMode(PlayerMode.Standard);
                    }
                    else
                    {
                        LeftHold(true);
                        SetAnimFocusToActiveMouse();
                        Tools activeTool = ScPlayerEquippedManager.Instance.GetActiveTool();

                        // The left hold starts even with no tool. With a tool, the interaction
                        // starts with null when the object in front needs a different tool.
                        if (activeTool != Tools.None)
                        {
                            ScInteractable rayCastedInteractable = playerRaycaster.RaycastInFrontOfPlayer();

                            if (rayCastedInteractable != null && rayCastedInteractable.GetToolNeeded() == activeTool)
                            {
                                ScPlayerEquippedManager.Instance.PrimaryInteractionStart(rayCastedInteractable);
                            }
                            else
                            {
                                ScPlayerEquippedManager.Instance.PrimaryInteractionStart(null);
                            }
                        }
                    }
                }

                if (playerInputActions.Player.SecondaryAction.WasPressedThisFrame())
                {
                    if (onSpaceboard)
                    {
                        SetPlayerMode(PlayerMode.Standard);
                    }
                    else
                    {
                        SetAnimFocusToActiveMouse();
                        RightHold(true);
                        ScPlayerEquippedManager.Instance.FireSecondary();
                    }
                }
            }
        }

        if (playerInputActions.Player.PrimaryAction.WasReleasedThisFrame())
        {
            LeftHold(false);
        }

        if (playerInputActions.Player.SecondaryAction.WasReleasedThisFrame())
        {
            RightHold(false);
        }
    }

    /// <summary>
    /// This function gets primary or left click called by player input actions so we can cancel any primary or secondary holds because one of them was interrupted.
    /// </summary>
    public void CancelAllHolds()
    {
        if (leftHold)
        {
            LeftHold(false);
        }

        if (rightHold)
        {
            RightHold(false);
        }
    }

    public void LeftHold(bool active)
    {
        leftHold = active;
        SetAnimBool("isHolding", active);

        // Starting a hold resets the charge. Ending one passes whether the full charge was reached
        // before the release.
        if (leftHold)
        {
            primaryCharged = false;
            SetAnimBool("isCharged", false);
            holdTimerPrimary = 0.0f;
        }
        else
        {
            ScPlayerEquippedManager.Instance.LeftHoldEnd(primaryCharged);
        }
    }

    private void RightHold(bool active)
    {
        rightHold = active;

        if (rightHold)
        {
            // Listeners are notified on each right press, before the charge state is reset.
            RightClickListeners?.Invoke();
            secondaryCharged = false;
            holdTimerSecondary = 0.0f;
        }
        else
        {
            ScPlayerEquippedManager.Instance.RightHoldEnd(secondaryCharged);
        }
    }

    /// <summary>
    /// When an interactable called, it sets the charge duration.
    /// </summary>
    /// <param name="activeTool"></param>
    public void SetChargeDuration(ScItemData activeTool)
    {
        if (secondsToCharge != activeTool.toolData.chargeDuration)
        {
            // The floor keeps charging from finishing almost at once. A tool with chargeDuration
            // 0.25 charges after 0.4 seconds, and one with 1.5 after 1.5 seconds.
            secondsToCharge = Mathf.Max(0.4f, activeTool.toolData.chargeDuration);
        }
    }
    
    /// <summary>
    /// Used for triggering a sound effect for when you can use a tool completly charged.
    /// </summary>
    /// <param name="canCharge"></param>
    public void CanChargeTool(bool canCharge)
    {
        SetAnimBool("canCharge", canCharge);
    }

    /// <summary>
    /// Charging uses a strict greater-than, so a hold counts as charged on the first frame after
    /// the timer passes secondsToCharge. Both timers share one duration, so with 0.4 seconds each
    /// button charges after more than 0.4 seconds of holding.
    /// </summary>
    private void RunHoldTimer()
    {
        if (leftHold)
        {
            if (!primaryCharged)
            {
                holdTimerPrimary += Time.deltaTime;

                if (holdTimerPrimary > secondsToCharge)
                {
                    PrimaryActionCharged();
                }
            }
        }

        if (rightHold)
        {
            if (!secondaryCharged)
            {
                holdTimerSecondary += Time.deltaTime;

                if (holdTimerSecondary > secondsToCharge)
                {
                    SecondaryActionCharged();
                }
            }
        }
    }

    private void PrimaryActionCharged()
    {
        primaryCharged = true;
        SetAnimBool("isCharged", true);

        // ToolCharged is sent only while the left button is still held.
        if (leftHold)
        {
            ScPlayerEquippedManager.Instance.ToolCharged();
        }
    }

    private void SecondaryActionCharged()
    {
        secondaryCharged = true;
    }

    /// <summary>
    /// When the energy level of a full tool runs dry, this function gets called to stop charging the tool and any mouse button holds.
    /// </summary>
    public void EnergyDrained()
    {
        // The holds end first so their end handlers run before the drained state is reported.
        if (rightHold)
        {
            RightHold(false);
        }

        if (leftHold)
        {
            LeftHold(false);
        }

        ScPlayerEquippedManager.Instance.DrainedEnergy();
    }

    /// <summary>
    /// If collisions occur with NPC's and tools, this evalutates if the user is using a gamepad interface. Also it evaluates if the build support
    /// grid is on based on the last assumption was correct.
    /// </summary>
    /// <returns></returns>
    public bool CheckIfCollidingWithNPC()
    {
        // The NPC takes priority only with a gamepad layout and with build support off. Mouse and
        // keyboard keep using the detected object.
        if (collidingNPC != null)
        {
            if (ScInputManager.Instance.GetActiveLayoutType() == ActiveLayoutType.gamepad)
            {
                if (playerRaycaster.IsBuildSupportOn() == false)
                {
                    return true;
                }
            }
        }

        return false;
    }


	/// <summary>
	/// Damages the player based on the direction and force of the damage sent. This function is the version for a projectile damage. Have to know the direction before hand,
    /// because projectiles usually move and weapons don't.
	/// </summary>
	/// <param name="damageAmount"></param>
	/// <param name="direction"></param>
	/// <param name="force"></param>
    public void DamageCharacterWithProjectile(float damageAmount, Vector3 direction, float force)
    {
        if (damageHandler.CanBeDamagedSetImmunity())
        {
            // Knockback is applied even during a live sequence. Only the health change is held
            // back there.
            damageHandler.Knockback(direction, force, false);

            if (ScGameManager.Instance.GetGameControllerStat(GameControllers.LiveSequence))
            {
                pendingDamage = damageAmount;
                return;
            }

            ScPlayerStats.Instance.AdjustStat(PlayerStat.Health, -damageAmount);

            // Health below 1.0 counts as dead, so a remaining 0.5 triggers the death listeners.
            if (ScPlayerStats.Instance.GetStatValue(PlayerStat.Health) < 1.0f)
            {
                PlayerIsDeadListeners?.Invoke();
                ScPlayerEquippedManager.Instance.OutOfHealth();
            }
        }
    }

    /// <summary>
    /// Damages the player based on the direction and force of the damage sent. This function is the version for a weapon damage.
    /// </summary>
    /// <param name="damageAmount"></param>
    /// <param name="attackerTransform"></param>
    /// <param name="force"></param>
    public void DamageCharacter(float damageAmount, Transform attackerTransform, float force)
    {
        // The vector points from the attacker to the player and is not normalized, so its length
        // equals their distance.
        Vector3 direction = thisTransform.position - attackerTransform.position;
        DamageCharacterWithProjectile(damageAmount, direction, force);
    }
    #endregion


	/// <summary>
	/// When we activate a cinematic, we don't want the player's health to drop exponentially, so we reserve the amount that should happen and ignore it so the
    /// character doesn't take damage. Once the cinematic ends we come back to check and see if this value is not zero, and finish the damage.
	/// </summary>
    public void FinishPendingDamage()
    {
        // The death check runs only when an amount was stored during a live sequence. Clearing it
        // makes a second call do nothing.
        if (pendingDamage != 0)
        {
            pendingDamage = 0;

            if (ScPlayerStats.Instance.GetStatValue(PlayerStat.Health) < 1.0f)
            {
                PlayerIsDeadListeners?.Invoke();
                ScPlayerEquippedManager.Instance.OutOfHealth();
            }
        }
    }

	/// <summary>
	/// Returns the pending damage the player is supposed to take in the live cinematic.
	/// </summary>
	/// <returns></returns>
	public float GetPendingDamage()
	{
		return pendingDamage;
	}

    #region Spaceboard
    /// <summary>
    /// This functions sets up the object that tracks where the player, the spaceboard and the scene are during fades, switches, etc.
    /// </summary>
    public void SetUpSpaceboard()
    {
        // The tracker exists only after this runs from Start, and every spaceboard member reads
        // it.
        spaceBoardTracker = new ScSpaceboardTracker();
        spaceBoardTracker.SetUpSpaceBoardTracker();
        ResetSpaceboard();
    }

    public void ResetSpaceboard()
    {
        // The board's default is the station scene at spaceboardDefaultPos, facing x 1 and y 0,
        // recorded as not a dismount.
        SaveSpaceboardLocation(SceneName.DeckYourDeck.ToString(), spaceboardDefaultPos, 1.0f, 0.0f, false);
    }

    /// <summary>
    /// Checks whether the spaceboard is in the station scene at its default position.
    /// </summary>
    /// <returns></returns>
    public bool IsSpaceboardAtStation()
    {
        // Vector3 equality in Unity is approximate, so a board position within a very small
        // distance of the default still counts as at the station.
        if (spaceBoardTracker.GetCurrentScene() == SceneName.DeckYourDeck.ToString() && spaceBoardTracker.GetBoardPos() == spaceboardDefaultPos)
        {
            return true;
        }

        return false;
    }

    private void PlayerOnSpaceboard()
    {
        spaceBoardTracker.PlayerOnBoard();
        InSpaceboardMode(true);
    }

    private void PlayerOffSpaceboard()
    {
        string sceneName = sceneManager.GetActiveSceneName();
        SaveSpaceboardLocation(sceneName, thisTransform.position, anim.GetFloat("x"), anim.GetFloat("y"), true);
    }

    /// <summary>
    /// This function forces the player and the spaceboard to save classic attributes in the spaceboard tracker object.
    /// At specific times in the code, the functions gets called to set or lock the data so that the player remains in consistency of handling
    /// where the board and/or the player are.
    /// </summary>
    /// <param name="sceneName"></param>
    /// <param name="boardPos"></param>
    /// <param name="lastX"></param>
    /// <param name="lastY"></param>
    /// <param name="dismount"></param>
    private void SaveSpaceboardLocation(string sceneName, Vector3 boardPos, float lastX, float lastY, bool dismount)
    {
        spaceBoardTracker.PlayerOffBoard(sceneName, boardPos, lastX, lastY, dismount);
        // Saving a location always leaves spaceboard mode, including on a reset.
        InSpaceboardMode(false);
    }

    public ScSpaceboardTracker GetSpaceboardTracker()
    {
        return spaceBoardTracker;
    }
    #endregion
}
