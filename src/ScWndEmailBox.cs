/*
 * One selectable inbox row: it shows an email's sender and subject and, when clicked, asks its
 * window to open that email.
 */
using UnityEngine;
using TMPro;

public class ScWndEmailBox : ScSelectableUI
{
    [Header("EMAIL BOX")]
    [SerializeField] private TextMeshProUGUI emailerNameText;
    [SerializeField] private TextMeshProUGUI subjectText;
    private ScEmailData emailData;
    private ScWndEmail wndEmail;


    /// <summary>
    /// Binding an email also activates the row. ScWndEmail relies on this after AfterClosing has
    /// hidden every row.
    /// </summary>
    public void UpdateEmailBox(ScEmailData emailDataToSet, ScWndEmail emailParentWnd)
    {
        emailData = emailDataToSet;
        emailerNameText.text = emailData.GetEmailerName();
        subjectText.text = emailData.GetEmailSubject();
        wndEmail = emailParentWnd;
        gameObject.SetActive(true);
    }

    public override void ClickAction()
    {
        // Passes itself along so the window can hide this row when the email is closed.
        wndEmail.OpenEmail(emailData, this);
    }

    public void CloseEmailBox()
    {
        gameObject.SetActive(false);
    }
}
