using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.DualShock;
using UnityEngine.InputSystem.Switch;
using UnityEngine.InputSystem.Users;

public class ScInputManager : MonoBehaviour, IManager
{
    public static ScInputManager Instance { get; set; }
    [SerializeField] private PlayerInput playerInput;
    [SerializeField] private InputActionAsset playerInputActionsSO;
    [SerializeField] private ScMouse mouse;
    [SerializeField] private ScInputIconsKeyboardData keyboardMouseIcons;
    [SerializeField] private ScInputIconsGamepadData playstationIcons;
    [SerializeField] private ScInputIconsGamepadData xboxIcons;
    [SerializeField] private ScInputIconsGamepadData nintendoIcons;

    public delegate void ActiveInputChange(ActiveInputType activeInputType);
    public event ActiveInputChange ActiveInputChangeListeners;
    
    private PlayerInputActions playerInputActions;
    private ActiveInputType activeDevice = ActiveInputType.xbox;
    private ActiveLayoutType activeLayout = ActiveLayoutType.gamepad;
    private ActiveLayoutType previousLayout;
    private ScInputIconsData activeInputIcons;
    private Dictionary<int, List<ScSelectableUI>> allSelectableUIActive = new Dictionary<int, List<ScSelectableUI>>();
    private int activeUILayer;
    private bool deviceLost;
    private string deviceLayout;
    private string controlPath;
    private ScSelectableUI curSelection;
    private ScSelectableUI lastSelected;
    private bool controlTransition;
    private const string DEVICE_LOST_GAMEPAD = "pause_device_lost_gamepad";
    private const string DEVICE_LOST_MOUSE = "pause_device_lost_mouse";
    private bool subscribeControlChange;

    public PlayerInputActions GetPlayerInputActions()
    {
        return playerInputActions;
    }
    public ActiveInputType GetActiveInputType()
    {
        return activeDevice;
    }
    public ActiveLayoutType GetActiveLayoutType()
    {
        return activeLayout;
    }
    public ScSelectableUI GetCurSelection()
    {
        return curSelection;
    }

