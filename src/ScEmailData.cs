using TMPro;
using UnityEngine;

/// <summary>
/// Data used to process each email in player mailbox.
/// </summary>
[CreateAssetMenu(menuName = "STA/Email/New Email")]
public class ScEmailData : ScSaveIDData
{
    // ------------------------------ Unique Email Traits -------------------------

    [Header("EITHER NPC OR NON NPC")]
    [SerializeField] private ScNPCData npcEmailer;
    /// <summary>
    /// The expression is only used with npcEmailer, and only when nonNPCImage is empty.
    /// </summary>
    [SerializeField] private NPCPortrait expression;
    [SerializeField] private Sprite nonNPCImage;

    /// <summary>
    /// Set a number and this email will get queued and delivered later.  
    /// 0 is default to delivery immediately.
    /// </summary>
    [SerializeField] private int delayByDays = 0;

    [SerializeField] private ScQuestData[] questsToAdd;
    [SerializeField] private ScStoreItemData[] storeItemsToUnlock;

    /// <summary>
    /// The limit of four is not checked here; the whole array is attached.
    /// </summary>
    [Header("You can have up to 4 rewards attached")]
    [SerializeField] private ScItemAmount[] itemsToAttach;

    //unique email traits
    private ScEmailText emailText;
    private Sprite emailerImage;
    private string emailerName;
    private string bodyText;

    public int GetDelayByDays()
    {
        return delayByDays;
    }

    public override string GetSaveIDPrefix()
    {
        saveIDPrefix = "email_";
        return saveIDPrefix;
    }

    /// <summary>
    /// called right as player opens up this email to set up their text and image
    /// </summary>
    public void SetUpEmailData()
    {
        // emailText stays null until this runs, so the subject and body getters depend on this
        // call.
        emailText = ScLocalizationManager.Instance.GetEmailText(saveID);

        // A non-NPC image takes precedence, with the name coming from the localized text.
        // Otherwise npcEmailer must be set.
        if (nonNPCImage != null)
        {
            emailerImage = nonNPCImage;
            emailerName = emailText.EmailerName;
        }
        else
        {
            //set NPC
            emailerImage = npcEmailer.GetPortrait(expression);
            emailerName = npcEmailer.GetName();
        }
        bodyText = emailText.EmailBody;
    }

    public Sprite GetEmailer()
    {
        return emailerImage;
    }

    public string GetEmailerName()
    {
        return emailerName;
    }

    public string GetEmailSubject()
    {
        return emailText.EmailSubject;
    }

    public string GetEmailBodyText()
    {
        // Smart names are replaced each time the body is read; the stored text keeps the
        // placeholders.
        return ScUIManager.Instance.ReplaceSmartNames(bodyText);
    }

    public ScItemAmount[] GetEmailAttachments()
    {
        return itemsToAttach;
    }

    public void EmailOpened()
    {
        // The debug name is set first so the unlocker attributes the following quests and store
        // items to this email.
        ScContentUnlocker.Instance.SetDebugName(this.name);
        ScContentUnlocker.Instance.AddQuests(questsToAdd);
        ScContentUnlocker.Instance.UnlockStoreItems(storeItemsToUnlock, false);
    }

    /// <summary>
    /// Called after the player accepts any attachments on this email
    /// </summary>
    public void AcceptEmailAttachments()
    {
        ScContentUnlocker.Instance.SetDebugName(this.name);
        ScContentUnlocker.Instance.AddItems(itemsToAttach);
    }
}
