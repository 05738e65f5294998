/*
 * Runs a calendar window whose day cells are the children of one container, one cell per date in
 * sibling order. SetUpWindow collects and initializes the cells once. Each BeforeOpening reloads
 * every event only when the calendar's quarter differs from the last one loaded, then marks
 * today's cell and refreshes every cell against today's date. Today's cell becomes the first input
 * selection. Events are placed by date, so date N lands in the Nth child.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ScWndCalendar : ScWindowBhvr
{
    [Header("WND CALENDAR")]
    [SerializeField] private ScDateHeader dateHeader;
    [SerializeField] private Transform daysContainer;
    [SerializeField] private ScWndCalendarDayDetails calendarDayDetails;

    private ScCalendar calendar;
    private List<ScWndCalendarDay> days = new List<ScWndCalendarDay>();
    private ScWndCalendarDay curDay;
    /// <summary>
    /// Quarter whose events are loaded into the cells; reset to 0 in SetUpWindow so the first
    /// BeforeOpening reloads, unless the calendar itself reports quarter 0.
    /// </summary>
    private int quarterSetUp = 0;

    public override void SetUpWindow()
    {
        calendarDayDetails.SetUpCalendarDayDetails();
        calendar = ScGameManager.Instance.GetCalendarManager();

        // The list is filled in child order, so index i holds the cell for date i+1, matching the
        // date each cell takes from its own sibling index.
        for (int i = 0; i < daysContainer.childCount; i++)
        {
            ScWndCalendarDay day = daysContainer.GetChild(i).GetComponent<ScWndCalendarDay>();
            days.Add(day);
            day.SetUpDay();
        }

        quarterSetUp = 0;

        base.SetUpWindow();
    }

    public override void BeforeOpening()
    {
        if (quarterSetUp != calendar.GetQuarterInternal())
        {
            UpdateAllEvents();
        }

        UpdateDate(calendar.GetDateInternal());

        base.BeforeOpening();
    }

    public override void SetFirstSelection()
    {
        ScInputManager.Instance.SetSelectable(curDay);
        base.SetFirstSelection();
    }

    public void UpdateDate(int todaysDate)
    {
        dateHeader.UpdateDateTodayInternal();
        // Example: todaysDate 5 selects days[4]. A date larger than the cell count keeps the
        // previous curDay, which SetFirstSelection then uses.
        if (todaysDate <= daysContainer.childCount)
        {
            curDay = days[todaysDate-1];
        }

        // Every cell compares itself with today; cells on or before today drop their location and
        // custom events during this pass.
        for (int i = 0; i < days.Count; i++)
        {
            days[i].RefreshDateBox(todaysDate);
        }
    }

    public void UpdateAllEvents()
    {
        List<ScCalendarEventSave> events = calendar.GetQuarterEvents();

        // Cells are emptied first so that events from the previous quarter do not linger next to
        // the new ones.
        for (int i = 0; i < days.Count; i++)
        {
            days[i].ClearEvents();
        }

        for (int i = 0; i < events.Count; i++)
        {
            AddEventToCalendar(events[i]);
        }

        quarterSetUp = calendar.GetQuarterInternal();
    }

    public void AddEventToCalendar(ScCalendarEventSave calEvent)
    {
        // eventDate 1 goes to days[0]. Out-of-range dates are skipped, and the warning stays
        // silent while no cells exist yet.
        if (calEvent.eventDate <= days.Count)
        {
            days[(int)calEvent.eventDate - 1].AddCalendarEvent(calEvent);
        }
        else
        {
            if (days.Count > 0)
                Debug.LogWarning("K: You are trying to set up an event for a date that does not exist: " + calEvent.eventDate);
        }
    }
}