    private void OnDisable()
    {
        if (subscribeControlChange)
        {
            playerInput.onControlsChanged -= ControlsChange;
            InputSystem.onDeviceChange -= DeviceChanges;
            subscribeControlChange = false;
        }
    }
    public void SetUpManager() //this function is call by the game manager at the start of the code
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
        }

        //within this you can do a bunch of stuff you could usually do with void Awake function
        //however, make sure your stuff is within the specific call order 
        playerInputActions = new PlayerInputActions(); //instead of using the SO, this is the object version
        // Saved rebinds are applied before any map is enabled, so the first actions already use
        // overrides. The Player map starts disabled, so EnablePlayerActions below does run.
        playerInputActions.LoadBindingOverridesFromJson(ScPlayerPrefsManager.GetRebindControls());
        playerInputActions.HotKeys.Enable();
        UpdateInputAssetSO();
        mouse.SetUpMouse();
        // Layer 0 must exist before any RegisterSelectableUI or GetSelectableUIList call, since
        // both index by activeUILayer without checking.
        allSelectableUIActive.Add(0, new List<ScSelectableUI>());
        EnablePlayerActions();

        // The flag stops a second SetUpManager call from subscribing twice, and lets OnDisable
        // unsubscribe only what was added.
        if (!subscribeControlChange)
        {
            playerInput.onControlsChanged += ControlsChange;
            InputSystem.onDeviceChange += DeviceChanges;
            subscribeControlChange = true;
        }
        // Starting as lost makes the first detection count as a regained device, so listeners, the
        // mouse mode and the UI refresh all run once at setup even when the scheme matches the
        // defaults.
        deviceLost = true;
        SetActiveInputType();
    }
    public void UpdateInputAssetSO()
    {
        //have this to update our SO whenever a new setting has been configured
        playerInputActionsSO.LoadBindingOverridesFromJson(ScPlayerPrefsManager.GetRebindControls());
    }

    /// <summary>
    /// This restores focus after a click outside the UI. curSelection is null whenever
    /// SetSelectable cleared it, so nothing is reselected then.
    /// </summary>
    private void Update()
    {
        //If the player clicked off the window, we then select the last selected UI element again
        //This way we never lose track of our last UI selected
        if (curSelection != null && EventSystem.current.currentSelectedGameObject == null)
        {
            SetSelectable(curSelection);
        }
    }
    private void ControlsChange(PlayerInput obj)
    {
        if (!controlTransition) //this is safe check, otherwise the detection of devices will be called before devices have connected
        {
            SetActiveInputType();
        }
    }
    private void DeviceChanges(InputDevice device, InputDeviceChange change)
    {
        switch (change)
        {
            case InputDeviceChange.Disconnected: //if a device is lost, we check our controls again so the loss gets picked up
                SetActiveInputType();
                break;
        }
    }
    public void SetActiveInputType()
    {
        // While this is true, ControlsChange ignores onControlsChanged, so a scheme change raised
        // during detection cannot start a nested pass.
        controlTransition = true;
        bool inputTypeChanged = false;
        bool layoutTypeChanged = false;
        bool deviceRegained = false;
        if (playerInput.currentControlScheme == "Keyboard&Mouse")
        {
            layoutTypeChanged = activeLayout != ActiveLayoutType.keyboardAndMouse;
            inputTypeChanged = activeDevice != ActiveInputType.keyboardAndMouse;
            activeDevice = ActiveInputType.keyboardAndMouse;
            activeLayout = ActiveLayoutType.keyboardAndMouse;
            activeInputIcons = keyboardMouseIcons;
            Mouse realMouse = (Mouse)GetRealMouseDevice();
            deviceRegained = realMouse != null && deviceLost;
            if (layoutTypeChanged || inputTypeChanged || deviceRegained)
            {
                ScMouse.Instance.ActivateRealMouse(realMouse);
            }
        }
        else if (playerInput.currentControlScheme == "Gamepad")
        {
            // This is compared before the assignment below, so it reflects the layout from before
            // this pass.
            layoutTypeChanged = activeLayout != ActiveLayoutType.gamepad;

            activeLayout = ActiveLayoutType.gamepad;
            InputDevice currentGamepad = GetGamepadDevice();
            deviceRegained = currentGamepad != null && deviceLost;
            if (currentGamepad != null)
            {
                // DualShock maps to PlayStation icons and Switch Pro to Nintendo icons. Any other
                // gamepad falls back to Xbox icons.
                if (currentGamepad is DualShockGamepad)
                {
                    inputTypeChanged = activeDevice != ActiveInputType.playstation;
                    activeDevice = ActiveInputType.playstation;
                    activeInputIcons = playstationIcons;
                }
                else if (currentGamepad is SwitchProControllerHID)
                {
                    inputTypeChanged = activeDevice != ActiveInputType.nintendo;
                    activeDevice = ActiveInputType.nintendo;
                    activeInputIcons = nintendoIcons;
                }
                else
                {
                    inputTypeChanged = activeDevice != ActiveInputType.xbox;
                    activeDevice = ActiveInputType.xbox;
                    activeInputIcons = xboxIcons;
                }
                if (layoutTypeChanged || inputTypeChanged || deviceRegained)
                {
                    ScMouse.Instance.ActivateVirtualMouse();
                }
            }
            else //this is a bit of a feature flaw. If someone uses a gamepad, but it is not connected through the device list, the num will show when using their device
            {
                // The gamepad scheme is active but no gamepad is in the user's device list, so the
                // pointer falls back to the real mouse path with no device.
                ScMouse.Instance.ActivateRealMouse(null); //if no real mouse is connected, the mouse switches to obsolute
            }
            
        }
        else
        {
            Debug.LogWarning("We do not support this input control format, through a warning error");
        }
        if (inputTypeChanged || layoutTypeChanged || deviceRegained)
        {
            ActiveInputChangeListeners?.Invoke(activeDevice); //pump in an update for input image changes only after one is actually detected
            
            // UI selectables are refreshed only while the UI map is active. During gameplay only
            // listeners are told.
            if (playerInputActions.UI.enabled)
            {
                ResetUIControls(deviceRegained);
            }
            previousLayout = activeLayout; //lastly update your previous layout here, so that we can do a comparison to decipher what layout changed
            Debug.Log(activeDevice);
        }
        // deviceLost is cleared only once a device is found again, so later scheme events no
        // longer count as a regain and do not re-fire listeners.
        if (deviceRegained)
        {
            deviceLost = false;
        }
        controlTransition = false;
    }

    public InputDevice GetRealMouseDevice()
    {
        for (int i = 0; i < playerInput.devices.Count; i++)
        {
            if (playerInput.devices[i] is Mouse)
            {
                if (playerInput.devices[i].name != "VirtualMouse")
                {
                    return playerInput.devices[i];
                }
            }
        }
        // This lookup has side effects: finding no real mouse marks the device as lost and opens
        // the pause overlay, so calling it just to query also pauses.
        deviceLost = true;
        ScUIManager.Instance.OpenPauseOverlay(DEVICE_LOST_MOUSE);
        return null;
    }
    public InputDevice GetGamepadDevice()
    {
        for (int i = 0; i < playerInput.devices.Count; i++)
        {
            if (playerInput.devices[i] is Gamepad)
            {
                return playerInput.devices[i];
            }
        }
        // As with the mouse lookup, finding no gamepad marks the device as lost and opens the
        // pause overlay.
        deviceLost = true;
        ScUIManager.Instance.OpenPauseOverlay(DEVICE_LOST_GAMEPAD);
        return null;
    }

    public void EnablePlayerActions() //we do this when we want people to control the player character
    {
        //UI map off
        //Player map on
        if (!playerInputActions.Player.enabled)
        {
            playerInputActions.UI.Disable();
            playerInputActions.Player.Enable();
            SetSelectable(null);
            foreach (int mapLayer in allSelectableUIActive.Keys) //the following code is just to test current UI selectables stuck inside the UI layers
            {
                // This is a diagnostic only. On returning to gameplay, layer 0 may hold up to 43
                // entries, and any entry on a higher layer is reported as stuck.
                bool exceedsNormal = mapLayer == 0 && allSelectableUIActive[mapLayer].Count > 43;
                bool exceedsNonZero = mapLayer != 0 && allSelectableUIActive[mapLayer].Count > 0;

                if (exceedsNormal || exceedsNonZero)
                {
                    Debug.LogWarning("K: Selectables stuck in list: " + mapLayer + " count: " + allSelectableUIActive[mapLayer].Count);
                    List<ScSelectableUI> currentInList = allSelectableUIActive[mapLayer];
                    for (int i = 0; i < currentInList.Count; i++)
                    {
                        Debug.Log("K: Stuck Selectable: " + currentInList[i].name);
                    }
                }

            }
        }
    }
    public void EnableUIActions() //we do this when we want people to focus on the UI
    {
        //UI map on
        //Player map off
        if (playerInputActions.Player.enabled)
        {
            playerInputActions.Player.Disable();
            playerInputActions.UI.Enable();
            // Reset drops any press carried over from the Player map, so it does not register as a
            // UI click.
            playerInputActions.UI.Click.Reset();
            playerInputActions.UI.RightClick.Reset();
        }
    }

    public void SetSelectable(ScSelectableUI selectableToSet)
    {
        if (EventSystem.current.currentSelectedGameObject != selectableToSet)
        {
            // A selection is only forced for gamepad navigation with the UI map on and an active
            // object. Every other case falls through and clears the selection.
            if (playerInputActions.UI.enabled &&
                selectableToSet != null && activeDevice != ActiveInputType.keyboardAndMouse && selectableToSet.gameObject.activeSelf)
            {
                selectableToSet.SkipRolloverSFX(); //we set this to avoid having the SFX repeat
                // Clearing first makes the following select raise the selectable's select event
                // even if it was already selected.
                EventSystem.current.SetSelectedGameObject(null); //we force an null event to manually trigger the on select function, after we re-enable the event system's navigation
                EventSystem.current.sendNavigationEvents = true;
                
                EventSystem.current.SetSelectedGameObject(selectableToSet.gameObject); //we force the selectable as the current select event!
                curSelection = selectableToSet;
                return;
            }

        }
        if (EventSystem.current.currentSelectedGameObject != null) //we clear this just in case
        {
            EventSystem.current.SetSelectedGameObject(null); //We set our select event to null, so that way the ui gets cleared
            // Navigation events stay off while nothing is selected. They are turned back on only
            // when a gamepad selection is set.
            EventSystem.current.sendNavigationEvents = false;
            curSelection = null;
        }
    }

    public void IncreaseActiveUILayer()
    {
        activeUILayer++;
        // Layer keys run from 0 without gaps, so Count - 1 is the highest layer so far. For
        // example, with only layer 0, Count is 1, so raising to 1 adds a new list. Lists stay in
        // place after DecreaseActiveUILayer and are reused on the way back up.
        if (activeUILayer > allSelectableUIActive.Count - 1)
        {
            allSelectableUIActive.Add(activeUILayer, new List<ScSelectableUI>());
        }
    }
    public void DecreaseActiveUILayer()
    {
        activeUILayer--;
    }
    public List<ScSelectableUI> GetSelectableUIList()
    {
        return allSelectableUIActive[activeUILayer];
    }
    public void ForceRefreshSelectableUIList()
    {
        List<ScSelectableUI> selectableOnLayer = allSelectableUIActive[activeUILayer];
        for (int i = 0; i < selectableOnLayer.Count; i++)
        {
            selectableOnLayer[i].GetSelectableUIList();
        }
    }
    public void ResetUIControls(bool deviceWasLost)
    {
        // Icons on every layer are rebuilt only when the layout family changed or a device came
        // back. A change within gamepads, such as PlayStation to Xbox, skips this and only
        // restores selection.
        if (previousLayout != activeLayout || deviceWasLost)
        {
            foreach (int mapLayer in allSelectableUIActive.Keys) //we shall also maintain the UI by hunting through every layer, only when the input type or device changed
            {
                List<ScSelectableUI> selectableOnLayer = allSelectableUIActive[mapLayer];
                for (int i = 0; i < selectableOnLayer.Count; i++)
                {
                    selectableOnLayer[i].ChangeInputLayoutType();//this batch of selectable will change there controls only for the currently active layer
                }
            }
        }
        lastSelected = GetLastUISelected();
        if (lastSelected != null)
        {
            SetSelectable(lastSelected);
        }
        else
        {
            ScUIManager.Instance.RetriggerWindowFirstSelectable();
        }

    }
    public ScSelectableUI GetLastUISelected()
    {
        // Only the active layer is searched. The first entry reporting itself selected wins, and
        // an empty layer gives null.
        List<ScSelectableUI> selectableOnLayer = GetSelectableUIList();
        if (selectableOnLayer.Count > 0)
        {
            for (int i = 0; i < selectableOnLayer.Count; i++)
            {
                if (selectableOnLayer[i].IsSelectableSelected())
                {
                    return selectableOnLayer[i];
                }
            }

        }
        return null;
    }
    /// <summary>
    /// The returned layer must be kept and passed to UnregisterSelectableUI, because the active
    /// layer may have changed by the time the element unregisters.
    /// </summary>
    public int RegisterSelectableUI(ScSelectableUI selectableUI)
    {
        if (!allSelectableUIActive[activeUILayer].Contains(selectableUI))
        {
            allSelectableUIActive[activeUILayer].Add(selectableUI);
        }
        else
        {
            Debug.LogWarning("K: You are trying to register a UI element more than once: " + selectableUI.gameObject.name);
        }
        return activeUILayer;
    }
    public void UnregisterSelectableUI(ScSelectableUI selectableUI, int registerIndex)
    {
        if (allSelectableUIActive[registerIndex].Contains(selectableUI))
        {
            allSelectableUIActive[registerIndex].Remove(selectableUI);
        }
    }
    public string GetBindingDisplayString(InputAction actionReference) //when an input is request, we will bring in the type of layout (gamepad vs kb/m), the binding type, and the device type (if gamepad)
    {
        // The first input user's scheme decides which binding group is shown. A binding with no
        // entry for that group returns an empty string.
        InputControlScheme? currentControlScheme = InputUser.all[0].controlScheme; //gets the current control scheme of the user
        int actionReferenceIndex = actionReference.GetBindingIndex(currentControlScheme.Value.bindingGroup); // we get the index of bindings within the reference

        if (actionReferenceIndex == -1)
        {
            return string.Empty;
        }
        // deviceLayout and controlPath are shared fields, overwritten on every call.
        string defDisplayString = actionReference.GetBindingDisplayString(actionReferenceIndex, out deviceLayout, out controlPath); //might find this useful for later
        string inputSprite = activeInputIcons.GetSpriteIcon(controlPath);
        // If there is no icon for the control path, the Input System's own display text is
        // returned instead.
        if (inputSprite == string.Empty)
        {
            return defDisplayString;
        }
        return inputSprite;
    }
    public string GetBindingDisplayString(InputAction actionName, int actionBindingIndex)
    {
        if (actionBindingIndex == -1)
        {
            return string.Empty;
        }
        string defDisplayString = actionName.GetBindingDisplayString(actionBindingIndex, out deviceLayout, out controlPath);
        string inputSprite = activeInputIcons.GetSpriteIcon(controlPath);
        if (inputSprite == string.Empty)
        {
            return defDisplayString;
        }
        return inputSprite;
    }

    public string GetBindingDisplayJoystickGeneral(bool leftJoystick) //the idea behind this, is that we just want to bring up the general left joystick, or right joystick direction
    {
        if (leftJoystick)
        {
            string inputSprite = activeInputIcons.GetSpriteIcon("leftStick");
            if (inputSprite == string.Empty)
            {
                // A single space is returned rather than an empty string when no stick icon
                // exists.
                return " ";
            }
            return inputSprite;
        }

        string inputSprite2 = activeInputIcons.GetSpriteIcon("rightStick");
        if (inputSprite2 == string.Empty)
        {
            return " ";
        }
        return inputSprite2;
    }
}
