using STA.Dialogue;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// First add the email to the database, this is the source of truth.
/// Go to email desk to open.
/// 
/// Email functionality is a simple save system adding more emails to delay and popup on each day.
///  
/// Emails could also eventually be replied to.
/// </summary>
public class ScEmailManager : MonoBehaviour, IManager
{
    [SerializeField] private List<ScEmailSave> emailSaveList = new List<ScEmailSave>();

    [SerializeField] private ScSaveIDDatabase emailDatabase;

    private Dictionary<string, ScEmailData> emailDictionary = new Dictionary<string, ScEmailData>();
    private ScEmailDesk emailDesk;

    public Dictionary<string, ScEmailData> GetEmailDictionary()
    {
        return emailDictionary;
    }

    public void SetUpManager()
    {
        BuildEmailDatabase();
    }

    public List<ScEmailSave> GetEmailsSave()
    {
        return emailSaveList;
    }

    //put all the email data into a dictionary with their save IDs
    private void BuildEmailDatabase()
    {
        List<ScSaveIDData> emailData = emailDatabase.GetAllData();

        for (int i = 0; i < emailData.Count; i++)
        {
            ScEmailData emailD = (ScEmailData)emailData[i];
            // Dictionary.Add throws on a duplicate saveID. The cast throws if the database holds
            // anything other than email data.
            emailDictionary.Add(emailD.saveID, emailD);
        }
    }

    public List<ScEmailData> GetActiveEmails()
    {
        List<ScEmailData> emails = new List<ScEmailData>();
        
        for (int i = 0; i < emailSaveList.Count; i++)
        {
            if (emailSaveList[i].IsEmailActive())
            {
                emails.Add(emailSaveList[i].emailData);
            }
        }

        return emails;
    }

    //set up email data for game load, activate email if ready
    public IEnumerator LoadSave(ScPlayerSave playerSave)
    {
        // The list is replaced by the save's own list, so later adds and removals change the save
        // object directly.
        emailSaveList = playerSave.GetEmailsSave();
        for (int i = 0; i < emailSaveList.Count; i++)
        {
            // emailData is not serialized, so it must be reattached after loading. An unknown ID
            // leaves it null and logs an error.
            emailSaveList[i].SetEmailDataOnSave(GetEmailData(emailSaveList[i].GetEmailID()));//trying to fix missing scriptableObject reference
            ActivateEmailIfReady(emailSaveList[i]);
        }
        yield return null;
    }

    //get EmailData from scriptableObject
    private ScEmailData GetEmailData(string emailID)
    {
        if (emailDictionary.ContainsKey(emailID))
        {
            return emailDictionary[emailID];
        }
        Debug.LogError("A email save exists that is missing email data. Make sure the matching email data file exists: " + emailID);

        return null;
    }

    /// <summary>
    /// determines if an email becomes active after advancing to the next day.
    /// automatically called by endOfDayManager.
    /// </summary>
    public IEnumerator AdvanceDayEmails(int advanceDays)
    {
        for (int i = 0; i < emailSaveList.Count; i++)
        {
            // Every save counts down by advanceDays. Emails that are already active are set up
            // again and switch the notification back on.
            emailSaveList[i].AdvanceDay(advanceDays);
            ActivateEmailIfReady(emailSaveList[i]);
        }
        yield return null;
    }

    public void AddEmail(ScEmailData emailData)
    {
        ScEmailSave sSave = new ScEmailSave(emailData);
        emailSaveList.Add(sSave);
        ActivateEmailIfReady(sSave);
    }

    // if the day is 0 it is ready, otherwise not ready.
    private void ActivateEmailIfReady(ScEmailSave emailSave)
    {
        // A countdown can go negative; any value at or below zero counts as active.
        if (emailSave.IsEmailActive())
        {
            emailSave.emailData.SetUpEmailData();
            // The desk may not be registered yet, in which case no notification is shown.
            if (emailDesk != null)
            {
                emailDesk.EmailNotificationOn();
            } 
        }        
    }

    public void RemoveEmail(ScEmailData emailData)
    {
        // Attachments are granted before the save is removed, so removing an email always hands
        // over its items.
        emailData.AcceptEmailAttachments();
        for (int i = 0; i < emailSaveList.Count; i++)
        {
            if (emailData.saveID == emailSaveList[i].GetEmailID())
            {
                // Only the first save with a matching ID is removed, and the loop stops right
                // after the removal.
                emailSaveList.Remove(emailSaveList[i]);
                break;
            }
        }

        // The notification stays on while any remaining email is active.
        for (int i = 0; i < emailSaveList.Count; i++)
        {
            if (emailSaveList[i].IsEmailActive())
            {
                return;
            }
        }

        // SetEmailDeskRef must have been called before this point is reached.
        emailDesk.EmailNotificationOff();
    }

    public void SetEmailDeskRef(ScEmailDesk deskRef)
    {
        emailDesk = deskRef;
    }
}
