	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.InputSystem;
	using TMPro;

	/// <summary>
	/// One rebind row for one action. It holds a keyboard binding and a gamepad binding, found by
	/// GUID, and shows the one for the active layout.
	/// </summary>
	public class ScWndSettingsRebindBox : MonoBehaviour
	{
		[SerializeField] private bool alwaysHide;
		[SerializeField] private InputActionReference inputActionRef;
		[SerializeField] private string keyboardGuid;
		[SerializeField] private string gamepadGuid;
		[SerializeField] private bool excludeMouse;
		[SerializeField] private bool excludeKeyboard;
		[SerializeField] private TextMeshProUGUI actionText;
		[SerializeField] private bool updateTitleText;
		[SerializeField] private TextMeshProUGUI textToUpdate;
		[SerializeField] private string titleGamepdKey;
		[SerializeField] private string titleKeybdKey;
		[SerializeField] private bool setBtnHide;
		[SerializeField] private GameObject btnSet;

		private ActionMapName actionMapName;
		private ScWndSettingsTabRebind tabRebindWindow;
		private InputActionRebindingExtensions.RebindingOperation rebindingOperation;
		private PlayerInputActions playerInputActions;
		private InputAction inputAction;
		private string previousKeyboardBinding;
		private string previousGamepadBinding;
	private int keyboardBindingIndex = -1;
	private int gamepadBindingIndex = -1;
	private string duplicateFound;
	private ActiveLayoutType activeLayout;

		private Coroutine rebindingCleanup;

	public string DuplicateBindingFound()
	{
		return duplicateFound;
	}

	public ActionMapName GetActionMap()
	{
		return actionMapName;
	}

	public InputAction GetInputAction()
	{
		return inputAction;
	}

	public int GetKeyboardBindingIndex()
	{
		return keyboardBindingIndex;
	}

	public int GetGamepadBindingIndex()
	{
		return gamepadBindingIndex;
	}

	public void SetUpRebindBox(ScWndSettingsTabRebind rebindTab)
	{
		tabRebindWindow = rebindTab;
		playerInputActions = ScInputManager.Instance.GetPlayerInputActions();
		activeLayout = ScInputManager.Instance.GetActiveLayoutType();
		// The action is looked up by name in the live PlayerInputActions, so overrides go to the
		// instance the game reads, not to the referenced asset.
		inputAction = playerInputActions.FindAction(inputActionRef.name);

		// The map is identified by comparing against known actions of Player and UI; any other map
		// counts as HotKeys.
		if (inputAction.actionMap == playerInputActions.Player.Movement.actionMap)
		{
			actionMapName = ActionMapName.Player;
		}
		else if (inputAction.actionMap == playerInputActions.UI.Navigate.actionMap)
		{
			actionMapName = ActionMapName.UI;
		}
		else
		{
			actionMapName = ActionMapName.HotKeys;
		}

		//1.*Set the Keyboard (and Mouse) and Gamepad Binding Indexes 
		//***********************************************

		SetBindingIndexes();

		// Must follow SetBindingIndexes, since visibility and display text depend on the indexes.
		RefreshLayout();
	}

	/// <summary>
	/// An index stays -1 when its GUID is not among the action's bindings. A -1 hides the row for
	/// that layout and blanks its text.
	/// </summary>
	private void SetBindingIndexes()
	{
		for (int i = 0; i < inputAction.bindings.Count; i++)
		{
			if (inputAction.bindings[i].id.ToString() == keyboardGuid)
			{
				keyboardBindingIndex = i;
			}

			if (inputAction.bindings[i].id.ToString() == gamepadGuid)
			{
				gamepadBindingIndex = i;
			}
		}
	}

	/// <summary>
	/// A layout change cancels a running rebind, whose index belongs to the old layout. Without a
	/// change, only the text is refreshed.
	/// </summary>
	public void RefreshRebindBox(ActiveLayoutType activeLayoutToCheck)
	{
		if (activeLayout != activeLayoutToCheck)
		{
			activeLayout = activeLayoutToCheck;

			if (rebindingOperation != null)
			{
				rebindingOperation.Cancel();
			}

			RefreshLayout();
		}
		else
		{
			SetDisplayName();
		}
	}

	public void RefreshLayout()
	{
		if (alwaysHide)
		{
			gameObject.SetActive(false);
		}
		else
		{
			if (activeLayout == ActiveLayoutType.keyboardAndMouse)
			{
				gameObject.SetActive(keyboardBindingIndex > -1);
			}
			else
			{
				gameObject.SetActive(gamepadBindingIndex > -1);
			}

			btnSet.SetActive(!setBtnHide);
		}

		SetDisplayName();
		SetTitleName();

	}

	public void StartRebind()
	{
		// Nothing starts while the delayed re-enable is pending, so a new rebind cannot begin
		// before the action is back on.
		if (rebindingCleanup != null)
		{
			return;
		}

		// Only these two layouts have an index to rebind. The action is disabled below because the
		// Input System will not run an interactive rebind on an enabled action.
		if (activeLayout == ActiveLayoutType.gamepad ||
			activeLayout == ActiveLayoutType.keyboardAndMouse)
	{
			CancelAnyRebindingDelays();

			tabRebindWindow.RebindOverlayEnable(this);
			//prompt about pressing key now
			ScUIManager.Instance.HotKeyControlsChange(HotKeyControls.Rebinding, false);
			//use these two seperately so we dont have to deal with rebinding (cancel with back) input being bounced
			// if you press disable on the control, it also kills the opportunity to recieve back input, so you can no-longer cancel the rebind using the back button.
			//although so do other features.. (like player movement, during scene transition fades, while you are in a UI window, such as rebind
			//but you cannot turn off player movement cause there is no way to turn it back on...
			inputAction.Disable();

			// The old path is kept so a duplicate can be reverted. excludeMouse is checked first,
			// so with both exclude flags set only the mouse is excluded.
			if (activeLayout == ActiveLayoutType.keyboardAndMouse)
			{
				previousKeyboardBinding = inputAction.bindings[keyboardBindingIndex].effectivePath;

				if (excludeMouse)
				{
					RebindKeyboardNoMouse();
				}
				else if (excludeKeyboard)
				{
					RebindKeyboardNoKeyboard();
				}
				else
				{
					RebindKeyboardWithMouse();
				}
			}
			else if (activeLayout == ActiveLayoutType.gamepad)
			{
				previousGamepadBinding = inputAction.bindings[gamepadBindingIndex].effectivePath;
				RebindGamepad();
			}
		}
	}

	private void RebindKeyboardNoMouse()
	{
		// OnMatchWaitForAnother waits 0.1 s for a better match before completing.
		rebindingOperation = inputAction.PerformInteractiveRebinding(keyboardBindingIndex)
			.WithControlsExcluding("Mouse")
			.WithControlsExcluding("<Gamepad>")
			.OnMatchWaitForAnother(0.1f)
			.WithCancelingThrough(tabRebindWindow.GetKeyboardCancelBinding())
			.OnCancel(operation => { CancelRebind(); })
			.OnComplete(operation => { RebindComplete(); })
			.Start();
	}

	private void RebindKeyboardWithMouse()
	{
		rebindingOperation = inputAction.PerformInteractiveRebinding(keyboardBindingIndex)
			.WithControlsExcluding("<Gamepad>")
			.OnMatchWaitForAnother(0.1f)
			.WithCancelingThrough(tabRebindWindow.GetKeyboardCancelBinding())
			.OnCancel(operation => { CancelRebind(); })
			.OnComplete(operation => { RebindComplete(); })
			.Start();
	}

	private void RebindKeyboardNoKeyboard()
	{
		rebindingOperation = inputAction.PerformInteractiveRebinding(keyboardBindingIndex)
			.WithControlsExcluding("Keyboard")
			.WithControlsExcluding("<Gamepad>")
			.OnMatchWaitForAnother(0.1f)
			.WithCancelingThrough(tabRebindWindow.GetKeyboardCancelBinding())
			.OnCancel(operation => { CancelRebind(); })
			.OnComplete(operation => { RebindComplete(); })
			.Start();
	}

	private void RebindGamepad()
	{
		//		- gamepad buttons that should be avoided : home, SteamDeckCapture, SteamDeckQAM, DSeDecOptions 
		//https://docs.unity3d.com/Packages/com.unity.inputsystem@1.3/manual/ActionBindings.html
		//https://docs.unity3d.com/Packages/com.unity.inputsystem@1.3/api/UnityEngine.InputSystem.Gamepad.html
		rebindingOperation = inputAction.PerformInteractiveRebinding(gamepadBindingIndex)
		   .WithControlsExcluding("Mouse")
		   .WithControlsExcluding("<Keyboard>")
		   .WithControlsExcluding("<Gamepad>/leftStick/y")
		   .WithControlsExcluding("<Gamepad>/leftStick/x")
		   .WithControlsExcluding("<Gamepad>/rightStick/y")
		   .WithControlsExcluding("<Gamepad>/rightStick/x")
		   //above is for gamepads in general
		   .WithControlsExcluding("<Gamepad>/home")
		   .WithControlsExcluding("<Gamepad>/capture")
		   .WithControlsExcluding("<Gamepad>/systemButton")
		   //above is for stupid Steam Controller
		   .WithControlsExcluding("<DualSenseGamepadHID>/rightTriggerButton")
		   .WithControlsExcluding("<DualSenseGamepadHID>/leftTriggerButton")
		   //above is for stupid Ps5 controller (maybe): the back is creates a back pressed and an axis trigger click, if it was meant to be one button, I don't know how we stop this unintentional booking input.
		   //I just know it works, as of now, nothing is stored in those two bindings on any gamepad active map, and I never fully check why, but maybe they overlap.
		   .OnMatchWaitForAnother(0.1f) //avoid binding button on keyboard press
		   .WithCancelingThrough(tabRebindWindow.GetGamepadCancelBinding())
		   .OnCancel(operation => { CancelRebind(); })
		   .OnComplete(operation => { RebindComplete(); })
		   .Start();
	}

	private void RebindComplete()
	{
		// The operation is disposed first, on every path, and the next StartRebind creates a new
		// one.
		rebindingOperation.Dispose();

		if (activeLayout == ActiveLayoutType.keyboardAndMouse)
		{
			if (excludeKeyboard)
			{
				// With the keyboard excluded, the duplicate check is skipped and true is passed
				// on.
				tabRebindWindow.ResolveKeyboardBindings(true, actionMapName, inputAction, keyboardBindingIndex, previousKeyboardBinding);
				CleanupRebind();
			}
			else
			{
				duplicateFound = tabRebindWindow.GetDuplicateNameRebindKeyboard(actionMapName, inputAction, keyboardBindingIndex);

				if (!string.IsNullOrEmpty(duplicateFound))
				{
					// The old binding is restored and listening restarts with the overlay still
					// up. duplicateFound stays set so the tab can show it until cleanup clears it.
					SwapKeyboardBinding(previousKeyboardBinding);
					StartRebind(); //recursion, don't run cleanup, but restart the process, record that we found, maybe we will actually cancel.
				}
				else
				{
					tabRebindWindow.ResolveKeyboardBindings(false, actionMapName, inputAction, keyboardBindingIndex, previousKeyboardBinding);
					CleanupRebind();
				}
			}
		}
		else
		{
			tabRebindWindow.ResolveGamepadBindings(actionMapName, inputAction, gamepadBindingIndex, previousGamepadBinding);
			CleanupRebind();
		}

		SetDisplayName();
	}

	private void CancelRebind()
	{
		rebindingOperation.Dispose();

		CleanupRebind();
	}

	private void CleanupRebind()
	{
		tabRebindWindow.RebindOverlayDisable();
		duplicateFound = string.Empty;
		CancelAnyRebindingDelays();
		// Re-enabling waits 0.5 s so the press that ended the rebind is not also taken as input by
		// the action.
		rebindingCleanup = StartCoroutine(DelayActionEnable());
	}

	private void CancelAnyRebindingDelays()
	{
		if (rebindingCleanup != null)
		{
			StopCoroutine(rebindingCleanup);
			rebindingCleanup = null;
		}
	}

	/// <summary>
	/// A disabled object stops its coroutines, so the pending re-enable is done here; otherwise the
	/// action would stay disabled.
	/// </summary>
	private void OnDisable()
	{
		if (rebindingCleanup != null)
		{
			CancelAnyRebindingDelays();
			inputAction.Enable();
			ScUIManager.Instance.HotKeyControlsChange(HotKeyControls.Rebinding, true);
			ScGameManager.Instance.AdjustTimeAndPlayerControl();
		}
	}

	IEnumerator DelayActionEnable()
	{
		yield return new WaitForSeconds(0.5f);
		//we don't ever disable the input action for either Interactive Rebinding, or Hot Key Style Rebinding (something to consider later).
		inputAction.Enable();
		ScUIManager.Instance.HotKeyControlsChange(HotKeyControls.Rebinding, true);
		ScGameManager.Instance.AdjustTimeAndPlayerControl();
		rebindingCleanup = null;
	}

	/// <summary>
	/// Removing the override returns the binding to its default path. It does nothing when the
	/// layout has no index.
	/// </summary>
	public void SetBindingToDefault()
	{
		if (activeLayout == ActiveLayoutType.keyboardAndMouse)
		{
			if (keyboardBindingIndex > -1)
			{
				inputAction.RemoveBindingOverride(keyboardBindingIndex);
			}
		}
		else if (activeLayout == ActiveLayoutType.gamepad)
		{
			if (gamepadBindingIndex > -1)
			{
				inputAction.RemoveBindingOverride(gamepadBindingIndex);
			}
		}

		SetDisplayName();
	}

	/// <summary>
	/// When the new path equals the default, the override is dropped so the binding counts as
	/// default. Example: "&lt;Keyboard&gt;/e" over a default of "&lt;Keyboard&gt;/e".
	/// </summary>
	public void SwapKeyboardBinding(string bindingToUse)
	{
		inputAction.ApplyBindingOverride(keyboardBindingIndex, bindingToUse);

			if (inputAction.bindings[keyboardBindingIndex].path == inputAction.bindings[keyboardBindingIndex].overridePath)
			{
				inputAction.RemoveBindingOverride(keyboardBindingIndex);
			}

		SetDisplayName();
	}

	public void SwapGamepadBinding(string bindingToUse)
	{
		inputAction.ApplyBindingOverride(gamepadBindingIndex, bindingToUse);

		if (inputAction.bindings[gamepadBindingIndex].path == inputAction.bindings[gamepadBindingIndex].overridePath)
		{
			inputAction.RemoveBindingOverride(gamepadBindingIndex);
		}

		SetDisplayName();
	}

	private void SetDisplayName()
	{
		if (activeLayout == ActiveLayoutType.keyboardAndMouse)
		{
			if (keyboardBindingIndex > -1)
			{
				actionText.text = ScInputManager.Instance.GetBindingDisplayString(inputAction, keyboardBindingIndex);
			}
			else
			{
				actionText.text = string.Empty;
			}
		}
		else
		{
			if (gamepadBindingIndex > -1)
			{
				actionText.text = ScInputManager.Instance.GetBindingDisplayString(inputAction, gamepadBindingIndex);
			}
			else
			{
				actionText.text = string.Empty;
			}
		}
	}

	public void SetTitleName()
	{
		if (updateTitleText)
		{
			if (activeLayout == ActiveLayoutType.keyboardAndMouse)
			{
				textToUpdate.text = ScLocalizationManager.Instance.GetUIText(titleKeybdKey).InterfaceText;
			}
			else
			{
				textToUpdate.text = ScLocalizationManager.Instance.GetUIText(titleGamepdKey).InterfaceText;
			}
		}
	}

	/// <summary>
	/// Uses the layout passed in, not the row's own activeLayout.
	/// </summary>
	public bool DoRebindActionAndIndexMatch(ActiveLayoutType activeLayout, InputAction action, int bindIndex)
	{
		if (activeLayout == ActiveLayoutType.keyboardAndMouse)
		{
			return ((action == inputAction) && keyboardBindingIndex == bindIndex);
		}
		else
		{
			return ((action == inputAction) && gamepadBindingIndex == bindIndex);
		}
	}

	/// <summary>
	/// effectivePath is the override if one exists, otherwise the default. Returns an empty string
	/// when there is no keyboard binding.
	/// </summary>
	public string GetKeyboardBinding()
	{
		string gotBind = string.Empty;

		if (keyboardBindingIndex > -1)
		{
			gotBind = inputAction.bindings[keyboardBindingIndex].effectivePath;
		}

		return gotBind;
	}

	public string GetGamepadBinding()
	{
		string gotBind = string.Empty;

		if (gamepadBindingIndex > -1)
		{
			gotBind = inputAction.bindings[gamepadBindingIndex].effectivePath;
		}

		return gotBind;
	}
}
