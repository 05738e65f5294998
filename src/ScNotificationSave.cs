/*
 * Saved record of one pending smart notification: its ID and the days still to wait before it may
 * play. After loading, the definition is reattached by ID, and IsNotificationActive combines the
 * countdown with the definition's scene rule.
 */
using Newtonsoft.Json;

[System.Serializable]
public class ScNotificationSave
{
    private string notificationID;
    private int daysLeftToWait;

    /// <summary>
    /// Kept out of serialization; LoadSave relinks it through SetNotificationDataOnSave.
    /// </summary>
    [System.NonSerialized]
    public ScNotificationSmartData notificationData;

    [JsonConstructorAttribute]
    private ScNotificationSave()
    {
        // This constructor is purely for the json system
    }

    public ScNotificationSave(ScNotificationSmartData notifyDataToSet)
    {
        SetNotificationDataOnSave(notifyDataToSet);

        notificationID = notifyDataToSet.saveID;
        daysLeftToWait = notifyDataToSet.GetDelayByDays();
    }

    public void SetNotificationDataOnSave(ScNotificationSmartData notifyDataToSet)
    {
        notificationData = notifyDataToSet;
    }

    public void AdvanceDay(int advanceDays)
    {
        daysLeftToWait -= advanceDays;
    }

    public string GetNotificationID()
    {
        return notificationID;
    }

    public ScNotificationSmartData GetNotificationData()
    {
        return notificationData;
    }

    public bool IsNotificationActive(string activeScene)
    {
        // A delay of 3 advanced by 2 leaves 1, not ready; one more day reaches 0, ready.
        bool readyToPlay = daysLeftToWait <= 0;

        string sceneToActivate = notificationData.GetSceneTrigger();

        // An empty trigger means any scene.
        bool sceneAllowed = (sceneToActivate == string.Empty) || (sceneToActivate == activeScene);

        return readyToPlay && sceneAllowed;
    }
}
