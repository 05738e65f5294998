/*
 * Runs the inbox window using a growing pool of email box widgets. SetUpWindow seeds the pool with
 * the prebuilt boxes. Each opening fills boxes from the email manager's active list and
 * instantiates more when the pool is short. Opening an email shows a detail overlay, and closing
 * it removes the email and hides its box. AfterClosing hides every box, so the next opening starts
 * from a clean pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScWndEmail : ScWindowBhvr
{
    [SerializeField] private ScWndEmailBox[] emailBoxesPreBuilt;
    [SerializeField] private GameObject emailBoxPrefab;
    [SerializeField] private Transform emailBoxParent;
    [SerializeField] private GameObject emptyInboxOverlay;
    [SerializeField] private ScWndEmailOverlay emailDetails;
    private ScEmailManager emailManager;
    /// <summary>
    /// The pool only grows. Instantiated boxes stay in it and are reused on later openings.
    /// </summary>
    private List<ScWndEmailBox> availEmailBoxes = new List<ScWndEmailBox>();
    private List<ScEmailData> currentEmails;
    private ScWndEmailBox activeBox;

    public override void SetUpWindow()
    {
        emailManager = ScGameManager.Instance.GetEmailManager();
        for(int i = 0; i < emailBoxesPreBuilt.Length; i++)
        {
            availEmailBoxes.Add(emailBoxesPreBuilt[i]);
        }
        base.SetUpWindow();
    }

    public override void BeforeOpening()
    {
        currentEmails = emailManager.GetActiveEmails();
        if(currentEmails.Count > 0)
        {
            // Counts the emails still without a box. Example: 5 emails and 3 pooled boxes fill
            // emails 0 to 2, leaving 2. The loop below then runs with i = 2 and i = 1, giving
            // emails 3 and 4.
            int createBoxes = currentEmails.Count;
            for(int i = 0; i < availEmailBoxes.Count; i++)
            {
                if(currentEmails.Count > i)
                {
                    availEmailBoxes[i].UpdateEmailBox(currentEmails[i], this);
                    createBoxes--;
                }
            }
            if(createBoxes > 0)
            {
                for(int i = createBoxes; i > 0; i--)
                {
                    int indexOfCurrentEmail = currentEmails.Count - i;
                    ScWndEmailBox newlyMadeBox = Object.Instantiate<GameObject>(emailBoxPrefab, emailBoxParent, false).GetComponent<ScWndEmailBox>();
                    newlyMadeBox.UpdateEmailBox(currentEmails[indexOfCurrentEmail], this);
                    availEmailBoxes.Add(newlyMadeBox);
                }
            }
        }
        else
        {
            emptyInboxOverlay.SetActive(true);
        }
        base.BeforeOpening();
    }

    public override void SetFirstSelection()
    {
        // Forces the layout to rebuild now, so the boxes just activated have their positions
        // before one is selected.
        LayoutRebuilder.ForceRebuildLayoutImmediate(emailBoxParent as RectTransform);
        ScSelectableUI selection = defaultFirstSelect;
        // Selects the first active box, or defaultFirstSelect when no box is active, as with an
        // empty inbox.
        if(availEmailBoxes.Count > 0)
        {
            for(int i = 0; i < availEmailBoxes.Count; i++)
            {
                if(availEmailBoxes[i].gameObject.activeSelf)
                {
                    selection = availEmailBoxes[i];
                    break;
                }
            }
        }
        ScInputManager.Instance.SetSelectable(selection);
        base.SetFirstSelection();
    }

    public void OpenEmail(ScEmailData emailData, ScWndEmailBox currentEmailBox)
    {
        emailDetails.UpdateEmailDetails(emailData);
        // Remembered so that CloseEmail knows which box to hide.
        activeBox = currentEmailBox;
        emailData.EmailOpened();
        ScUIManager.Instance.OpenWindowOverlay(emailDetails);
    }

    /// <summary>
    /// The empty-inbox check reads currentEmails, the list fetched from GetActiveEmails when the
    /// window opened.
    /// </summary>
    public void CloseEmail(ScEmailData email)
    {
        emailManager.RemoveEmail(email);
        activeBox.CloseEmailBox();
        if(currentEmails.Count == 0)
        {
            emptyInboxOverlay.SetActive(true);
        }
        ScUIManager.Instance.CloseWindowOverlay(emailDetails);
    }

    /// <summary>
    /// Hides every pooled box and the empty overlay, so BeforeOpening only reactivates boxes that
    /// get an email.
    /// </summary>
    public override void AfterClosing()
    {
        for(int i = 0; i < availEmailBoxes.Count; i++)
        {
            availEmailBoxes[i].gameObject.SetActive(false);
        }
        emptyInboxOverlay.SetActive(false);
        base.AfterClosing();
    }
}
