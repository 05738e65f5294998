/*
 * Runs the settings window with three tabs, main, graphics and rebind, of which one is active at a
 * time. All tabs are set up with the window. Opening always lands on the main tab with its scroll
 * reset, and going back from graphics or rebind returns to main before the window closes. Closing
 * saves all three tabs, whichever was shown. The main tab can also ask for the whole window to
 * close at the next selection pass.
 */
using UnityEngine;

public class ScWndSettings : ScWindowBhvr
{
    [Header("WND SETTINGS")]
    [SerializeField] private ScWndSettingsTabMain tabMain;
    [SerializeField] private ScWndSettingsTabGraphics tabGraphics;
    [SerializeField] private ScWndSettingsTabRebind tabRebind;
    [SerializeField] private ScInputHint[] tabHints;

    public override void SetUpWindow()
    {
        tabMain.SetUpTabWindow();
        tabGraphics.SetUpTabWindow();
        tabRebind.SetUpTabWindow();
        base.SetUpWindow();
    }

    public override void BeforeOpening()
    {
        OpenTabSettingsMain();
        tabMain.ResetScrollSmart();
        base.BeforeOpening();
    }

    public override void SetFirstSelection()
    {
        // When the main tab reports it should close after an overlay, the window closes instead of
        // restoring a selection.
        if(tabMain.CloseAfterOverlay())
        {
            CloseSelf();
        }
        else
        {
            // A selection is set only while windowOpen is true, taken from the active tab or from
            // the window default if no tab is active.
            if (windowOpen)
            {
                ScSelectableUI firstSelect = defaultFirstSelect;
                if (tabMain.gameObject.activeSelf)
                {
                    firstSelect = tabMain.GetFirstSelectionTab();
                }
                else if (tabGraphics.gameObject.activeSelf)
                {
                    firstSelect = tabGraphics.GetFirstSelectionTab();
                }
                else if (tabRebind.gameObject.activeSelf)
                {
                    firstSelect = tabRebind.GetFirstSelectionTab();
                }
                ScInputManager.Instance.SetSelectable(firstSelect);
                base.SetFirstSelection();
            }
        }
    }

    public void OpenTabSettingsMain()
    {
        tabMain.ResetTabWindow();
        tabMain.gameObject.SetActive(true);
        tabGraphics.gameObject.SetActive(false);
        tabRebind.gameObject.SetActive(false);
        SetFirstSelection();
    }

    public void OpenTabSettingsGraphics()
    {
        tabMain.gameObject.SetActive(false);
        tabGraphics.ResetTabWindow();
        tabGraphics.gameObject.SetActive(true);
        tabRebind.gameObject.SetActive(false);
        SetFirstSelection();
    }

    public void OpenTabSettingsRebind()
    {
        tabMain.gameObject.SetActive(false);
        tabGraphics.gameObject.SetActive(false);
        tabRebind.ResetTabWindow();
        tabRebind.gameObject.SetActive(true);
        SetFirstSelection();
    }

    public void RefreshTabs()
    {
        // Each tab hint rechecks its display against the input type currently active in the input
        // manager.
        for(int x = 0; x < tabHints.Length; x++)
        {
            tabHints[x].InputChangeCheckHints(ScInputManager.Instance.GetActiveInputType());
        }
    }

    public override void GoBackOrClose()
    {
        if(tabRebind.gameObject.activeSelf || tabGraphics.gameObject.activeSelf)
        {
            OpenTabSettingsMain();
        }
        else
        {
            base.GoBackOrClose();
        }
    }

    public override void BeforeClosing()
    {
        tabMain.SaveSettingChanges();
        tabGraphics.SaveSettingChanges();
        tabRebind.SaveSettingChanges();
        base.BeforeClosing();
    }
}
