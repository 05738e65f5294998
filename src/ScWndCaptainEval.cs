/*
 * Shows a captain evaluation within a summary sequence. SetUpCaptnEval fills the level header and
 * the comment text, and fills as many reward boxes as exist. The button reads collect when any
 * reward is shown and close otherwise. Closing, by button or by back, accepts the evaluation's
 * attachments, closes the window, and reports to the summary controller after closing.
 */
using TMPro;
using UnityEngine;

public class ScWndCaptainEval : ScWindowBhvr
{
    [SerializeField] private ScCaptainLevelHeader captnLevelHeader;
    [SerializeField] private TextMeshProUGUI reviewComment;
    [SerializeField] private ScItemBox[] rewardBoxes;
    [SerializeField] private GameObject rewardPanel;

    [SerializeField] private TextMeshProUGUI btnText;
    [SerializeField] private ScSelectableUI btnSubmit;
    /// <summary>
    /// Localization keys for the button's two captions.
    /// </summary>
    [SerializeField] private string btnCollectKey;
    [SerializeField] private string btnCloseKey;

    private ScSummaryController summaryController;
    private ScCaptainEvalData reviewData;

    public void SetUpCaptnEval(ScCaptainEvalData reviewDataToSet, int startingCaptnLv, ScSummaryController summary)
    {
        summaryController = summary;
        captnLevelHeader.SetUpCaptainLevelHeader(startingCaptnLv);

        reviewData = reviewDataToSet;
        string captnEvalText = reviewData.GetCaptainEvalText();
        // Smart names in the evaluation text are replaced before it is displayed.
        captnEvalText = ScUIManager.Instance.ReplaceSmartNames(captnEvalText);
        reviewComment.text = captnEvalText;

        ScItemAmount[] rewards = reviewData.GetCaptnEvalRewards();
        TurnOffRewardBoxes();
        // Counts filled boxes. Rewards beyond the box count are dropped: with 5 rewards and 3
        // boxes, only the first three are shown.
        int count = 0;
        if (rewards != null && rewards.Length > 0)
        {
            for (int i = 0; i < rewards.Length; i++)
            {
                if (count < rewardBoxes.Length)
                {
                    rewardBoxes[count].SetUpItemBox(rewards[i].GetItemData(), rewards[i].GetAmount());
                    count++;
                }
            }
        }

        // With null, empty or unplaceable rewards, count stays 0 and the panel is hidden.
        rewardPanel.SetActive(count > 0);

        // activeSelf reflects the flag just set, so the caption matches count > 0.
        if (rewardPanel.activeSelf)
        {
            btnText.text = ScLocalizationManager.Instance.GetUIText(btnCollectKey).InterfaceText;
        }
        else
        {
            btnText.text = ScLocalizationManager.Instance.GetUIText(btnCloseKey).InterfaceText;
        }
    }

    public override void SetFirstSelection()
    {
        ScInputManager.Instance.SetSelectable(btnSubmit);
        base.SetFirstSelection();
    }

    public void TurnOffRewardBoxes()
    {
        for (int i = 0; i < rewardBoxes.Length; i++)
        {
            rewardBoxes[i].DisableItemBox();
        }
    }

    public override void GoBackOrClose()
    {
        // Back does not cancel; it takes the same path, so attachments are accepted either way.
        CloseEvalWindow();
    }

    public void CloseEvalWindow()
    {
        reviewData.AcceptEvalAttachments();
        CloseSelf();
    }

    public override void AfterClosing()
    {
        base.AfterClosing();
        summaryController.CaptainEvalClosed();
    }
}
