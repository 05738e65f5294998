/*
 * Base behaviour for a hoverable, clickable UI image that responds to mouse, virtual mouse,
 * keyboard and gamepad. Awake records the scale and starting state, then a coroutine waits for
 * ScGameManager, fetches the shared input actions and the manager's selectable list, and registers
 * with ScInputManager if OnEnable asked for it earlier. Pointer and select events call SelectUI,
 * which sets isSelected, swaps the sprite, grows the image and shows a tooltip. The same events
 * subscribe press handlers on either the UI or Player action map, and those handlers reach the
 * overridable ClickAction through PrepClickAction. OnMove picks the next element from explicit
 * navigation links or by a nearest-edge search over the shared list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Cinemachine;
using Steamworks;

[RequireComponent(typeof(Image))]
public abstract class ScSelectableUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler, IMoveHandler
{
    /// <summary>
    /// Played by PrepClickAction just before ClickAction; the rollover sound on select is separate.
    /// </summary>
    [SerializeField] protected MouseSounds clickSound = MouseSounds.Click;

    [Header("INTERACTIVE UI OPTIONS")]
    [SerializeField] protected bool activeInKeyboard;
    [SerializeField] protected bool activeInGamepad;
    /// <summary>
    /// Explicit neighbours per direction win over the geometric search; with deadEndIfEmpty set, a
    /// missing or skipped neighbour stops movement instead.
    /// </summary>
    [SerializeField] public ScNavigationCustom navigation;

    [SerializeField] protected bool startUnselectable;               // For things that will never be able to be selected
    [SerializeField] protected bool startDisabled;                   // Locked or not yet able to be selected
    /// <summary>
    /// SetDisabledState(true) copies this value into selectable.
    /// </summary>
    [SerializeField] protected bool allowDisableSelecting;           // allow disabled to be selected (can show tooltip)

    [SerializeField] protected bool focusOnClick;                     // Will set Focus State on Click
    [Tooltip("Will switch to focus sprite for a second when clicked")]
    [SerializeField] protected bool focusFlashOnClick;                  // Will flash focus state on Click
    [SerializeField] private bool skipRolloverSound;

    /// <summary>
    /// When set, OnSelect under the virtual mouse leaves the virtual cursor where it is instead of
    /// moving it onto this element.
    /// </summary>
    [SerializeField] protected bool ignoreVirMouseOnSelect;
    [SerializeField] protected string scrollerControlID;                // For sending the scroll bar location
    [SerializeField] protected RectTransform scrollerRectTransform;     // Location passed to the scroll bar position

    [Header("ONLY IF SPRITE CHANGES")]
    [SerializeField] protected Image panelImage;

    /// <summary>
    /// Without it ChangeSprite returns at once, so the element only scales and shows tooltips.
    /// </summary>
    [SerializeField] protected ScBtnSpriteData buttonData;
    /// <summary>
    /// SelectUI and ResetUI check isFocused before isDisabled, so a focused element that is also
    /// disabled shows the focus sprites.
    /// </summary>
    protected enum SpriteState
    {
        normal,
        select,
        focus,
        focusSelect,
        disable,
        disableSelect
    }

    [Header("SCALING")]
    [Tooltip("Will scale by % when hovering over")]
    [SerializeField] protected bool growWhenHighlighted;           // To have the image grow when hovering
    /// <summary>
    /// Multiplies the x and y of the scale captured in Awake; the z of the grown scale is forced to
    /// 1.
    /// </summary>
    [SerializeField] private Vector2 amountToGrow = new Vector2(1.2f, 1.2f);

    [Header("TOOLTIPS")]
    [SerializeField] protected bool hasTooltip;
    [SerializeField] protected bool displayTooltipWhenDisabled;           // For shop to show tooltip
    /// <summary>
    /// When set, the tooltip also shows this action's current binding text, and it is closed
    /// through the key variant.
    /// </summary>
    [SerializeField] protected InputActionReference tooltipHotKeyAction;
    /// <summary>
    /// Looked up through ScLocalizationManager once the game manager exists, and the result is
    /// stored in tooltipText.
    /// </summary>
    [SerializeField] protected string tooltipKey = string.Empty;
    protected string tooltipText;

    /// <summary>
    /// Gates selection, clicks and being a navigation target; SetDisabledState overwrites it.
    /// </summary>
    protected bool selectable = true;
    protected bool activeInLayout;
    /// <summary>
    /// Focus is a lasting highlight set by FocusSelectable or by a click with focusOnClick, while
    /// selection is the passing hover or cursor state.
    /// </summary>
    bool isFocused;
    bool isSelected;
    protected bool isDisabled;
    bool tooltipActive;
    /// <summary>
    /// Scale captured in Awake; ScaleDown restores it and ScaleUp swaps in growSize.
    /// </summary>
    Vector3 originalSize;
    Vector3 growSize;
    /// <summary>
    /// Set by SkipRolloverSFX to mute only the next rollover sound; SelectUI clears it.
    /// </summary>
    bool skipRolloverOnce;
    /// <summary>
    /// Records which button the last press came from; InputAction sets it before ClickAction runs
    /// so overrides can read it.
    /// </summary>
    protected SubmitInput submitAction;
    protected PlayerInputActions playerInputActions;

    protected ActiveLayoutType curLayoutType;              // These control what input layout type to use. 
    /// <summary>
    /// Returned by ScInputManager on registration and handed back in OnDisable to unregister.
    /// </summary>
    private int registerIndex;
    /// <summary>
    /// These guards keep each handler set subscribed at most once; a second += would make every
    /// press fire twice.
    /// </summary>
    bool subscribeUIActions;
    bool subscribePlayerActions;
    /// <summary>
    /// Set when OnEnable runs before the coroutine has fetched the input actions, so registration
    /// happens at the end of SetUpManagerReferences instead.
    /// </summary>
    private bool needToRegister;

    /// <summary>
    /// Candidates for the geometric navigation search. The list is empty until GetSelectableUIList
    /// replaces it with the input manager's list, so FindSelectable returns null before then.
    /// </summary>
    List<ScSelectableUI> activeSelectableUI = new List<ScSelectableUI>();

    public string GetScrollControlID()
    {
        return scrollerControlID;
    }

    public RectTransform GetScrollRectTransform()
    {
        return scrollerRectTransform;
    }

    public bool IsSelectableSelected()
    {
        return isSelected;
    }
    public bool IsSelectableFocused()
    {
        return isFocused;
    }

    public bool IsSelectable()
    {
        return selectable;
    }

    public bool IsDisabled()
    {
        return isDisabled;
    }

    public void SkipRolloverSFX()
    {
        skipRolloverOnce = true;
    }

    /// <summary>
    /// Clears the visual state and drops both handler sets so a hidden element stops reacting to
    /// presses, then unregisters from the input manager with the saved index.
    /// </summary>
    protected virtual void OnDisable()
    {
        ResetUI();
        UnsubscribeUIActions();
        UnsubscribePlayerActions();
        ScInputManager.Instance.UnregisterSelectableUI(this, registerIndex);
    }
    /// <summary>
    /// Registration needs the input actions, which are usually still null on the first enable
    /// because the coroutine started in Awake is still waiting.
    /// </summary>
    protected virtual void OnEnable()
    {
        if(playerInputActions != null)
        {
            RegisterSelectableUI();
        }
        else
        {
            needToRegister = true;
        }
    }

    protected virtual void Start()
    {
    }

    protected virtual void Awake()
    {
        SetUpSelectable();              // This can't be in "start' because it can be disabled before start runs
    }

    /// <summary>
    /// Example: a scale of (1, 1, 1) with amountToGrow (1.2, 1.2) gives growSize (1.2, 1.2, 1).
    /// startDisabled wins over startUnselectable; both clear selectable, but only the first also
    /// marks the element disabled, so ResetUI picks the disabled sprite.
    /// </summary>
    void SetUpSelectable()
    {
        originalSize = transform.localScale;
        growSize.x = transform.localScale.x * amountToGrow.x;
        growSize.y = transform.localScale.y * amountToGrow.y;
        growSize.z = 1.0f;
        if (startDisabled)
        {
            SetSelectableState(false);
            isDisabled = true;                      // This isn't redundant. Otherwise it may not save
        }
        else if (startUnselectable)
        {
            SetSelectableState(false);
        }

        // ResetUI applies the starting sprite before any input arrives; the coroutine keeps
        // running after Awake returns.
        ResetUI();
        StartCoroutine(SetUpManagerReferences());
    }

    /// <summary>
    /// Yields one frame at a time until ScGameManager.Instance exists, then reads the input actions
    /// and the selectable list from ScInputManager.
    /// </summary>
    public IEnumerator SetUpManagerReferences()
    {
        // Some don't do it in Awake and some (in world) cannot potentially be created until after it. Keep checking until game manager is created
        if(ScGameManager.Instance == null)
        {
            while(ScGameManager.Instance == null)
            {
                yield return null;
            }
        }

        playerInputActions = ScInputManager.Instance.GetPlayerInputActions();       // Some don't do it in Awake and some (in world) cannot potentially be created until after it. 
        GetSelectableUIList();

        // Set up the tooltip text. Delayed because of Game Manager load
        if(tooltipKey != string.Empty)
        {
            tooltipText = ScLocalizationManager.Instance.GetUIText(tooltipKey).InterfaceText;
        }

        if(needToRegister)
        {
            RegisterSelectableUI();
        }
    }

    public void GetSelectableUIList()
    {
        activeSelectableUI = ScInputManager.Instance.GetSelectableUIList();
    }

    /// <summary>
    /// Refreshes the layout fields on every call, but registers with the input manager only while
    /// the UiOpen game controller stat is set.
    /// </summary>
    protected virtual void RegisterSelectableUI()
    {
        SetInputLayoutType();
        if (ScGameManager.Instance.GetGameControllerStat(GameControllers.UiOpen))
        {
            registerIndex = ScInputManager.Instance.RegisterSelectableUI(this);
        }
    }

    /// <summary>
    /// Recomputes the layout fields only when the manager's active layout differs from the cached
    /// curLayoutType.
    /// </summary>
    public void ChangeInputLayoutType()
    {
        if(curLayoutType != ScInputManager.Instance.GetActiveLayoutType())
        {
            SetInputLayoutType();

        }
    }

    public void SetInputLayoutType()
    {
        curLayoutType = ScInputManager.Instance.GetActiveLayoutType();
        if (curLayoutType == ActiveLayoutType.gamepad)
        {
            activeInLayout = activeInGamepad;
        }
        else
        {
            activeInLayout = activeInKeyboard;
        }
        if(isSelected && !activeInLayout)               // To deselect if the player activates mouse while looking at a keyboard control only
        {
            DeselectUI();
        }
        UpdateLayoutType();
    }

    /// <summary>
    /// Hook for subclasses, called at the end of each SetInputLayoutType once activeInLayout is
    /// set.
    /// </summary>
    public virtual void UpdateLayoutType()
    {
    }

    public virtual void Update()
    {
    }

    // Mouse only functions
    // Ignore for virtual mouse
    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        // With a real mouse, presses come from the UI map when it is enabled and from the Player
        // map otherwise, so the element can still be clicked while gameplay input is active. Under
        // the virtual mouse, entering counts only when the cursor may hover the HUD, and then the
        // Player map is used.
        if (!ScMouse.Instance.UsingVirtualMouse())
        {
            if (!playerInputActions.UI.enabled)
            {
                SubscribePlayerActions();
            }
            else
            {
                SubscribeUIActions();
            }
            SelectUI();
        }
        else
        {
            if (ScMouse.Instance.AllowVirtualMouseOverHud())
            {
                SubscribePlayerActions();
                SelectUI();
            }
        }
    }

    /// <summary>
    /// EventSystem selection is acted on only under the virtual mouse; with a real mouse, selection
    /// goes through OnPointerEnter instead. Unless ignoreVirMouseOnSelect is set, the virtual
    /// cursor is moved onto this element.
    /// </summary>
    public virtual void OnSelect(BaseEventData eventData)
    {
        if (ScMouse.Instance.UsingVirtualMouse())
        {
            if (!ignoreVirMouseOnSelect)
            {
                ScMouse.Instance.SetVirtualMouseUIPosition(this);
            }
            SubscribeUIActions();
            SelectUI();
        }
    }

    /// <summary>
    /// The full highlight runs only when the element is selectable and active in the current
    /// layout. Otherwise, with displayTooltipWhenDisabled, only the tooltip opens and isSelected
    /// stays false; ResetUI later closes it through tooltipActive.
    /// </summary>
    protected virtual void SelectUI()
    {
        if (selectable && activeInLayout)
        {
            isSelected = true;
            if (skipRolloverOnce || skipRolloverSound)
            {
                skipRolloverOnce = false;
            }
            else
            {
                ScMouse.Instance.PlayMouseSound(MouseSounds.Rollover);
            }
            if(isFocused)
            {
                ChangeSprite(SpriteState.focusSelect);
            }
            else if (isDisabled)
            {
                ChangeSprite(SpriteState.disableSelect);
            }
            else
            {
                ChangeSprite(SpriteState.select);
            }
            ScaleUp();
            if (hasTooltip)
            {
                ActivateTooltip();
                tooltipActive = true;
            }
        }
        else if (displayTooltipWhenDisabled)
        {
            // Used by the shop to display why cannot be unlocked
            if (hasTooltip)
            {
                ActivateTooltip();
                tooltipActive = true;
            }
        }
    }

    /// <summary>
    /// Under the virtual mouse, only an element entered through the HUD path, with Player actions
    /// subscribed, is deselected here; others keep their selection until OnDeselect.
    /// </summary>
    public virtual void OnPointerExit(PointerEventData eventData)
    {
        if (!ScMouse.Instance.UsingVirtualMouse())
        {
            // This is only bc the UI turns off when opening console and closing that then deselects it
            DeselectUI();
            if (subscribePlayerActions)
            {
                UnsubscribePlayerActions();
            }
        }
        else
        {
            if (subscribePlayerActions)
            {
                DeselectUI();
                UnsubscribePlayerActions();
            }
        }
    }

    public virtual void OnDeselect(BaseEventData eventData)
    {
        // Basically, don't turn off the MouseOver state when:
        // Means it is using virtual mouse but still in bounds and has clicked OUT of all UI
        // Not using virtual
        // using virtual and in bounds and has NOT clicked on any UI (does this by setting the current system to nothing)
        if (ScMouse.Instance.UsingVirtualMouse()
            || (!ScMouse.Instance.UsingVirtualMouse() && EventSystem.current.currentSelectedGameObject == gameObject)
            || (EventSystem.current.currentSelectedGameObject != gameObject))
        {
            DeselectUI();
        }
    }

    /// <summary>
    /// Removes only the UI-map handlers; Player-map handlers subscribed on pointer enter stay until
    /// OnPointerExit or OnDisable.
    /// </summary>
    protected virtual void DeselectUI()
    {
        UnsubscribeUIActions();
        ResetUI();
    }

    /// <summary>
    /// Shared by deselect, focus and disable changes. It returns the element to its base scale and
    /// unselected sprite, with focus winning over disabled, and closes the tooltip only if SelectUI
    /// opened one.
    /// </summary>
    protected virtual void ResetUI()
    {
        isSelected = false;                 // This needs to be before the panel change bc that uses this to check
        ScaleDown();
        if (isFocused)
        {
            ChangeSprite(SpriteState.focus);
        }
        else if (isDisabled)
        {
            ChangeSprite(SpriteState.disable);
        }
        else
        {
            ChangeSprite(SpriteState.normal);
        }
        if(tooltipActive)
        {
            DeactivateTooltip();
            tooltipActive = false;
        }
    }

    // Here is where we check for mouse or gamepad presses.
    public void InputAction(InputAction.CallbackContext context)
    {
        // Only the press edge counts, so a held button fires ClickAction once. An action name
        // outside the four cases keeps the previous submitAction but still triggers the click.
        if (context.action.WasPressedThisFrame())
        {
            switch (context.action.name)
            {
                case "Click":
                    submitAction = SubmitInput.Primary;
                    break;

                case "RightClick":
                    submitAction = SubmitInput.Secondary;
                    break;

                case "PrimaryAction":
                    submitAction = SubmitInput.Primary;
                    break;

                case "SecondaryAction":
                    submitAction = SubmitInput.Secondary;
                    break;
            }

            PrepClickAction();
        }
    }

    /// <summary>
    /// Disabled or unselectable elements ignore the press without sound. Focus is applied before
    /// ClickAction so overrides already see isFocused as true, and through ResetUI this also clears
    /// isSelected and the grown scale.
    /// </summary>
    void PrepClickAction()
    {
        if (selectable && !isDisabled)
        {
            if (!isFocused && focusOnClick)
            {
                FocusSelectable(true);
            }
            ScMouse.Instance.PlayMouseSound(clickSound);
            ClickAction();
        }
    }

    public virtual void ClickAction()
    {
    }

    public void InputActionStarted(InputAction.CallbackContext context)
    {
        DownAction();
    }

    /// <summary>
    /// With focusFlashOnClick, a held press shows the focus-select sprite at base scale, and
    /// UpAction restores the select sprite and grown scale on release. Both require a selected,
    /// enabled element that is active in the current layout.
    /// </summary>
    void DownAction()
    {
        if (focusFlashOnClick && selectable && activeInLayout && !isDisabled && isSelected)
        {
            ChangeSprite(SpriteState.focusSelect);
            ScaleDown();
        }
    }

    public void InputActionEnded(InputAction.CallbackContext context)
    {
        UpAction();
    }

    void UpAction()
    {
        if (focusFlashOnClick && selectable && activeInLayout && !isDisabled && isSelected)
        {
            ChangeSprite(SpriteState.select);
            ScaleUp();
        }
    }

    /// <summary>
    /// Applies the change through ResetUI right away, which also clears isSelected and the grown
    /// scale even while the pointer is still over the element.
    /// </summary>
    public void FocusSelectable(bool focus)
    {
        isFocused = focus;
        ResetUI();
    }

    public void SetSelectableState(bool isSelectable)
    {
        selectable = isSelectable;
    }

    public void AllowDisableSelection(bool allowDisableSelect)
    {
        allowDisableSelecting = allowDisableSelect;
    }
    /// <summary>
    /// Disabling leaves the element selectable only if allowDisableSelecting is set; one that is
    /// still selectable and selected just switches to disableSelect and keeps its tooltip and
    /// scale. Enabling always makes the element selectable again, even one that started
    /// unselectable.
    /// </summary>
    public void SetDisabledState(bool disabled)
    {
        isDisabled = disabled;
        if(isDisabled)
        {
            SetSelectableState(allowDisableSelecting);
            if (selectable && isSelected)
            {
                ChangeSprite(ScSelectableUI.SpriteState.disableSelect);
            }
            else
            {
                ResetUI();
            }
        }
        else
        {
            SetSelectableState(true);
            ResetUI();
        }
    }

    /// <summary>
    /// Each button's started, performed and canceled events map to down, press and up. If the input
    /// actions are not fetched yet, nothing is subscribed and the flag stays false, so a later call
    /// can try again.
    /// </summary>
    void SubscribeUIActions()
    {
        if (!subscribeUIActions)
        {
            if (playerInputActions != null)
            {
                playerInputActions.UI.Click.started += InputActionStarted;
                playerInputActions.UI.Click.performed += InputAction;
                playerInputActions.UI.Click.canceled += InputActionEnded;

                playerInputActions.UI.RightClick.started += InputActionStarted;
                playerInputActions.UI.RightClick.performed += InputAction;
                playerInputActions.UI.RightClick.canceled += InputActionEnded;

                AddExtraUIActions();

                subscribeUIActions = true;
            }
        }
    }

    /// <summary>
    /// Hook for subclasses to add handlers for more UI actions; it runs once per successful
    /// subscription and is paired with RemoveExtraUIActions.
    /// </summary>
    protected virtual void AddExtraUIActions()
    {
    }

    /// <summary>
    /// Returns without change unless SubscribeUIActions succeeded, so deselect and disable can call
    /// it at any time.
    /// </summary>
    void UnsubscribeUIActions()
    {
        if (subscribeUIActions)
        {
            playerInputActions.UI.Click.started -= InputActionStarted;
            playerInputActions.UI.Click.performed -= InputAction;
            playerInputActions.UI.Click.canceled -= InputActionEnded;

            playerInputActions.UI.RightClick.started -= InputActionStarted;
            playerInputActions.UI.RightClick.performed -= InputAction;
            playerInputActions.UI.RightClick.canceled -= InputActionEnded;

            subscribeUIActions = false;

            RemoveExtraUIActions();
        }
    }
    protected virtual void RemoveExtraUIActions()
    {
    }

    /// <summary>
    /// Wires the same handlers to Player PrimaryAction and SecondaryAction; this map has no
    /// extra-action hook.
    /// </summary>
    void SubscribePlayerActions()
    {
        if (!subscribePlayerActions)
        {
            if (playerInputActions != null)
            {
                // For use when the UI is not enabled.
                playerInputActions.Player.PrimaryAction.started += InputActionStarted;
                playerInputActions.Player.PrimaryAction.performed += InputAction;
                playerInputActions.Player.PrimaryAction.canceled += InputActionEnded;

                playerInputActions.Player.SecondaryAction.started += InputActionStarted;
                playerInputActions.Player.SecondaryAction.performed += InputAction;
                playerInputActions.Player.SecondaryAction.canceled += InputActionEnded;

                subscribePlayerActions = true;
            }
        }
    }

    void UnsubscribePlayerActions()
    {
        if (subscribePlayerActions)
        {
            playerInputActions.Player.PrimaryAction.started -= InputActionStarted;
            playerInputActions.Player.PrimaryAction.performed -= InputAction;
            playerInputActions.Player.PrimaryAction.canceled -= InputActionEnded;

            playerInputActions.Player.SecondaryAction.started -= InputActionStarted;
            playerInputActions.Player.SecondaryAction.performed -= InputAction;
            playerInputActions.Player.SecondaryAction.canceled -= InputActionEnded;

            subscribePlayerActions = false;
        }
    }

    /// <summary>
    /// Assigns the sprite only when it differs from the current one.
    /// </summary>
    protected void ChangeSprite(SpriteState spriteState)
    {
        if(buttonData == null)
        {
            return;
        }
        if (panelImage == null && buttonData != null)
        {
            Debug.Log($"need a panel ref: {gameObject.name}");
            panelImage = GetComponent<Image>();
        }
        switch (spriteState)
        {
            case SpriteState.normal:
                if (panelImage.sprite != buttonData.normal)
                {
                    panelImage.sprite = buttonData.normal;
                }
                break;

            case SpriteState.select:
                if (panelImage.sprite != buttonData.select)
                {
                    panelImage.sprite = buttonData.select;
                }
                break;
            case SpriteState.focus:
                if (panelImage.sprite != buttonData.focus)
                {
                    panelImage.sprite = buttonData.focus;
                }
                break;
            case SpriteState.focusSelect:
                if (panelImage.sprite != buttonData.focusSelect)
                {
                    panelImage.sprite = buttonData.focusSelect;
                }
                break;
            case SpriteState.disable:
                if (panelImage.sprite != buttonData.disable)
                {
                    panelImage.sprite = buttonData.disable;
                }
                break;
            case SpriteState.disableSelect:
                if (panelImage.sprite != buttonData.disableSelect)
                {
                    panelImage.sprite = buttonData.disableSelect;
                }
                break;
        }
    }

    public void ScaleDown()
    {
        if (growWhenHighlighted && originalSize != Vector3.zero)
        {
            transform.localScale = originalSize;                // This calls itself when sliders change which zeros out the original size because they are not enabled...
        }
    }

    /// <summary>
    /// Repeated calls set the same growSize and do not grow the element further.
    /// </summary>
    public void ScaleUp()
    {
        if (growWhenHighlighted)
        {
            transform.localScale = growSize;
        }
    }
    /// <summary>
    /// Hook that window behaviours call when they close, for elements added to their
    /// notify-when-seen list.
    /// </summary>
    public virtual void HasBeenSeen()
    {
    }
    /// <summary>
    /// Uses the basic tooltip, or the key variant with the hotkey's display binding when
    /// tooltipHotKeyAction is set. DeactivateTooltip branches on the same field so that it closes
    /// the matching variant.
    /// </summary>
    protected virtual void ActivateTooltip()
    {
        if(tooltipText != string.Empty)
        {
            if (tooltipHotKeyAction != null)
            {
                ScMouse.Instance.ActivateTooltipBasicKey(tooltipText, ScInputManager.Instance.GetBindingDisplayString(tooltipHotKeyAction));
            }
            else
            {
                ScMouse.Instance.ActivateTooltipBasic(tooltipText);
            }
        }
    }

    protected virtual void DeactivateTooltip()
    {
        if(tooltipHotKeyAction != null)
        {
            ScMouse.Instance.DeactivateTooltipBasicKey(tooltipText);
        }
        else
        {
            ScMouse.Instance.DeactivateTooltipBasic(tooltipText);
        }
    }

    #region MOVE
    /// <summary>
    /// Moves the EventSystem selection only when a target is found; any other move direction is
    /// ignored.
    /// </summary>
    public virtual void OnMove(AxisEventData eventData)
    {
        switch (eventData.moveDir)
        {
            case MoveDirection.Right:
                Navigate(eventData, FindSelectableOnRight());
                break;

            case MoveDirection.Up:
                Navigate(eventData, FindSelectableOnUp());
                break;

            case MoveDirection.Left:
                Navigate(eventData, FindSelectableOnLeft());
                break;

            case MoveDirection.Down:
                Navigate(eventData, FindSelectableOnDown());
                break;
        }
    }

    /// <summary>
    /// Tries the explicit link if it is usable, then stops if deadEndIfEmpty is set, and otherwise
    /// searches along this element's rotated left, matching candidates by their right edge. The
    /// other three directions follow the same order.
    /// </summary>
    public virtual ScSelectableUI FindSelectableOnLeft()
    {
        if (navigation.selectOnLeft != null && !SkipSelectableForNavigation(navigation.selectOnLeft))
        {
            return navigation.selectOnLeft;
        }
        if (navigation.deadEndIfEmpty)
        {
            return null;
        }
        return FindSelectable(transform.rotation * Vector3.left, Vector3.right); 
    }

    public virtual ScSelectableUI FindSelectableOnRight()
    {
        if (navigation.selectOnRight != null && !SkipSelectableForNavigation(navigation.selectOnRight))
        {
            return navigation.selectOnRight;
        }
        if (navigation.deadEndIfEmpty)
        {
            return null;
        }

        return FindSelectable(transform.rotation * Vector3.right, Vector3.left);
    }

    public virtual ScSelectableUI FindSelectableOnUp()
    {
        if (navigation.selectOnUp != null && !SkipSelectableForNavigation(navigation.selectOnUp))
        {
            return navigation.selectOnUp;
        }
        if (navigation.deadEndIfEmpty)
        {
            return null;
        }

        return FindSelectable(transform.rotation * Vector3.up, Vector3.down); 
    }

    public virtual ScSelectableUI FindSelectableOnDown()
    {
        if (navigation.selectOnDown != null && !SkipSelectableForNavigation(navigation.selectOnDown))
        {
            return navigation.selectOnDown;
        }
        if (navigation.deadEndIfEmpty)
        {
            return null;
        }
        return FindSelectable(transform.rotation * Vector3.down, Vector3.up);          
    }

    /// <summary>
    /// A null target leaves eventData unchanged, so the current selection stays.
    /// </summary>
    private void Navigate(AxisEventData eventData, ScSelectableUI sel)
    {
        if (sel != null)
        {
            eventData.selectedObject = sel.gameObject;
        }
    }
    #endregion MOVE

    /// <summary>
    /// Measures from the point on this element's edge facing dir to the point on each candidate's
    /// edge facing oppDir, in the candidate's own rotation. Candidates not strictly ahead along dir
    /// are dropped, and the nearest by straight distance wins. Example going right from a right
    /// edge at (100, 0): a left edge at (150, 0) is 50 away and beats one at (130, 80), about 85.4
    /// away.
    /// </summary>
    public ScSelectableUI FindSelectable(Vector3 dir, Vector3 oppDir)
    {
        dir = dir.normalized;

        Vector3 localDir = Quaternion.Inverse(transform.rotation) * dir;
        Vector3 pos = transform.TransformPoint(GetPointOnRectEdge(transform as RectTransform, localDir));

        float minDist = Mathf.Infinity;

        ScSelectableUI ret = null;

        for(int i = 0; i < activeSelectableUI.Count; i++)
        {
            ScSelectableUI sel = activeSelectableUI[i];
            if (sel == this)
                continue;

            if (SkipSelectableForNavigation(sel))
            {
                continue;
            }

            RectTransform selRect = sel.transform as RectTransform;
            // A candidate without a RectTransform is measured from the world origin.
            Vector3 otherPos = Vector3.zero;
            if (selRect != null)
            {
                Vector3 selDir = Quaternion.Inverse(sel.transform.rotation) * oppDir;        // oppDir has to be opposite of this entire thing, so if this is up oppDir is down.
                otherPos = selRect.TransformPoint(GetPointOnRectEdge(selRect, selDir));
            }
            Vector3 myVector = otherPos - pos;

            // Skip elements that are in the wrong direction or which have zero distance.
            if (Vector3.Dot(dir, myVector) <= 0)
                continue;

            // Pick the nearest edge point along the direction
            float dist = Vector3.Distance(otherPos, pos);
            if (dist < minDist)
            {
                minDist = dist;
                ret = sel;
            }
        }

        return ret;
    }

    /// <summary>
    /// A candidate is skipped when it is inactive in the current layout, unselectable, has
    /// navigation mode Off, or has an inactive GameObject; only activeSelf is checked, not the
    /// parents.
    /// </summary>
    bool SkipSelectableForNavigation(ScSelectableUI sel)
    {
        return !sel.activeInLayout || !sel.selectable || sel.navigation.mode == ScNavigationCustom.Mode.Off || !sel.gameObject.activeSelf;
    }

    /// <summary>
    /// Scales dir so its larger component is 1, which puts it on the boundary square, then maps it
    /// onto the rect. Example: dir (0.6, 0.8) becomes (0.75, 1), and for a 200 by 100 rect centred
    /// at 0 this gives (75, 50) on the top edge. The result is in local coordinates; a zero dir
    /// gives the centre, and the z of a Vector3 argument is lost on conversion.
    /// </summary>
    Vector3 GetPointOnRectEdge(RectTransform rect, Vector2 dir)
    {
        if (rect == null)
            return Vector3.zero;

        if (dir != Vector2.zero)
            dir /= Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y));
        dir = rect.rect.center + Vector2.Scale(rect.rect.size, dir * 0.5f);
        return dir;
    }
}
