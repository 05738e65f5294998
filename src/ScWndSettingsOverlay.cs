using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Cinemachine;

/// <summary>
/// Settings overlay with three tabs. Exactly one tab is active at a time, and the active tab
/// decides the first selection and what going back does.
/// </summary>
public class ScWndSettingsOverlay : ScWindowBhvrOverlay
{
    [Header("WND SETTINGS")]
    [SerializeField] private GameObject      darkOverlay;
    [SerializeField] private ScWndSettingsTabMain        tabMain;
    [SerializeField] private ScWndSettingsTabGraphics    tabGraphics;
    [SerializeField] private ScWndSettingsTabRebind      tabRebind;



    public override void SetUpWindowOverlay()
    {
        tabMain.SetUpTabWindow();
        tabGraphics.SetUpTabWindow();
        tabRebind.SetUpTabWindow();
        base.SetUpWindowOverlay();
    }

    public override void BeforeOpeningOverlay()
    {
        // Opening always lands on the main tab, whichever tab was open at close. This call also
        // sets the first selection.
        OpenTabSettingsMain();
        tabMain.ResetScrollSmart();
        base.BeforeOpeningOverlay();
    }

    public override void AfterOpeningOverlay()
    {
        base.AfterOpeningOverlay();
        // The dark backdrop appears only after the base open finishes. AfterClosingOverlay hides
        // it again.
        darkOverlay.SetActive(true);
    }

    //w/ NavigateTabBetweenUIWindows, you select the last selected UI element of the tab reopened. Super nifty.
    //Because unlike guiSelectIteme in the old UI system, which just has a record of the last selected element (you carry it between other panels unintentionally)
    //With this new legit UI window system, you have to manage the selection by script yourself
    public override void SetFirstSelectionOverlay()
    {
        ScSelectableUI select = defaultFirstSelect; //If for some reason I have not properly categorized a panel into main settings, graphics, keyjoys...
        // Tabs are checked in the order main, graphics, rebind, and the first active one wins.
        if (tabMain.gameObject.activeSelf == true)
        {
            select = tabMain.GetFirstSelectionTab();
        }
        else if (tabGraphics.gameObject.activeSelf == true)
        {
            select = tabGraphics.GetFirstSelectionTab();
        }
        else if (tabRebind.gameObject.activeSelf == true)
        {
            select = tabRebind.GetFirstSelectionTab();
        }
        ScInputManager.Instance.SetSelectable(select);

        base.SetFirstSelectionOverlay(); // I don't think I am using it because it uses currentlySelected Object, and I cannot use that. (and I don't care as much if someone clicks around lol)
    }

    //Yeah, you don't need arguments its constant.

    public void OpenTabSettingsMain()
    {
        // Only the tab being opened is reset, and it is reset before it becomes active.
        tabMain.ResetTabWindow();
        tabMain.gameObject.SetActive(true);

        tabGraphics.gameObject.SetActive(false);
        tabRebind.gameObject.SetActive(false);

        // Must run after the SetActive calls, because the selection is picked from whichever tab
        // is active.
        SetFirstSelectionOverlay();
    }

    public void OpenTabSettingsGraphics()
    {
        tabMain.gameObject.SetActive(false);

        tabGraphics.ResetTabWindow();
        tabGraphics.gameObject.SetActive(true);

        tabRebind.gameObject.SetActive(false);

        SetFirstSelectionOverlay();
    }

    public void OpenTabSettingsRebind()
    {
        tabMain.gameObject.SetActive(false);

        tabGraphics.gameObject.SetActive(false);

        tabRebind.ResetTabWindow();
        tabRebind.gameObject.SetActive(true);

        SetFirstSelectionOverlay();
    }

    //w/ Before Closing Overlay, I don't think you really need it anymore, you just do normal close stuff in ScUIOverlayManager
    //Because scWindow overlay handles swapping selectables between "hidden" locations through the script cause its "innactive" until its open.
    
    //you renamed this because you don't want to feehl like you are going back a step from the main settings menu, just give a warning/spelling clarity.
    public override void GoBackOrClose()
    {
        // From graphics or rebind, back returns to the main tab. Only from the main tab does it
        // close the overlay.
        if(tabRebind.gameObject.activeSelf == true || tabGraphics.gameObject.activeSelf == true) //Back out of the tab, go back to main settings menu
        {
            OpenTabSettingsMain();
        }
        else //went back into the main settings menu
        {
            base.GoBackOrClose();
        }
    }

    public override void BeforeClosingOverlay()
    {
        //We dont care if the player closes the general menu, and leaves the tab open, we still save the settings (for use if the player comes back).
        tabMain.SaveSettingChanges();
        // All three tabs are saved whichever tab is showing, including ones the player never
        // opened.
        tabGraphics.SaveSettingChanges();
        tabRebind.SaveSettingChanges();
        base.BeforeClosingOverlay();
    }

    public override void AfterClosingOverlay()
    {
        base.AfterClosingOverlay();
        darkOverlay.SetActive(false);
    }

}
