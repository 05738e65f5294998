/*
 * Provides an on-screen keyboard overlay with an English basic layout and a numbers layout, used
 * to type into another window's input field. A window, tab or overlay registers itself through one
 * of the SetActive methods, which also picks and fills the layout. Closing or going back sends the
 * layout's text to the registered target through SaveInput, then closes the overlay.
 * AfterClosingOverlay clears every target reference so the next opening starts clean.
 */
using UnityEngine;

public class ScOverlayKeyboard : ScWindowBhvrOverlay
{
    [Header("WND OVERLAY KEYBOARD")]
    [SerializeField] private ScOverlayKeyboardLayout englishBasicLayout;
    [SerializeField] private ScOverlayKeyboardLayout numberLayout;
    /// <summary>
    /// Only one of these three is normally set at a time, and AfterClosingOverlay resets all three
    /// to null.
    /// </summary>
    private ScWindowBhvr activeWindow;
    private ScWindowBhvrTab activeWindowTab;
    private ScWindowBhvrOverlay activeWindowOverlay;
    private KeyboardLayout activeLayout;

    public override void SetUpWindowOverlay()
    {
        base.SetUpWindowOverlay();

        // Both layouts are set up once, with this overlay passed in, even though only one is shown
        // at a time.
        englishBasicLayout.SetUpKeyboardLayout(this);
        numberLayout.SetUpKeyboardLayout(this);
    }

    public void SetActiveWindow(ScWindowBhvr wndBhvr, KeyboardLayout layoutToUse, string inputFieldSubject, string currentInput)
    {
        activeWindow = wndBhvr;

        SetUpLayout(layoutToUse, inputFieldSubject, currentInput);
    }

    public void SetActiveWindowTab(ScWindowBhvrTab wndTabBhvr, KeyboardLayout layoutToUse, string inputFieldSubject, string currentInput)
    {
        activeWindowTab = wndTabBhvr;

        SetUpLayout(layoutToUse, inputFieldSubject, currentInput);
    }

    public void SetActiveWindowOverlay(ScWindowBhvrOverlay wndOverlayBhvr, KeyboardLayout layoutToUse, string inputFieldSubject, string currentInput)
    {
        activeWindowOverlay = wndOverlayBhvr;

        SetUpLayout(layoutToUse, inputFieldSubject, currentInput);
    }

    public void SetUpLayout(KeyboardLayout layoutToUse, string inputFieldSubject, string currentInput)
    {
        //Set up each layout with the calling window's input field subject and current input

        activeLayout = layoutToUse;

        // Each case hides the other layout and refreshes the chosen one before showing it. A
        // layout value not listed here leaves both layouts as they were.
        switch (activeLayout)
        {
            case KeyboardLayout.English_Basic:
                numberLayout.gameObject.SetActive(false);
                englishBasicLayout.RefreshLayout(inputFieldSubject, currentInput);
                englishBasicLayout.gameObject.SetActive(true);
                break;           
            case KeyboardLayout.Numbers:
                englishBasicLayout.gameObject.SetActive(false);
                numberLayout.RefreshLayout(inputFieldSubject, currentInput);
                numberLayout.gameObject.SetActive(true);
                break;
        }
    }

    public override void SetFirstSelectionOverlay()
    {
        // Focus goes into the visible layout before the base selection logic runs.
        switch (activeLayout)
        {
            case KeyboardLayout.English_Basic:
                englishBasicLayout.SetFirstSelectionInLayout();
                break;
            case KeyboardLayout.Numbers:
                numberLayout.SetFirstSelectionInLayout();
                break;
        }

        base.SetFirstSelectionOverlay();       
    }

    public void SaveInput(string newInput)
    {
        // Targets are checked in a fixed order: window, then tab, then overlay. A stale window
        // reference would therefore take input meant for a tab, which is why AfterClosingOverlay
        // clears them all.
        if(activeWindow != null)
        {
            activeWindow.UpdateInputFieldFromVirKeyboard(newInput);
        }
        else if(activeWindowTab != null)
        {
            activeWindowTab.UpdateInputFieldFromVirKeyboard(newInput);
        }
        else if (activeWindowOverlay != null)
        {
            activeWindowOverlay.UpdateInputFieldFromVirKeyboard(newInput);
        }

        //Close this overlay and deactivate self
        CloseSelfOverlay();
    }

    /// <summary>
    /// Backing out keeps what was typed: the current layout's text is saved to the target rather
    /// than thrown away.
    /// </summary>
    public override void GoBackOrClose()
    {
        switch (activeLayout)
        {
            case KeyboardLayout.English_Basic:
                SaveInput(englishBasicLayout.GetInputFieldText());
                break;
            case KeyboardLayout.Numbers:
                SaveInput(numberLayout.GetInputFieldText());
                break;
        }
    }

    public override void AfterClosingOverlay()
    {
        // The targets are cleared after the base close logic has run.
        base.AfterClosingOverlay();

        activeWindow = null;
        activeWindowTab = null;
        activeWindowOverlay = null;
    }
}
