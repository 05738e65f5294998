/*
 * Settings tab for window mode and screen resolution, applied through a ScWindowResize component.
 * The mode is an integer index into the WindowMode enum that wraps around when cycled, and it is
 * applied only after the player answers a message box; that answer's listener is added on demand
 * and removed on any answer or when the tab is disabled. Width and height come from input fields,
 * filled by typing or by the virtual keyboard. ChangeWindow truncates them to four characters,
 * raises them to the resize component's minimums and passes them to SetResolution. The fields also
 * follow window resizes through a listener added on the first reset.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class ScWndSettingsTabGraphics : ScWindowBhvrTab
{
    [SerializeField] private ScWindowResize     windowResizeScript;
    [SerializeField] private TextMeshProUGUI    windowModeText;
    [SerializeField] private string             changeWindowModeConfirmKey;
    [SerializeField] private TextMeshProUGUI    screenWidthSubject;
    [SerializeField] private TextMeshProUGUI    screenHeightSubject;
    [SerializeField] private TMP_InputField     screenWidthInput;
    [SerializeField] private TMP_InputField     screenHeightInput;
	[SerializeField] private ScSelectableUI		btnScreenWidth;
	[SerializeField] private ScSelectableUI		btnScreenHeight;
	[SerializeField] private GameObject			screenMinWarning;

	private int             windowModeCount;
    /// <summary>
    /// Index of the mode shown in the text, which is not necessarily the applied mode;
    /// SaveSettingChanges stores this index, confirmed or not.
    /// </summary>
    private int             windowModeLevel;
    /// <summary>
    /// Cast of windowModeLevel refreshed only by UpdateWindowModeText; the confirm and defaults
    /// paths read this field, so the text update must run before them.
    /// </summary>
    private WindowMode      windowModeEnum;
    /// <summary>
    /// Last parsed or Screen-read size; ChangeWindow falls back on these values when either field
    /// is empty.
    /// </summary>
    private int             screenWidth;
    private int             screenHeight;
    /// <summary>
    /// Field the virtual keyboard writes back into, picked by whichever Open method ran last; it is
    /// null until one has run.
    /// </summary>
    private TMP_InputField  activeInputField;

	//Listener Variables
	private bool subscribeOptWindowMode;
	/// <summary>
	/// Each flag records a live subscription, so OnDisable removes only handlers that were actually
	/// added.
	/// </summary>
	private bool subscribeOptDefaults;
	private bool subscribeWindowResize;

	/// <summary>
	/// Dropping the subscriptions here keeps a message box answered after the tab is hidden from
	/// reaching it; the resize listener is added again by the next ResetTabWindow.
	/// </summary>
	private void OnDisable()
	{
		if(subscribeOptWindowMode == true)
		{
			ScUIManager.Instance.OptionSelectedListeners -= WaitConfirmChangeWindowMode;
			subscribeOptWindowMode = false;
		}

		if(subscribeOptDefaults == true)
		{
			ScUIManager.Instance.OptionSelectedListeners -= WaitConfirmRestoreDefaults;
			subscribeOptDefaults = false;
		}

		if(subscribeWindowResize == true)
		{
			windowResizeScript.WindowResizedListeners -= UpdateWindowSize;
			subscribeWindowResize = false;
		}
	}

	public override void SetUpTabWindow()
    {
        base.SetUpTabWindow();

        windowModeCount = System.Enum.GetNames(typeof(WindowMode)).Length; //enum set up to work with system.enum method since you made it
    }

    public override void ResetTabWindow()
    {
		// Clearing this makes GetFirstSelectionTab fall back to defaultFirstSelect each time the
		// tab is opened afresh.
		lastSelection = null;
		// Starting from the mode the resize component reports discards any unconfirmed cycling
		// from an earlier visit.
		windowModeLevel = (int)windowResizeScript.GetWindowMode();
        UpdateWindowModeText();
        
        UpdateWindowSize();

		// The flag stops repeated resets from stacking duplicate resize handlers.
		if(subscribeWindowResize == false)
		{
			windowResizeScript.WindowResizedListeners += UpdateWindowSize;
			subscribeWindowResize = true;
		}

		screenMinWarning.SetActive(false);
	}

	public override ScSelectableUI GetFirstSelectionTab()
	{
		ScSelectableUI select = defaultFirstSelect;

		// Set when a virtual keyboard opens, so focus returns to the width or height button
		// afterwards.
		if (lastSelection != null) //from menu returning
		{
			select = lastSelection;
		}

		return select;
	}

	/// <summary>
	/// Only the mode is written; width and height are not saved here.
	/// </summary>
	public void SaveSettingChanges()
    {
        //here is where you would save changes to player prefs etc..
        ScPlayerPrefsManager.SetWindowMode(((WindowMode)windowModeLevel));
    }

    //WINDOW MODE
    //Sets Up A System to Cycle Through the Three Modes (Windowed, Exclsusive FullScreen, Maximized)
    public void IncreaseWindowMode()
    {
        windowModeLevel++;
        // With three modes, an index of 2 steps to 3 and wraps to 0; DecreaseWindowMode takes 0 to
        // -1 and then to 2.
        if (windowModeLevel >= windowModeCount)
        {
            windowModeLevel = 0;
        }
        UpdateWindowModeText();
    }
    public void DecreaseWindowMode()
    {
        windowModeLevel--;
        if (windowModeLevel < 0)
        {
            windowModeLevel = windowModeCount - 1;
        }
        UpdateWindowModeText();
    }
    private void UpdateWindowModeText()
    {
        windowModeEnum = ((WindowMode)windowModeLevel);
        windowModeText.text = ScLocalizationManager.Instance.GetUIText(windowModeEnum.ToString()).InterfaceText;
    }

    public void ConfirmSetWindowMode()
    {
        ScUIManager.Instance.CreateMessageBox(changeWindowModeConfirmKey);
		// The answer arrives later through OptionSelectedListeners, and the handler unsubscribes
		// itself on any answer.
		ScUIManager.Instance.OptionSelectedListeners += WaitConfirmChangeWindowMode;
		subscribeOptWindowMode = true;
    }

    public void WaitConfirmChangeWindowMode(int optionSelected)
    {
		ScUIManager.Instance.OptionSelectedListeners -= WaitConfirmChangeWindowMode;
		subscribeOptWindowMode = false;

		// Only option 2 applies the change; any other answer just ends the wait.
		if (optionSelected == 2)
        {

			windowResizeScript.SetWindowMode(windowModeEnum);
			
			if (windowModeEnum == WindowMode.FullScreenMode)
			{
				// Native display values make ChangeWindow see no size change, so it keeps
				// FullScreenMode instead of resetting the mode index to 0.
				screenWidthInput.text = Display.main.systemWidth.ToString();
				screenHeightInput.text = Display.main.systemHeight.ToString();
			}

			ChangeWindow();
        }

    }

    //Now works with Virtual Keyboard
    public void OpenVirtualKeyboardWidth()
    {
		SetLastSelection(btnScreenWidth);
		activeInputField = screenWidthInput;
        ScUIManager.Instance.OpenVirtualKeyboard(this, KeyboardLayout.Numbers, screenWidthSubject.text, activeInputField.text);
    }
    public void OpenVirtualKeyboardHeight()
    {
		SetLastSelection(btnScreenHeight);
		activeInputField = screenHeightInput;
        ScUIManager.Instance.OpenVirtualKeyboard(this, KeyboardLayout.Numbers, screenHeightSubject.text, activeInputField.text);
    }
    /// <summary>
    /// Called back by the virtual keyboard with the edited text.
    /// </summary>
    public override void UpdateInputFieldFromVirKeyboard(string newInput)
    {
        activeInputField.text = newInput;
    }

    public void ChangeWindow()
    {


        #region Clamping Input Field Options

        // If either field is empty, parsing is skipped and the stored width and height are reused.
        if (screenWidthInput.text != string.Empty && screenHeightInput.text != string.Empty)
        {
            // Input longer than four characters keeps only its first four, so 19200 becomes 1920.
            if (screenWidthInput.text.Length > 4)
            {
                char[] allInput = screenWidthInput.text.ToCharArray();
                string newInput = string.Empty;

                for (int i = 0; i < 4; i++)
                {
                    newInput += allInput[i];
                }

                screenWidthInput.text = newInput;
            }

            if (screenHeightInput.text.Length > 4)
            {
                char[] allInput = screenHeightInput.text.ToCharArray();
                string newInput = string.Empty;

                for (int i = 0; i < 4; i++)
                {
                    newInput += allInput[i];
                }

                screenHeightInput.text = newInput;
            }


            screenWidth = int.Parse(screenWidthInput.text);
            screenHeight = int.Parse(screenHeightInput.text);

			// The warning stays visible until a later change within limits or the next reset.
			if (CheckForScreenSizeMinimums())
			{
				screenMinWarning.SetActive(true);
			}
			else
			{
				screenMinWarning.SetActive(false);
			}
        }
        #endregion Input

        //only allow this to be changed, if the player has changed what is displayed,
        //don't use width height = 0, as this must not run if fields are empty
        if (screenWidth != Display.main.systemWidth || screenHeight != Display.main.systemHeight) //change from the current screen size.
        {
            //Reset Windows Here, Cause It Resizes Screen To Options Given, Exit Fullscreen Is Not Chosen
            windowModeLevel = 0;
            // Any size that differs from the monitor's native size forces mode index 0 and applies
            // it before the resolution; for example, 1280x720 on a 1920x1080 display switches to
            // the first WindowMode entry.
            UpdateWindowModeText();
            windowResizeScript.SetWindowMode(windowModeEnum);
        }

        // Height is passed before width in this call.
        windowResizeScript.SetResolution(screenHeight, screenWidth);

    }



	private bool CheckForScreenSizeMinimums()
	{
		bool minimumFound = false;

		// With a minimum width of 800, an input of 640 becomes 800 in both screenWidth and the
		// field, and the method returns true.
		if (screenWidth < windowResizeScript.GetMinScreenWidth())
		{
			screenWidth = windowResizeScript.GetMinScreenWidth();
			screenWidthInput.text = screenWidth.ToString();
			minimumFound = true;
		}

		if (screenHeight < windowResizeScript.GetMinScreenHeight())
		{
			screenHeight = windowResizeScript.GetMinScreenHeight();
			screenHeightInput.text = screenHeight.ToString();
			minimumFound = true;
		}

		return minimumFound;
	}

	public void UpdateWindowSize()
    {
        // Reads the current window size; as a WindowResizedListeners handler, it also keeps the
        // fields in step with outside resizes.
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        screenWidthInput.text = screenWidth.ToString();
        screenHeightInput.text = screenHeight.ToString();
    }

    public void RestoreDefaults()
    {
        // Reuses the window-mode confirmation key for this prompt.
        ScUIManager.Instance.CreateMessageBox(changeWindowModeConfirmKey);
		ScUIManager.Instance.OptionSelectedListeners += WaitConfirmRestoreDefaults;
		subscribeOptDefaults = true;
	}

	public void WaitConfirmRestoreDefaults(int optionSelected)
	{
		ScUIManager.Instance.OptionSelectedListeners -= WaitConfirmRestoreDefaults;
		subscribeOptDefaults = false;

		if (optionSelected == 2)
        {
            // Defaults replace the mode, width and height, then follow the same apply path as a
            // confirmed mode change.
            windowModeLevel = windowResizeScript.GetDefaultWindowMode();
            UpdateWindowModeText();
            screenWidth = windowResizeScript.GetDefaultWidth();
            screenHeight = windowResizeScript.GetDefaultHeight();
            screenWidthInput.text = screenWidth.ToString();
            screenHeightInput.text = screenHeight.ToString();
			// windowModeEnum is already current here because UpdateWindowModeText ran above.
			windowResizeScript.SetWindowMode(windowModeEnum);

			if (windowModeEnum == WindowMode.FullScreenMode)
			{
				screenWidthInput.text = Display.main.systemWidth.ToString();
				screenHeightInput.text = Display.main.systemHeight.ToString();
			}

			ChangeWindow();
        }
    }

}
