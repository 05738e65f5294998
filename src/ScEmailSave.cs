using Newtonsoft.Json;
using System;

[Serializable]
public class ScEmailSave
{
    private string emailID;
    private int daysLeftToWait;

    /// <summary>
    /// This is not serialized; ScEmailManager reattaches it by ID after a load.
    /// </summary>
    [NonSerialized] public ScEmailData emailData;

    /// <summary>
    /// Needed due to constructor with jsonconstructor attribute for loading save,
    /// Unity doesn't assume and parameterless constructor, this ensures it uses the constructor attribute.
    /// </summary>
    [JsonConstructor]
    private ScEmailSave() { }

    /// <summary>
    /// SaveManager.cs will add and modify saves after the constructor completes
    /// </summary>
    public ScEmailSave(ScEmailData emailDataToSet)
    {
        SetEmailDataOnSave(emailDataToSet);
        emailID = emailDataToSet.saveID;
        // A delay of 0 makes the email active as soon as it is added.
        daysLeftToWait = emailDataToSet.GetDelayByDays();
    }

    public void SetEmailDataOnSave(ScEmailData emailDataToSet)
    {
        emailData = emailDataToSet;
    }

    public void AdvanceDay(int advanceDays)
    {
        // The count can drop below zero; IsEmailActive treats anything at or below zero as active.
        daysLeftToWait -= advanceDays;
    }

    public string GetEmailID()
    {
        return emailID;
    }

    public ScEmailData GetEmailData()
    {
        return emailData;
    }

    public bool IsEmailActive()
    {
        return (daysLeftToWait <= 0);
    }
}
