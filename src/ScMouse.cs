/*
 * Owns the game's pointer: a real OS cursor for mouse users and a virtual mouse device drawn as a
 * UI image for gamepad users. The two are switched with ActivateVirtualMouse and
 * ActivateRealMouse, and each hands its last position to the other through the shared mousePos
 * field. While the virtual mouse is active, Update moves it each frame. It either follows a point
 * in front of the player or is steered by a stick, depending on virtualMouseState. The class also
 * keeps a held item image at the pointer, picks cursor icons from prebuilt dictionaries, and
 * forwards tooltip and sound requests. SetUpMouse must run before Update, because it creates
 * ItemOnMouse and the virtual device.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.InputSystem.UI;
using UnityEngine.InputSystem.Users;

public class ScMouse : MonoBehaviour
{
    [SerializeField] private PlayerInput playerInput;
    [SerializeField] private RectTransform virtualCursorRect;
    [SerializeField] private Image virtualCursorImage;
    [SerializeField] private float virtualCursorSpeed, virtualCursorPadding;
    [SerializeField] private RectTransform virtMouseCanvasRect;
    /// <summary>
    /// All cursor textures are set with a zero hotspot, so the texture's top-left corner is the
    /// click point.
    /// </summary>
    private Vector2 cursorHotspot = new Vector2(0f, 0f);
    [SerializeField] private Vector2 itemOffset = new Vector3(0f, 0f, 0f);
    [SerializeField] private Texture2D cursorArrow, cursorHand, cursorHandTrans, cursorRegister, cursorRegisterTrans, cursorTalk, 
        cursorTalkTrans, cursorCraft, cursorCraftTrans, cursorKitchen, cursorKitchenTrans, cursorBlank;
    [SerializeField] private Sprite virCursorArrow, virCursorHand, virCursorHandTrans, virCursorRegister, virCursorRegisterTrans, virCursorTalk, 
        virCursorTalkTrans, virCursorCraft, virCursorCraftTrans, virCursorKitchen, virCursorKitchenTrans;
    [SerializeField] private GameObject mouseItemObj;
    [SerializeField] private ScTooltipBasic tooltipBasic;
    [SerializeField] private ScTooltipBasicKey tooltipBasicKey;
    [SerializeField] private ScTooltipLocation tooltipLocation;
    [SerializeField] private ScSoundData clickSound, rolloverSound;

    private ScPlayerRaycaster playerRaycaster;
    private PlayerInputActions playerInputActions;
    /// <summary>
    /// Starts as Blank so the first UpdateMouseCursor call on the real mouse always sets a texture.
    /// </summary>
    private CursorIcons activeCursor = CursorIcons.Blank;
    private Dictionary<CursorIcons, Texture2D> cursorDict = new Dictionary<CursorIcons, Texture2D>();
    private Dictionary<CursorIcons, Texture2D> cursorTransDict = new Dictionary<CursorIcons, Texture2D>();
    private Dictionary<CursorIcons, Sprite> virCursorDict = new Dictionary<CursorIcons, Sprite>();
    private Dictionary<CursorIcons, Sprite> virCursorTransDict = new Dictionary<CursorIcons, Sprite>();
    /// <summary>
    /// Only mouseHasControl starts true; useVirtualMouse starts false.
    /// </summary>
    private bool useVirtualMouse, mouseHasControl = true;
    /// <summary>
    /// pcMouse stays null until ActivateRealMouse supplies a device, and until then
    /// GetMousePosition returns zero on the real-mouse path.
    /// </summary>
    private Mouse virtualMouse, pcMouse;
    /// <summary>
    /// Holds the running refresh coroutine so ActivateRealMouse never starts a second one while one
    /// is pending.
    /// </summary>
    private Coroutine waitForMouse = null;
    /// <summary>
    /// Paired with activeCursor to record which texture is currently applied, so UpdateMouseCursor
    /// can skip redundant SetCursor calls.
    /// </summary>
    private bool activeCursorTrans = false;
    private Vector2 mousePos;
    private VirtualMouseState virtualMouseState;

    public static ScMouse Instance { get; set; }
    public ScItemSave ItemOnMouse { get; set; }

    public bool UsingVirtualMouse()
    {
        return useVirtualMouse;
    }

    public bool UseLinearRaycast()
    {
        // True only with the virtual mouse in FollowPlayer mode, where the pointer is driven by
        // the player's position rather than by a stick.
        return useVirtualMouse && virtualMouseState == VirtualMouseState.FollowPlayer;
    }

    public bool AllowVirtualMouseOverHud()
    {
        // The virtual pointer may interact with HUD elements only while it has control and is not
        // glued to the player.
        if (mouseHasControl && virtualMouseState != VirtualMouseState.FollowPlayer)
        {
            return true;
        }

        return false;
    }

    private void OnDisable()
    {
        RemoveVirtualMouseFromInput();
    }

    public void SetUpMouse()
    {
        // A second instance destroys its own GameObject, but the rest of this method still runs on
        // it.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }

        playerInputActions = ScInputManager.Instance.GetPlayerInputActions();
        playerRaycaster = ScGameManager.Instance.GetPlayerRaycaster();

        // The order matters: the mouse item must exist before Update reads ItemOnMouse, and
        // CreateVirtualMouse registers the device that later activation calls rely on.
        BuildCursorImageDict();
        SetUpMouseItem();
        CreateVirtualMouse();        
    }

    /// <summary>
    /// Arrow has no translucent texture, so both Arrow entries use the same image. Blank exists
    /// only in cursorDict, so only lookups into cursorDict can take Blank.
    /// </summary>
    private void BuildCursorImageDict()
    {
        cursorDict.Add(CursorIcons.Arrow, cursorArrow);
        cursorDict.Add(CursorIcons.Hand, cursorHand);
        cursorDict.Add(CursorIcons.Register, cursorRegister);
        cursorDict.Add(CursorIcons.Talk, cursorTalk);
        cursorDict.Add(CursorIcons.Craft, cursorCraft);
        cursorDict.Add(CursorIcons.Kitchen, cursorKitchen);
        cursorDict.Add(CursorIcons.Blank, cursorBlank);

        cursorTransDict.Add(CursorIcons.Arrow, cursorArrow);
        cursorTransDict.Add(CursorIcons.Hand, cursorHandTrans);
        cursorTransDict.Add(CursorIcons.Register, cursorRegisterTrans);
        cursorTransDict.Add(CursorIcons.Talk, cursorTalkTrans);
        cursorTransDict.Add(CursorIcons.Craft, cursorCraftTrans);
        cursorTransDict.Add(CursorIcons.Kitchen, cursorKitchenTrans);

        virCursorDict.Add(CursorIcons.Arrow, virCursorArrow);
        virCursorDict.Add(CursorIcons.Hand, virCursorHand);
        virCursorDict.Add(CursorIcons.Register, virCursorRegister);
        virCursorDict.Add(CursorIcons.Talk, virCursorTalk);
        virCursorDict.Add(CursorIcons.Craft, virCursorCraft);
        virCursorDict.Add(CursorIcons.Kitchen, virCursorKitchen);

        virCursorTransDict.Add(CursorIcons.Arrow, virCursorArrow);
        virCursorTransDict.Add(CursorIcons.Hand, virCursorHandTrans);
        virCursorTransDict.Add(CursorIcons.Register, virCursorRegisterTrans);
        virCursorTransDict.Add(CursorIcons.Talk, virCursorTalkTrans);
        virCursorTransDict.Add(CursorIcons.Craft, virCursorCraftTrans);
        virCursorTransDict.Add(CursorIcons.Kitchen, virCursorKitchenTrans);
    }

    public void MouseHasControl(bool enableMouseControl)
    {
        if(mouseHasControl != enableMouseControl)
        {
            mouseHasControl = enableMouseControl;
        }
    }

    private void Update()
    {
        //Item to Mouse Pos
        if(ItemOnMouse.item != null)
        {
            Vector2 itemPos = mousePos + itemOffset;
            mouseItemObj.transform.position = itemPos;
        }

        mousePos = GetMousePosition();

        if (useVirtualMouse)
        {
            UpdateVirtualMousePos();
        }
    }

    public void UpdateVirtualMousePos()
    {
        // When mouseHasControl is false, the virtual device keeps its last position.
        if(useVirtualMouse && mouseHasControl)
        {
            if (virtualMouseState == VirtualMouseState.FollowPlayer)
            {
                SetVirtualMousePlayerPosition();
            }
            else
            {
                SetVirtualMouseStickPosition();
            }
        }
    }

    public void SetUpMouseItem()
    {
        ScItemInSlot iis = mouseItemObj.GetComponent<ScItemInSlot>();
        ItemOnMouse = new ScItemSave(true, iis);
    }

    public void CreateVirtualMouse()
    {
        // AddDevice creates and registers a new virtual mouse device. It is removed straight away,
        // so it exists but produces no input until ActivateVirtualMouse adds it back.
        virtualMouse = (Mouse)InputSystem.AddDevice("VirtualMouse");

        RemoveVirtualMouseFromInput();

        useVirtualMouse = false;
    }

    public void ActivateVirtualMouse()
    {
        if (!useVirtualMouse)
        {
            // Adding the device seeds it from the cursor image's anchored position. The next two
            // steps then overwrite that with the last real-mouse position, so the pointer does not
            // jump.
            AddVirtualMouseToInput();

            //Set virtual mouse to follow the PC mouse position
            InputState.Change(virtualMouse.position, mousePos);

            //Set virtual mouse cursor position to match PC mouse last position
            AnchorVirtualCursor(mousePos);

            virtualCursorRect.gameObject.SetActive(true);

            useVirtualMouse = true;
        }
        else
        {
            Debug.Log("K: Virtual mouse is already activate, are we making redundant calls?");
        }

        //Make sure the real mouse is no longer shown
        TurnOfRealMouseIfActive();
    }

    public void ActivateRealMouse(Mouse mouseDevice)
    {
        pcMouse = mouseDevice;

        // A warp happens only when the OS cursor is hidden, meaning control is coming back from
        // the virtual mouse, so the real pointer appears where the virtual one was.
        if (mouseDevice != null && !Cursor.visible)
        {
            //Set the mouse position to where the virtual mouse was last
            pcMouse.WarpCursorPosition(mousePos);
            InputState.Change(pcMouse.position, mousePos);

            if (waitForMouse == null)
            {
                waitForMouse = StartCoroutine(WaitForMousePositionToRefresh());
            }
        }

        TurnOffVirtualMouseIfActive();
    }

    public IEnumerator WaitForMousePositionToRefresh()
    {
        // Waiting until the end of the frame lets the warped position settle before the cursor is
        // revealed. The cursor is shown only if the active layout is keyboard and mouse.
        yield return new WaitForEndOfFrame();

        if(ScInputManager.Instance.GetActiveLayoutType() == ActiveLayoutType.keyboardAndMouse)
        {
            Cursor.visible = true;
        }
        
        waitForMouse = null;
    }

    public void TurnOffVirtualMouseIfActive()
    {
        if (useVirtualMouse)
        {
            RemoveVirtualMouseFromInput();

            virtualCursorRect.gameObject.SetActive(false);

            useVirtualMouse = false;
        }
    }

    public void TurnOfRealMouseIfActive()
    {
        if (Cursor.visible)
        {
            Cursor.visible = false;

            // Marking the cursor as Blank means the next UpdateMouseCursor call with any other
            // icon is seen as a change and sets a texture again.
            if(activeCursor != CursorIcons.Blank)
            {
                activeCursor = CursorIcons.Blank;
                Cursor.SetCursor(cursorDict[CursorIcons.Blank], cursorHotspot, CursorMode.Auto);
            }            
        }
    }

    private void AddVirtualMouseToInput()
    {
        if (!virtualMouse.added)
        {
            InputSystem.AddDevice(virtualMouse);
            // Pairing the device with the PlayerInput's user makes its clicks and movement reach
            // that player's actions.
            InputUser.PerformPairingWithDevice(virtualMouse, playerInput.user);
            

            if (virtualCursorRect != null)
            {
                Vector2 position = virtualCursorRect.anchoredPosition;
                InputState.Change(virtualMouse.position, position);
            }
        }
    }

    public void RemoveVirtualMouseFromInput()
    {
        if (virtualMouse.added)
        {
            InputSystem.RemoveDevice(virtualMouse);
        }
    }

    public void ToggleFreeSelectionMode()
    {
        // Only FollowPlayer and Free swap. Any other state, such as Build, is left unchanged.
        if (virtualMouseState == VirtualMouseState.FollowPlayer)
        {
            SetVirtualMouseState(VirtualMouseState.Free);
        }
        else if(virtualMouseState == VirtualMouseState.Free)
        {
            SetVirtualMouseState(VirtualMouseState.FollowPlayer);
        }
    }

    public void CancelFreeSelection()
    {
        if(useVirtualMouse && virtualMouseState == VirtualMouseState.Free)
        {
            SetVirtualMouseState(VirtualMouseState.FollowPlayer);
        }
    }

    public void SetVirtualMouseState(VirtualMouseState virMouseState)
    {
        if(virtualMouseState != virMouseState)
        {
            virtualMouseState = virMouseState;
        }
    }

    private void SetVirtualMouseStickPosition()
    {
        if (virtualMouse == null || Gamepad.current == null)
        {
            print("no virtual mouse or gamepad on mouse move stick position");
            return;
        }

        //Get the pos of the gamepad stick to set the new mouse virtual cursor pos
        Vector2 virtualMousePos = playerInputActions.Player.Placement.ReadValue<Vector2>() * virtualCursorSpeed * Time.deltaTime;

        //Set the new mouse virtual cursor pos
        Vector2 virtualCursorNewPos = virtualMouse.position.ReadValue() + virtualMousePos;
        // With padding 10 on a 1920x1080 screen, x stays within 10 to 1910 and y within 10 to
        // 1070.
        virtualCursorNewPos.x = Mathf.Clamp(virtualCursorNewPos.x, virtualCursorPadding, Screen.width - virtualCursorPadding);
        virtualCursorNewPos.y = Mathf.Clamp(virtualCursorNewPos.y, virtualCursorPadding, Screen.height - virtualCursorPadding);

        InputState.Change(virtualMouse.position, virtualCursorNewPos);
        // Writing the delta as well as the position makes the movement look like real mouse motion
        // to anything reading the device.
        InputState.Change(virtualMouse.delta, virtualMousePos);
        AnchorVirtualCursor(virtualCursorNewPos);
    }

    private void AnchorVirtualCursor(Vector2 cursorPos)
    {
        Vector2 anchoredPosition;

        // A null camera converts the screen point as if the canvas were screen-space overlay. The
        // result is the local position the cursor image needs.
        UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(
            virtMouseCanvasRect, cursorPos, null, out anchoredPosition);
        virtualCursorRect.anchoredPosition = anchoredPosition;
    }

    public void SetVirtualMouseUIPosition(ScSelectableUI selectable)
    {
        if (useVirtualMouse)
        {
            // The active scroller is adjusted before the pointer moves, so the selectable can be
            // scrolled into view first.
            ScUIManager.Instance.AdjustActiveScroller(selectable);

            if(selectable != null)
            {
                // The selectable's world position is used directly as a screen point for both the
                // device and the cursor image.
                InputState.Change(virtualMouse.position, selectable.transform.position);
                AnchorVirtualCursor(selectable.transform.position);
            }
            else
            {
                // With no selectable, the pointer goes to the centre of the screen's safe area.
                InputState.Change(virtualMouse.position, Screen.safeArea.center);
                AnchorVirtualCursor(Screen.safeArea.center);
            }
        }
    }

    public void SetVirtualMousePlayerPosition()
    {        
        // Projects the raycaster's point in front of the player into screen space through the main
        // camera, so in FollowPlayer mode the pointer tracks the player.
        Vector2 virtualMousePos = Camera.main.WorldToScreenPoint(playerRaycaster.GetRayPosInFrontOfPlayer());
        InputState.Change(virtualMouse.position, virtualMousePos);
        AnchorVirtualCursor(virtualMousePos);
    }

    public Vector2 GetMousePosition()
    {
        // The local variable shadows the field. If the device for the current mode is null, the
        // result is Vector2.zero.
        Vector2 mousePos = new Vector2();

        if (useVirtualMouse)
        {
            if (virtualMouse != null)
            {
                mousePos = virtualMouse.position.ReadValue();
            }
        }
        else
        {
            if (pcMouse != null)
            {
                mousePos = pcMouse.position.ReadValue();
            }
        }        

        return mousePos;
    }

    public void UpdateMouseCursor(CursorIcons cursorType, bool cursorActive)
    {
        if (useVirtualMouse)
        {
            if (mouseHasControl)
            {
                // The virtual cursor image is shown only in Build or Free state with control. In
                // FollowPlayer mode, or without control, it is hidden whatever icon is asked for.
                if (virtualMouseState == VirtualMouseState.Build || virtualMouseState == VirtualMouseState.Free)
                {
                    //Change cursor sprite to cursorType
                    if (cursorActive)
                    {
                        virtualCursorImage.sprite = virCursorDict[cursorType];
                    }
                    else
                    {
                        virtualCursorImage.sprite = virCursorTransDict[cursorType];
                    }

                    //Make sure the mouse is activated
                    virtualCursorImage.enabled = true;
                }
                else
                {
                    //Disable the virtual mouse sprite
                    virtualCursorImage.enabled = false;
                }
            }
            else
            {
                //Disable the virtual mouse sprite
                virtualCursorImage.enabled = false;
            }
            
        }
        else
        {
            if (cursorActive)
            {            
                // For example, two calls with (Hand, true) set the texture once, and a following
                // (Hand, false) switches to the translucent Hand.
                if(activeCursor != cursorType || activeCursorTrans)
                {
                    activeCursor = cursorType;
                    activeCursorTrans = false;

                    //Set cursor icon
                    Cursor.SetCursor(cursorDict[cursorType], cursorHotspot, CursorMode.Auto);
                }
            }
            else
            {
                if(activeCursor != cursorType || activeCursorTrans == false)
                {
                    activeCursor = cursorType;
                    activeCursorTrans = true;                    

                    //Set cursor icon
                    Cursor.SetCursor(cursorTransDict[cursorType], cursorHotspot, CursorMode.Auto);
                }
            }
        }
    }
    public void ActivateTooltipBasic(string text)
    {
        tooltipBasic.SetUpTooltipBasic(text);
    }
    public void DeactivateTooltipBasic(string text)
    {
        // An empty string forces the tooltip off. Otherwise the tooltip decides whether this text
        // is the one it is showing.
        if(text == string.Empty || tooltipBasic.CanTurnOffTooltip(text))
        {
            tooltipBasic.TurnOffTooltip();
            tooltipBasic.gameObject.SetActive(false);
        }        
    }

    public void ActivateTooltipBasicKey(string text, string key)
    {
        tooltipBasicKey.SetUpTooltipBasicKey(text, key);
    }
    public void DeactivateTooltipBasicKey(string text)
    {
        if (text == string.Empty || tooltipBasicKey.CanTurnOffTooltip(text))
        {
            tooltipBasicKey.TurnOffTooltip();
            tooltipBasicKey.gameObject.SetActive(false);
        }
    }

    public void ActivateTooltipLocation(ScLocationSave locationSave, bool currentLocation)
    {
        tooltipLocation.SetUpTooltipLocation(locationSave, currentLocation);
    }
    public void DeactivateTooltipLocation(ScLocationSave locationSave)
    {
        // A null location forces the tooltip off. Otherwise the location's save ID decides whether
        // it matches the open tooltip.
        if(locationSave == null || tooltipLocation.CanTurnOffTooltip(locationSave.locationData.saveID))
        {
            tooltipLocation.TurnOffTooltip();
            tooltipLocation.gameObject.SetActive(false);
        }
    }

    public void PlayMouseSound(MouseSounds soundToPlay)
    {
        // Sound values other than Rollover and Click play nothing.
        switch (soundToPlay)
        {
            case MouseSounds.Rollover:
                rolloverSound.PlaySound();
                break;
            case MouseSounds.Click:
                clickSound.PlaySound();
                break;
        }
    }
}
