/*
 * Holds the saved date and the calendar events. customEvents keeps the location and custom events
 * across saves. allEvents is the in-memory list of every event, refilled on load from customEvents
 * and then grown by each Add call. ScCalendar writes the date through UpdateDateAndYear before
 * calling RemovePastEvents, which compares events against that stored date.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ScCalendarSave
{
    int date = 1;
    int quarter = 1;
    int year = 1;

    List<ScCalendarEventSave> customEvents = new List<ScCalendarEventSave>();
    /// <summary>
    /// Empty after loading until RelinkCalendarCustomEventData copies customEvents into it.
    /// </summary>
    [NonSerialized] List<ScCalendarEventSave> allEvents = new List<ScCalendarEventSave>();

    public int GetYear()
    {
        return year;
    }

    public int GetQuarter()
    {
        return quarter;
    }

    public int GetDate()
    {
        return date;
    }


    # region Constructors
    [Newtonsoft.Json.JsonConstructor]
    ScCalendarSave()
    {

    }

     public ScCalendarSave(int newDate, int newQuarter, int newYear)
    {
        UpdateDateAndYear(newDate, newQuarter, newYear);
    }

    public void UpdateDateAndYear(int newDate, int newQuarter, int newYear)
    {
        date = newDate;
        quarter = newQuarter;
        year = newYear;
    }

    #endregion



    # region Events
    public void RelinkCalendarCustomEventData(ScCalendar calendar)
    {
        ScLocationManager locationManager =  ScGameManager.Instance.GetLocationManager();

        // Walks customEvents and restores each reference by save ID. An entry of any other type is
        // still added to allEvents but gets no reference.
        for(int i = customEvents.Count - 1; i > -1; i--)
        {
            ScCalendarEventSave customEvent = customEvents[i];

            switch (customEvents[i].eventType)
            {
                case CalendarEventType.Location:
                    customEvent.locationDataRef = locationManager.GetLocationData(customEvent.dataID);
                    break;
                case CalendarEventType.Custom:
                    customEvent.customEventRef = calendar.GetCalEventData(customEvent.dataID);

                    break;
                default:
                    Debug.LogWarning("K: A calendar event that was not for location was saved. Need to set up this type to work properly. Will fail on this load, the event will not be shown.");
                    break;
            }
            allEvents.Add(customEvents[i]);
        }
    }

    # endregion Events

    #region AddEvents

    /// <summary>
    /// Returns the first match by save ID; ScCalendar treats a non-null result as a duplicate and
    /// skips the add.
    /// </summary>
    public ScCalendarEventSave GetCalendarEvent(string dataID)
    {
        for(int i = 0; i < allEvents.Count; i++)
        {
            if (allEvents[i].dataID == dataID)
                return allEvents[i];
        }
        return null;
    }

    public void AddCalendarEvent(ScCalendarEventSave calendarEventToAdd)
    {
        allEvents.Add(calendarEventToAdd);
    }

    /// <summary>
    /// Added to both lists, so the event is shown now and also kept in the save.
    /// </summary>
    public void AddCalendarCustomEvent(ScCalendarEventSave calendarEventToAdd)
    {
        allEvents.Add(calendarEventToAdd);
        customEvents.Add(calendarEventToAdd);
    }
    #endregion AddEvents

    # region CheckIfEvent
    public List<ScCalendarEventSave> GetCalendarEventsForQuarter(int quarterToLoad)
    {
        List<ScCalendarEventSave> arrivalEventsForQuarter = new List<ScCalendarEventSave>();
        for(int i = 0; i < allEvents.Count; i++)
        {
            if (allEvents[i].eventQuarter == quarterToLoad)
                arrivalEventsForQuarter.Add(allEvents[i]);
        }
        return arrivalEventsForQuarter;
    }
    #endregion CheckIfEventOnDate

    #region EventCleanup

    public void RemovePastEvents()
    {
        for (int i = customEvents.Count - 1; i > -1; i--)
        {
            ScCalendarEventSave tempRemoveEvent = null;
            // Removes a location or custom event when its quarter is the current one and its day
            // is today or earlier. Example: at quarter 2 day 10, an event on quarter 2 day 10 is
            // removed and one on quarter 3 day 1 stays. Birthdays and story events are never
            // removed here.
            if (customEvents[i].eventQuarter == quarter && customEvents[i].eventDate <= date)
            {
                tempRemoveEvent = customEvents[i];
            }
            if (tempRemoveEvent != null)
            {
                allEvents.Remove(tempRemoveEvent);
                customEvents.Remove(tempRemoveEvent);
            }
        }
    }
    #endregion EventCleanup


}
