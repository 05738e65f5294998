/*
 * Runs a captain window with four tabs: level, tally, achievements and settings. Each Open method
 * leaves exactly one tab active and then moves the input selection into it. Opening refreshes all
 * four tabs and the player model and always starts on the level tab. A help overlay takes the back
 * action while it is showing. After the window closes, a rename choice recorded by the settings
 * tab opens the matching naming window.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndCaptain : ScWindowBhvr
{
    [SerializeField] private ScWndCaptainTabLevel wndCaptnLevel;
    [SerializeField] private ScWndCaptainTabTally wndCaptnTally;
    [SerializeField] private ScWndCaptainTabAchieve wndCaptnAchieve;
    [SerializeField] private ScWndCaptainTabSettings wndCaptnSetting;

    [SerializeField] private ScWindowBhvrOverlay wndCaptnHelpOverlay;
    [SerializeField] private ScWndUIPlayer uiPlayerModel;

    /// <summary>
    /// Fetched in SetUpWindow and read on every BeforeOpening.
    /// </summary>
    private ScPlayerCustomize playerCustomize;

    public override void SetUpWindow()
    {
        base.SetUpWindow();
        playerCustomize = ScGameManager.Instance.GetPlayerCustomizationManager();
        wndCaptnSetting.SetUpTabWindow();
    }

    public override void BeforeOpening()
    {
        base.BeforeOpening();
        wndCaptnLevel.SetUpCaptainLevel();
        wndCaptnTally.RefreshTallyIndex();
        wndCaptnAchieve.RefreshAchievements();
        wndCaptnSetting.RefreshCaptainSettings();

        // The preview model is rebuilt on each opening from the swap colors, the saved
        // customization and UI mode, so changes made elsewhere appear.
        uiPlayerModel.SetColors(playerCustomize.GetSwapColors ());
        uiPlayerModel.SetUIPlayer(playerCustomize.GetPlayerCustomizationSave());
        uiPlayerModel.SetUIPlayerMode(true);

        // This goes through SetFirstSelection, which does nothing unless windowOpen is already
        // true.
        OpenCaptainLevel();
    }

    public override void SetFirstSelection()
    {
        // The guard keeps tab switches made before the window is open from moving the selection.
        if (windowOpen)
        {
            // Used as-is when no tab is active.
            ScSelectableUI selectToUse = defaultFirstSelect;
            if (wndCaptnLevel.gameObject.activeSelf)
            {
                selectToUse = wndCaptnLevel.GetFirstSelectionTab();
            }
            else if (wndCaptnTally.gameObject.activeSelf)
            {
                selectToUse = wndCaptnTally.GetFirstSelectionTab();
            }
            else if (wndCaptnAchieve.gameObject.activeSelf)
            {
                selectToUse = wndCaptnAchieve.GetFirstSelectionTab();
            }
            else if(wndCaptnSetting.gameObject.activeSelf)
            {
                selectToUse = wndCaptnSetting.GetFirstSelectionTab();
            }

            ScInputManager.Instance.SetSelectable(selectToUse);
            base.SetFirstSelection();
        }
    }

    public void OpenCaptainLevel()
    {
        wndCaptnTally.gameObject.SetActive(false);
        wndCaptnAchieve.gameObject.SetActive(false);
        wndCaptnLevel.gameObject.SetActive(true);
        wndCaptnSetting.gameObject.SetActive(false);
        SetFirstSelection();
    }

    public void OpenCaptainTally()
    {
        wndCaptnLevel.gameObject.SetActive(false);
        wndCaptnAchieve.gameObject.SetActive(false);
        wndCaptnTally.gameObject.SetActive(true);
        wndCaptnSetting.gameObject.SetActive(false);
        SetFirstSelection();
    }

    public void OpenCaptainAchievements()
    {
        wndCaptnLevel.gameObject.SetActive(false);
        wndCaptnTally.gameObject.SetActive(false);
        wndCaptnAchieve.gameObject.SetActive(true);
        wndCaptnSetting.gameObject.SetActive(false);
        SetFirstSelection();
    }

    public void OpenCaptainSettings()
    {
        wndCaptnLevel.gameObject.SetActive(false);
        wndCaptnTally.gameObject.SetActive(false);
        wndCaptnAchieve.gameObject.SetActive(false);
        wndCaptnSetting.gameObject.SetActive(true);
        SetFirstSelection();
    }

    public void OpenCaptainLvHelp()
    {
        ScUIManager.Instance.OpenWindowOverlay(wndCaptnHelpOverlay);
    }

    public void CloseCaptainLvHelp()
    {
        ScUIManager.Instance.CloseWindowOverlay(wndCaptnHelpOverlay);
    }

    /// <summary>
    /// While the overlay is showing, back only closes the overlay; a second back closes the window.
    /// </summary>
    public override void GoBackOrClose()
    {
        if (wndCaptnHelpOverlay.gameObject.activeSelf)
        {
            CloseCaptainLvHelp();
        }
        else
        {
            base.GoBackOrClose();
        }
    }

    /// <summary>
    /// renameOption is reset to None each time the window opens, so an ordinary close opens
    /// nothing. After a rename button, the option stays set for the close that button triggered.
    /// </summary>
    public override void AfterClosing()
    {
        base.AfterClosing();

        // base.AfterClosing runs first, so this window has finished closing before the naming
        // window opens.
        if (wndCaptnSetting.GetRenameOption() != CustomNames.None)
        {
            switch (wndCaptnSetting.GetRenameOption())
            {
                case CustomNames.Cat:
                    ScUIManager.Instance.OpenWindow(Window.namePet);
                    break;
                case CustomNames.Player:
                    ScUIManager.Instance.OpenWindow(Window.namePlayer);
                    break;
                case CustomNames.Ship:
                    ScUIManager.Instance.OpenWindow(Window.nameShip);
                    break;
                default:
                    break;
            }
        }
    }
}
