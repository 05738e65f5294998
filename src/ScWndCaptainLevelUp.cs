/*
 * Announces a new captain level by showing its title. The selectable panel stays hidden from
 * before opening until the open animation ends, and is hidden again when closing starts. After
 * closing, the window notifies the summary controller. SetUpCaptainLevelUpWindow must run before
 * the window closes, so that the controller is set.
 */
using TMPro;
using UnityEngine;

public class ScWndCaptainLevelUp : ScWindowBhvr
{
    [SerializeField] private TextMeshProUGUI captainLvTitle;
    [SerializeField] private GameObject selectablePanel;
    private ScSummaryController summaryController;

    public void SetUpCaptainLevelUpWindow(int newCaptainLevel, ScSummaryController summaryControl)
    {
        summaryController = summaryControl;
        captainLvTitle.text = ScPlayerStats.Instance.GetCaptainTitle(newCaptainLevel);
    }

    #region OpenWindow
    public override void BeforeOpening()
    {
        base.BeforeOpening();
        selectablePanel.SetActive(false);
    }

    public override void SetFirstSelection()
    {
        ScInputManager.Instance.SetSelectable(defaultFirstSelect);
        base.SetFirstSelection();
    }

    public override void WindowOpenAnimationFinished()
    {
        selectablePanel.SetActive(true);
        base.WindowOpenAnimationFinished();
    }
    #endregion

    #region Close
    public override void BeforeClosing()
    {
        base.BeforeClosing();
        selectablePanel.SetActive(false);
    }

    public override void AfterClosing()
    {
        base.AfterClosing();
        summaryController.CaptainLevelUpWindowClosed();
    }
    #endregion
}
