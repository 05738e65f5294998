/*
 * Shows one calendar cell that knows its own date and holds at most one event per icon slot: slot
 * 0 for birthdays, slot 1 for locations, slot 2 for events, custom entries and unknown types. The
 * window clears and adds events each quarter and calls RefreshDateBox with today's date. That call
 * highlights today, drops location and custom events on today and earlier days, and redraws the
 * location icon. Being today or being selected pushes the cell's event array to the shared details
 * panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndCalendarDay : ScSelectableUI
{
    [SerializeField] private TextMeshProUGUI dateText;
    [SerializeField] private ScWndCalendarDayDetails calendarDetails;
    [SerializeField] private Image[] eventIcons;

    /// <summary>
    /// Parallel to eventIcons, index for index; a null slot means no event in that slot.
    /// </summary>
    private ScCalendarEventSave[] calEvents;
    private ScLocationManager locManager;
    private int date;

    public void SetUpDay()
    {
        // The third child gets date 3. This must run before ClearEvents or AddCalendarEvent,
        // because calEvents is allocated here.
        date = transform.GetSiblingIndex() + 1;
        dateText.text = date.ToString();

        calEvents = new ScCalendarEventSave[eventIcons.Length];
        locManager = ScGameManager.Instance.GetLocationManager();
    }

    public void ClearEvents()
    {
        for (int i = 0; i < calEvents.Length;i++)
        {
            calEvents[i] = null;
            eventIcons[i].gameObject.SetActive(false);
        }
    }

    public void RefreshDateBox(int curDate)
    {
        if (date == curDate)
        {
            SetActiveDay();
        }
        else
        {
            SetRegularDateBox();
        }

        // The comparison includes today: with date 5 and curDate 5, location and custom events are
        // removed.
        if (date <= curDate)
        {
            RemovePastEvents();
        }

        // Only slot 1 is redrawn here, so a location icon re-reads its sprite from the location
        // save on every refresh.
        if (calEvents[1] != null && calEvents[1].dataID != string.Empty)
        {
            SetEventSprite(calEvents[1]);
        }
    }

    private void SetActiveDay()
    {
        // Today's cell both takes focus and fills the details panel.
        FocusSelectable(true);
        UpdateDayDetails();
    }

    private void SetRegularDateBox()
    {
        FocusSelectable(false);
    }

    public void AddCalendarEvent(ScCalendarEventSave eventToAdd)
    {
        int calEventIndex = 0;

        // decide index in event image display
        switch (eventToAdd.eventType)
        {
            case CalendarEventType.Birthday:
                calEventIndex = 0;
                break;
            case CalendarEventType.Location:
                calEventIndex = 1;
                break;
            case CalendarEventType.Event:
                calEventIndex = 2;
                break;
            case CalendarEventType.Custom:
                calEventIndex = 2;
                break;
            default:
                calEventIndex = 2;
                Debug.LogWarning("K: You have not set an event index for this type of event on the calendar. Defaulting to event icon index 2.");
                break;
        }

        // if we do not have an event, or event is not the same one being added (update)
        if (calEvents[calEventIndex] == null || calEvents[calEventIndex].dataID != eventToAdd.dataID)
        {
            if (eventIcons[calEventIndex].gameObject.activeSelf)
            {
                Debug.LogWarning("K: We have two conflicting events on the calendar: " + eventToAdd.eventType.ToString() + " date: " + dateText.text + " quarter: " + eventToAdd.eventQuarter + " " + eventToAdd.dataID + " " + calEvents[calEventIndex].dataID);
            }            

            // set the event & display
            calEvents[calEventIndex] = eventToAdd;
            SetEventSprite(calEvents[calEventIndex]);
        }
    }

    /// <summary>
    /// Writes to the same slot that AddCalendarEvent chose for the type; unknown types change no
    /// icon.
    /// </summary>
    public void SetEventSprite(ScCalendarEventSave calendarEvent)
    {
        // set day data
        switch (calendarEvent.eventType)
        {
            case CalendarEventType.Birthday:
                eventIcons[0].sprite = calendarEvent.npcDataRef.GetPortrait(NPCPortrait.Neutral);
                eventIcons[0].gameObject.SetActive(true);
                break;
            case CalendarEventType.Location:
                ScLocationSave location = locManager.GetLocationSave(calendarEvent.locationDataRef);
                eventIcons[1].sprite = location.GetLocationSprite();
                eventIcons[1].gameObject.SetActive(true);                
                break;
            case CalendarEventType.Event:
                eventIcons[2].sprite = calendarEvent.eventDataRef.GetEventSprite();
                eventIcons[2].gameObject.SetActive(true);
                break;
            case CalendarEventType.Custom:
                eventIcons[2].sprite = calendarEvent.customEventRef.GetCalendarEventSprite();
                eventIcons[2].gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only location and custom entries are cleared, so birthdays and Event entries stay visible on
    /// past days.
    /// </summary>
    public void RemovePastEvents()
    {
        for (int i = 0; i < calEvents.Length; i++) 
        {
            if (calEvents[i] != null) // cut off all moving object calendar events
            {
                if (calEvents[i].eventType == CalendarEventType.Location || calEvents[i].eventType == CalendarEventType.Custom)
                {
                    eventIcons[i].gameObject.SetActive(false);
                    calEvents[i] = null;
                }

            }
        }
    }

    /// <summary>
    /// Selecting the cell through input updates the details panel before the base selection runs.
    /// </summary>
    protected override void SelectUI()
    {
        UpdateDayDetails();
        base.SelectUI();
    }

    public void UpdateDayDetails()
    {
        // The array itself is passed, so the panel reads slot i as row i.
        calendarDetails.UpdateDetails(calEvents);
    }
}
