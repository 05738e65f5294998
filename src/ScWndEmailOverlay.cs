using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Overlay that shows one email with its sender, subject, body and up to rewardBoxes.Length
/// attachments. Its button reads collect or close.
/// </summary>
public class ScWndEmailOverlay : ScWindowBhvrOverlay
{

    [Header("EMAIL DETAILS")]
    [SerializeField]
    ScWndEmail wndEmail; //Window that is currently open
    [SerializeField]
    Image emailerImage; //Who is sending the email
    [SerializeField]
    TextMeshProUGUI emailerNameText; //the name of the emailer
    [SerializeField]
    TextMeshProUGUI subjectText; //the subject text of the email
    [SerializeField]
    TextMeshProUGUI bodyText; //what the email actually says
    [SerializeField]
    ScItemBox[] rewardBoxes; //reward panel objects
    [SerializeField]
    GameObject rewardPanel; //the object being shown for rewards
    [SerializeField]
    TextMeshProUGUI btnText; //the text reading out collect or close
    [SerializeField]
    ScSelectableUI btnSubmit; //the button to either collect or close
    [SerializeField]
    string btnCollectKey; //key for collect submit button
    [SerializeField]
    string btnCloseKey; //key for close submit button
    string btnCollectText; //the actual string for collect submit
    string btnCloseText; //the actual string for cloase submit

    ScEmailData emailData; //reference to email data

    public override void SetUpWindowOverlay()
    {
        // Both button labels are looked up once here. UpdateEmailDetails only copies them, so this
        // must run first or the button text stays null.
        btnCollectText = ScLocalizationManager.Instance.GetUIText(btnCollectKey).InterfaceText;
        btnCloseText = ScLocalizationManager.Instance.GetUIText(btnCloseKey).InterfaceText;
        base.SetUpWindowOverlay();
    }

    //this updates all the email details and assigns them for viewing
    public void UpdateEmailDetails(ScEmailData emailDataToSet)
    {
        emailData = emailDataToSet;
        emailerImage.sprite = emailData.GetEmailer();
        emailerNameText.text = emailData.GetEmailerName();
        subjectText.text = emailData.GetEmailSubject();
        bodyText.text = emailData.GetEmailBodyText();


        ScItemAmount[] emailRewards = emailData.GetEmailAttachments();
        // Clears boxes left over from the previously shown email before any are filled.
        TurnOffRewardBoxes();
        int itemBoxesActive = 0;
        if(emailRewards != null && emailRewards.Length > 0)
        {
            for (int i = 0; i < emailRewards.Length; i++)
            {
                // Attachments beyond the number of reward boxes are not shown. With 3 boxes and 5
                // attachments, only the first 3 appear.
                if (itemBoxesActive < rewardBoxes.Length)
                {
                    rewardBoxes[itemBoxesActive].SetUpItemBox(emailRewards[i].GetItemData(), emailRewards[i].GetAmount());
                    itemBoxesActive++;
                }
            }
        }

        rewardPanel.SetActive(itemBoxesActive > 0);

        // activeSelf reflects the SetActive call just above, so the label is "collect" exactly
        // when at least one reward box was filled.
        if(rewardPanel.activeSelf)
        {
            btnText.text = btnCollectText;
        }
        else
        {
            btnText.text = btnCloseText;
        }
    }

    //resets all the reward boxes to off
    public void TurnOffRewardBoxes()
    {
        for (int i = 0; i < rewardBoxes.Length; i++)
        {
            rewardBoxes[i].DisableItemBox();
        }
    }

    public override void GoBackOrClose()
    {
        CloseEmail();
    }

    //used to call the forwarded action to close the window window
    public void CloseEmail()
    {
        // Passes the email last given to UpdateEmailDetails. This is null if none was ever shown.
        wndEmail.CloseEmail(emailData);
    }

    public override void SetFirstSelectionOverlay()
    {
        ScInputManager.Instance.SetSelectable(btnSubmit);
    }

}
