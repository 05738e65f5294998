/*
 * An editor-made calendar event asset with its sprite, an optional notification key, and a
 * description looked up in the localization table by its save ID, which has the calEvent_ prefix.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Calendar/New Custom Calendar Event")]
public class ScCalendarEventCustomData : ScSaveIDData
{
    [SerializeField] private Sprite calendarEventSprite;

    [Header("OPTIONAL")]
    [SerializeField] string notificationKey;

    public override string GetSaveIDPrefix()
    {
        return "calEvent_";
    }

    public Sprite GetCalendarEventSprite()
    {
        return calendarEventSprite;
    }

    public string GetCalendarEventDescript() { return ScLocalizationManager.Instance.GetUIText(saveID).InterfaceText; }

    public string GetNotificationKey() {  return notificationKey; }
}
