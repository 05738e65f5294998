/*
 * Runs the rebinding tab. Each rebind box is wired back to this tab, and when a box rebinds a
 * control the tab finds other bindings that share the same control path and swaps them onto the
 * rebound action's old control. Swaps are worked through a queue of checks, and the queue can grow
 * when a swapped box belongs to the HotKeys map. After resolving, the binding overrides are saved
 * as JSON to player prefs, the input asset is updated, the UI manager is told the input type, and
 * the settings tabs are refreshed when wndSettings is set. The rebind overlay shows either a
 * generic prompt or one of several duplicate warnings in turn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;
using TMPro;

public class ScWndSettingsTabRebind : ScWindowBhvrTab
{
    [Header("ONLY NEED WND SETTINGS TO REFRESH TABS")]
    [SerializeField] private ScWndSettings wndSettings;

    [SerializeField] private GameObject rebindOverlay;
    [SerializeField] private ScWndSettingsCtrlTipOverlay wndControlTipsOverlay;
    [SerializeField] private TextMeshProUGUI overlayText;
    [SerializeField] private ScWndSettingsRebindBox cancelRebindBox;
    /// <summary>
    /// Key of the overlay message shown when the pending rebind has no duplicate.
    /// </summary>
    [SerializeField] private string rebindGenericKey;
    /// <summary>
    /// Warning messages shown in order, advancing each time a different duplicate control is
    /// reported.
    /// </summary>
    [SerializeField] private string[] rebindDuplicateKeys;

    [SerializeField] private ScWndSettingsRebindBoxDouble[] doubleRebindBoxes;
    [SerializeField] private ScWndSettingsRebindBox[] rebindBoxes;
    [SerializeField] private ScRebindGroup[] rebindGroups;
    [SerializeField] private ScWndSettingsRebindScroller[] scrollerRebindBoxes;

    /// <summary>
    /// Index into rebindDuplicateKeys of the last warning shown; -1 means none yet, so the first
    /// duplicate shows entry 0.
    /// </summary>
    private int duplicateIndex = -1;
    /// <summary>
    /// Control path of the last reported duplicate; the same path reported again keeps the current
    /// message instead of advancing.
    /// </summary>
    private string lastDuplicateControl;

    /// <summary>
    /// Parallel lists: entry i of duplicateBindingIndexes is the binding index inside
    /// duplicateActions[i] that shares the checked path. CreateDuplicateArray replaces both lists
    /// on every call.
    /// </summary>
    private List<InputAction> duplicateActions = new List<InputAction>();
    private List<int> duplicateBindingIndexes = new List<int>();
    /// <summary>
    /// Queue of rebinds whose old control must still be handed to any binding that clashes with
    /// them.
    /// </summary>
    private List<ScRebindSwapCheck> bindingsToCheck = new List<ScRebindSwapCheck>();

    private PlayerInputActions playerInputActions;

    private bool subscribeToInputChange = false;

    private void OnDisable()
    {
        if(subscribeToInputChange)
        {
            ScInputManager.Instance.ActiveInputChangeListeners -= UpdateLayoutType;
            subscribeToInputChange = false;
        }
    }

    /// <summary>
    /// Each box gets a reference to this tab so it can call back for overlays and duplicate
    /// resolution.
    /// </summary>
    public override void SetUpTabWindow()
    {
        base.SetUpTabWindow();

        playerInputActions = ScInputManager.Instance.GetPlayerInputActions();

        for (int i = 0; i < rebindBoxes.Length; i++)
        {
            rebindBoxes[i].SetUpRebindBox(this);
        }
    }

    /// <summary>
    /// Clears the duplicate message state, subscribes to input changes once and refreshes the
    /// layout at once, since the listener only reports later changes.
    /// </summary>
    public override void ResetTabWindow()
    {
        duplicateIndex = -1;
        lastDuplicateControl = string.Empty;

        if(subscribeToInputChange == false)
        {
            ScInputManager.Instance.ActiveInputChangeListeners += UpdateLayoutType;
            subscribeToInputChange = true;
        }
        
        UpdateLayoutType(ScInputManager.Instance.GetActiveInputType());

        base.ResetTabWindow();
    }

    public override ScSelectableUI GetFirstSelectionTab()
    {
        return defaultFirstSelect;
    }

    /// <summary>
    /// Refreshes the boxes, double boxes and scrollers for the layout type reported by the input
    /// manager; the control tips overlay is refreshed only while it is active.
    /// </summary>
    public void UpdateLayoutType(ActiveInputType activeInputType)
    {
        ActiveLayoutType type = ScInputManager.Instance.GetActiveLayoutType();

        for (int i = 0; i < rebindBoxes.Length; i++)
        {
            rebindBoxes[i].RefreshRebindBox(type);
        }

        for (int i = 0; i < doubleRebindBoxes.Length; i++)
        {
            doubleRebindBoxes[i].CheckRebindBoxDoubleActiveStatus();
        }

        for (int j = 0; j < scrollerRebindBoxes.Length; j++)
        {
            scrollerRebindBoxes[j].RefreshRebindScroller(type);
        }

        if (wndControlTipsOverlay.gameObject.activeSelf)
        {
            wndControlTipsOverlay.RefreshControlTipBoxes(type);
        }
    }

    public void OpenControlTipsOverlay()
    {
        ScUIManager.Instance.OpenWindowOverlay(wndControlTipsOverlay);
    }

    /// <summary>
    /// With three keys, successive different duplicates show entries 0, 1, 2 and then 0 again; the
    /// same duplicate reported again leaves the text as it is. With no duplicate the counters reset
    /// and the generic text is shown. The overlay is enabled in every case.
    /// </summary>
    public void RebindOverlayEnable(ScWndSettingsRebindBox rebindBox)
    {
        if(string.IsNullOrEmpty(rebindBox.DuplicateBindingFound()) == false)
        {
            if (lastDuplicateControl != rebindBox.DuplicateBindingFound())
            {
                duplicateIndex++;
                lastDuplicateControl = rebindBox.DuplicateBindingFound();

                if(duplicateIndex > rebindDuplicateKeys.Length - 1)
                {
                    duplicateIndex = 0;
                }

                print(duplicateIndex.ToString() + rebindDuplicateKeys.Length.ToString());

                overlayText.text = ScLocalizationManager.Instance.GetUIText(rebindDuplicateKeys[duplicateIndex]).InterfaceText;
            }
        }
        else
        {
            ResetDuplicateMessages();
            overlayText.text = ScLocalizationManager.Instance.GetUIText(rebindGenericKey).InterfaceText;
        }

        rebindOverlay.SetActive(true);
    }


    /// <summary>
    /// Also resets the duplicate state, so the next duplicate starts again at the first message.
    /// </summary>
    public void RebindOverlayDisable()
    {
        ResetDuplicateMessages();
        rebindOverlay.SetActive(false);
    }

    public void ResetDuplicateMessages()
    {
        duplicateIndex = -1;
        lastDuplicateControl = string.Empty;
    }

    /// <summary>
    /// Returns the effective path of the first clashing binding, or an empty string when nothing
    /// clashes.
    /// </summary>
    public string GetDuplicateNameRebindKeyboard(ActionMapName actionMapName, InputAction inputAction, int bindingIndex)
    {       
        CreateDuplicateArray(actionMapName, inputAction, bindingIndex);

        if (duplicateActions.Count > 0)
        {
            return duplicateActions[0].bindings[duplicateBindingIndexes[0]].effectivePath;
        }

        return string.Empty;
    }

    /// <summary>
    /// When swapDuplicates is false the clash is left in place, but the groups are still refreshed
    /// and the bindings saved; the gamepad version always swaps.
    /// </summary>
    public void ResolveKeyboardBindings(bool swapDuplicates, ActionMapName actionMapName, InputAction inputAction, int bindingIndex, string oldBinding)
    {
        if(swapDuplicates)
        {
            AddRebindSwapCheck(actionMapName, inputAction, bindingIndex, oldBinding);
            SwapDuplicateControlsRebind(ActiveLayoutType.keyboardAndMouse);         
        }

        UpdateKeyboardRebindGroups();
        SaveSettingChanges();
    }

    public void ResolveGamepadBindings(ActionMapName actionMapName, InputAction inputAction, int bindingIndex, string oldBinding)
    {
        AddRebindSwapCheck(actionMapName, inputAction, bindingIndex, oldBinding);
        SwapDuplicateControlsRebind(ActiveLayoutType.gamepad);       

        UpdateGamepadRebindGroups();
        SaveSettingChanges();
    }

    private void AddRebindSwapCheck(ActionMapName actionMapName, InputAction inputAction, int bindingIndex, string oldBinding)
    {
        ScRebindSwapCheck scRebindSwapCheck = new ScRebindSwapCheck(actionMapName, inputAction, bindingIndex, oldBinding);
        bindingsToCheck.Add(scRebindSwapCheck);
    }

    /// <summary>
    /// Takes checks from the front until the queue is empty. For each duplicate of the checked
    /// binding, the matching box for this layout receives the checked entry's original binding, so
    /// the two controls trade places. When that box belongs to HotKeys, its current binding is
    /// queued first, read before the swap, so clashes caused by the swap are checked in a later
    /// pass. A duplicate with no matching box only logs a warning.
    /// </summary>
    private void SwapDuplicateControlsRebind(ActiveLayoutType activeLayout)
    {
        while (bindingsToCheck.Count > 0)
        {
            CreateDuplicateArray(bindingsToCheck[0].actionMapName, bindingsToCheck[0].actionToCheck, bindingsToCheck[0].bindingIndex);

            if(duplicateActions.Count > 0)
            {
                for (int i = 0; i < duplicateActions.Count; i++)
                {
                    ScWndSettingsRebindBox rebindBox = GetMatchingRebindBox(activeLayout, duplicateActions[i], duplicateBindingIndexes[i]);

                    if (rebindBox == null)
                    {
                        Debug.LogWarning("K: A matching rebinding box could not be found for a duplicate gamepad control that needs to swap binding actions with: " + bindingsToCheck[0].actionToCheck + " " + bindingsToCheck[0].bindingIndex.ToString());
                    } 
                    else
                    {
                        if (rebindBox.GetActionMap() == ActionMapName.HotKeys)
                        {
                            if (activeLayout == ActiveLayoutType.keyboardAndMouse)
                            {
                                AddRebindSwapCheck(rebindBox.GetActionMap(), rebindBox.GetInputAction(), rebindBox.GetKeyboardBindingIndex(), rebindBox.GetKeyboardBinding());
                            }
                            else
                            {
                                AddRebindSwapCheck(rebindBox.GetActionMap(), rebindBox.GetInputAction(), rebindBox.GetGamepadBindingIndex(), rebindBox.GetGamepadBinding());
                            }
                        }

                        if (activeLayout == ActiveLayoutType.keyboardAndMouse)
                        {
                            rebindBox.SwapKeyboardBinding(bindingsToCheck[0].originalBinding);
                        }
                        else
                        {
                            rebindBox.SwapGamepadBinding(bindingsToCheck[0].originalBinding);
                        }
                    }
                }
            }

            // Removed only after all its duplicates are handled, because the loop above reads
            // bindingsToCheck[0] throughout.
            bindingsToCheck.Remove(bindingsToCheck[0]);
        }
    }

    /// <summary>
    /// The checked action's map decides which maps are searched: Player is compared with Player and
    /// HotKeys, UI with UI and HotKeys, and any other map with Player and UI. A member action
    /// reaches its whole map through actionMap.
    /// </summary>
    private void CreateDuplicateArray(ActionMapName actionMapName, InputAction inputAction, int bindingIndex)
    {
        duplicateActions = new List<InputAction>();
        duplicateBindingIndexes = new List<int>();

        if (actionMapName == ActionMapName.Player)
        {
            var allActions = playerInputActions.Player.Movement.actionMap.actions;
            CheckActionArrayForDuplicates(inputAction, bindingIndex, allActions);

            var allActions2 = playerInputActions.HotKeys.BtnCalendar.actionMap.actions;
            CheckActionArrayForDuplicates(inputAction, bindingIndex, allActions2);
        }
        else if(actionMapName == ActionMapName.UI)
        {
            var allActions = playerInputActions.UI.Cancel.actionMap.actions;
            CheckActionArrayForDuplicates(inputAction, bindingIndex, allActions);

            var allActions2 = playerInputActions.HotKeys.BtnCalendar.actionMap.actions;
            CheckActionArrayForDuplicates(inputAction, bindingIndex, allActions2);
        }
        else
        {
            var allActions = playerInputActions.Player.Movement.actionMap.actions;
            CheckActionArrayForDuplicates(inputAction, bindingIndex, allActions);

            var allActions2 = playerInputActions.UI.Cancel.actionMap.actions;
            CheckActionArrayForDuplicates(inputAction, bindingIndex, allActions2);
        }       
    }

    /// <summary>
    /// A binding counts as a duplicate when its effectivePath equals the checked binding's; only
    /// the checked binding itself, with the same action id and index, is skipped, so other bindings
    /// on the same action can match.
    /// </summary>
    private void CheckActionArrayForDuplicates(InputAction inputAction, int bindingIndex, ReadOnlyArray<InputAction> allActions)
    {
        InputBinding originalBinding = inputAction.bindings[bindingIndex];

        for (int i = 0; i < allActions.Count; i++)
        {
            for (int j = 0; j < allActions[i].bindings.Count; j++)
            {
                if (allActions[i].id != inputAction.id || j != bindingIndex)
                {
                    if(allActions[i].bindings[j].effectivePath == originalBinding.effectivePath)
                    {
                        duplicateActions.Add(allActions[i]);
                        duplicateBindingIndexes.Add(j);
                    }
                }
            }
        }
    }

    private void UpdateKeyboardRebindGroups()
    {
        for (int i = 0; i < rebindGroups.Length; i++)
        {
            rebindGroups[i].UpdateRebindGroupWithKeyboardBindings();
        }
    }

    private void UpdateGamepadRebindGroups()
    {
        for (int i = 0; i < rebindGroups.Length; i++)
        {
            rebindGroups[i].UpdateRebindGroupWithGamepadBindings();
        }
    }

    /// <summary>
    /// Returns the first box that reports a match for the layout, action and binding index, or null
    /// when none does.
    /// </summary>
    private ScWndSettingsRebindBox GetMatchingRebindBox(ActiveLayoutType activeLayout, InputAction action, int bindingIndex)
    {
        for (int i = 0; i < rebindBoxes.Length; i++)
        {
            if(rebindBoxes[i].DoRebindActionAndIndexMatch(activeLayout, action, bindingIndex) == true)
            {
                return rebindBoxes[i];
            }
        }

        return null;
    }

    public string GetKeyboardCancelBinding()
    {
        return cancelRebindBox.GetKeyboardBinding();
    }

    public string GetGamepadCancelBinding()
    {
        return cancelRebindBox.GetGamepadBinding();
    }

    /// <summary>
    /// Resets every box to its default, refreshes the gamepad rebind groups and saves.
    /// </summary>
    public void RestoreDefaults()
    {
        for (int i = 0; i < rebindBoxes.Length; i++)
        {
            rebindBoxes[i].SetBindingToDefault();
        }

        UpdateGamepadRebindGroups();

        SaveSettingChanges();
    }

    /// <summary>
    /// Stores the current overrides as JSON in player prefs, has the input manager update its input
    /// asset, then passes the active input type to the UI manager.
    /// </summary>
    public void SaveSettingChanges()
    {
        ScPlayerPrefsManager.SetRebindControls(ScInputManager.Instance.GetPlayerInputActions().SaveBindingOverridesAsJson());
        ScInputManager.Instance.UpdateInputAssetSO();
        ScUIManager.Instance.InputControllerChange(ScInputManager.Instance.GetActiveInputType());

        if(wndSettings != null)
        {
            wndSettings.RefreshTabs();
        }
    }
}
