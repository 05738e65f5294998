/*
 * Fills a details panel with one row per event slot from a calendar day's slot array. Row i shows
 * the icon and text for event i according to its type, or is hidden when that slot is empty.
 * SetUpCalendarDayDetails must run first, because location rows look up their save through the
 * location manager.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndCalendarDayDetails : MonoBehaviour
{
    /// <summary>
    /// Three parallel arrays indexed by slot; the array passed in must have at least as many
    /// entries as eventIcons.
    /// </summary>
    [SerializeField] private GameObject[] eventObjs;
    [SerializeField] private Image[] eventIcons;
    [SerializeField] private TextMeshProUGUI[] eventDescriptions;

    private ScLocationManager locManager;

    public void SetUpCalendarDayDetails()
    {
        locManager = ScGameManager.Instance.GetLocationManager();
    }

    public void UpdateDetails(ScCalendarEventSave[] eventsToSet)
    {
        // The loop is bounded by eventIcons, not by the incoming array's length.
        for (int i = 0; i < eventIcons.Length; i++)
        {
            if (eventsToSet[i] != null)
            {
                // check event and display info
                switch (eventsToSet[i].eventType)
                {
                    case CalendarEventType.Birthday:
                        eventIcons[i].sprite = eventsToSet[i].npcDataRef.GetPortrait(NPCPortrait.Neutral);
                        eventDescriptions[i].text = eventsToSet[i].npcDataRef.GetBirthdayAnnouncement();
                        break;
                    case CalendarEventType.Location:
                        // The location's sprite and calendar text come from its save, looked up by
                        // reference.
                        ScLocationSave location = locManager.GetLocationSave(eventsToSet[i].locationDataRef);
                        eventIcons[i].sprite = location.GetLocationSprite();
                        eventDescriptions[i].text = location.GetLocationCalendar();
                        break;
                    case CalendarEventType.Event:
                        eventIcons[i].sprite = eventsToSet[i].eventDataRef.GetEventSprite();
                        eventDescriptions[i].text = eventsToSet[i].eventDataRef.GetEventDescription();
                        break;
                    case CalendarEventType.Custom:
                        eventIcons[i].sprite = eventsToSet[i].customEventRef.GetCalendarEventSprite();
                        eventDescriptions[i].text = eventsToSet[i].customEventRef.GetCalendarEventDescript();
                        break;
                    default:
                        ClearDetails(i);
                        break;
                }

                // The row is switched on after its contents are written.
                eventObjs[i].SetActive(true);
            }
            else
            {
                // Hidden rows keep their old sprite and text; they are only deactivated.
                ClearDetails(i);
            }
        }

    }

    public void ClearDetails(int index)
    {
        eventObjs[index].SetActive(false);
    }

}
