/*
 * Keeps the in-game date as a day within a quarter, a quarter within a year, and a year, and
 * derives the weekday from the day. When the time manager reports the day as already past, the
 * stored date has already rolled forward, so the Internal getters step back one day to report the
 * day still being played. Each date change goes through UpdateDate, which writes the date into the
 * ScCalendarSave, drops custom events whose day has come and, if asked, redraws the date labels.
 * Events from NPC birthdays, locations, story events and custom assets are added once per save ID,
 * and are drawn in the calendar window only when they fall in the current quarter. SetUpManager
 * must run before any method that uses the time or event manager, and SetUpManager or LoadSave
 * must supply the save before UpdateDate runs.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ScCalendar : MonoBehaviour, IManager
{
	[SerializeField] int year = 1;
	[Range(1, 28)]
	[SerializeField] int date = 1;
	[Range(1, 4)]
	[SerializeField] int quarter = 1;
	// Not sure if these variables will remain constant, making them public just in case
	[SerializeField] public int daysInQuarter = 28; // Changing the days in quarter will require hand updating previous saves
	/// <summary>
	/// Also read by ScNewDate to show the last day and quarter of the previous year.
	/// </summary>
	[SerializeField] public int quartersInYear = 4; // Changing the quarters in year will require hand updating previous saves

	/// <summary>
	/// Indexed by dayOfWeek, 0 to 6, to fill the weekday label.
	/// </summary>
	[SerializeField] string[] daysOfWeek = new string[7]; // alphabetical order

	int dayOfWeekOffset;
	/// <summary>
	/// Weekday from 0 to 6 in System.DayOfWeek order, where 0 is Sunday; UpdateDate recomputes it.
	/// </summary>
	[SerializeField] int dayOfWeek;
	[SerializeField] TextMeshProUGUI dateText;
	[SerializeField] TextMeshProUGUI quarterText;
	[SerializeField] TextMeshProUGUI dayOfWeekText;
	[SerializeField] ScWndCalendar calendarWnd;
	[SerializeField] ScCalendarSave calendarSave;
	[SerializeField] ScSaveIDDatabase calEventDatabase;


	ScTime timeManager;
	ScEventManager eventManager;

	public void SetUpManager()
    {
		timeManager = ScGameManager.Instance.GetTimeManager();
		eventManager = ScGameManager.Instance.GetEventManager();
		// Seeds the save from the Inspector starting date so that UpdateDate has a save to write
		// into.
		calendarSave = new ScCalendarSave(date, quarter, year);
		UpdateDate(true);
	}

	public IEnumerator LoadSave(ScPlayerSave loadData)
    {
		calendarSave = loadData.GetCalendarSave();
		date = calendarSave.GetDate();
		quarter = calendarSave.GetQuarter();
		year = calendarSave.GetYear();

		// Restores the non-serialized asset references and refills the save's in-memory event list
		// before the window refreshes its events.
		calendarSave.RelinkCalendarCustomEventData(this);
		calendarWnd.UpdateAllEvents();

		QuarterSetup(false);
		UpdateDate(true);

		// On a loaded Saturday, the day's notification is cancelled and then added again.
		if (GetDayOfWeek() == System.DayOfWeek.Saturday)
        {
			ScNotificationManager.Instance.CancelNotificationDay();
			ScNotificationManager.Instance.AddNotificationDay();
		}

		yield return null;
	}

	public ScCalendarSave GetCalendarSave()
    {
		// Syncs the save with the current fields first, so callers get the latest date.
		calendarSave.UpdateDateAndYear(date, quarter, year);
		return calendarSave;
    }

	public IEnumerator AdvanceCalendar(int days)
    {
		int advanceDaysAmount = days;

		// Example: asking for 1 day after the day has already rolled over leaves 0, so the date is
		// only recomputed and redrawn.
		if (timeManager.DayAlreadyPast())
        {
			advanceDaysAmount--; // When the day has already past, the calendar day has actually been advanced to the next day
		}

		AdvanceDay(advanceDaysAmount, true);
		yield return null;
    }

	public void AdvanceDay(int days, bool updateUI)
    {
		Vector3Int futureDate = GetFutureDate(days, false);
		bool newQuarter = false;
		// This is decided before the fields change. With date 27 and days 3, 30 > 28 flags a new
		// quarter, and GetFutureDate gives day 2 of the next quarter, or quarter 1 of the next
		// year from quarter 4.
		if (date + days > daysInQuarter)
        {
			newQuarter = true;
        }
		date = futureDate.x;
		quarter = futureDate.y;
		year = futureDate.z;

		if (newQuarter)
        {
			QuarterSetup(true);
		}

		UpdateDate(updateUI);
	}

	public void UpdateDate(bool updateUI)
    {
		// With dayOfWeekOffset at 0, date 1 gives (1 + 0 + 6) % 7 = 0, Sunday, and date 7 gives 6,
		// Saturday. With 28-day quarters, each quarter starts on the same weekday.
		dayOfWeek = (date + dayOfWeekOffset + 6) % 7;
		calendarSave.UpdateDateAndYear(date, quarter, year);
		// This must follow the save update, because removal compares events against the save's own
		// date and quarter.
		calendarSave.RemovePastEvents();

		if (updateUI)
        {
			UpdateDateUI();
        }
	}

	private void UpdateDateUI()
    {
		// Takes the label from the serialized name array by index, not the localized name that
		// GetDayOfWeekString returns.
		dayOfWeekText.text = daysOfWeek[dayOfWeek].ToString(); 
		quarterText.text = quarter.ToString("00");
		dateText.text = date.ToString("00");
	}

	/// <summary>
	/// Only tells the event manager that a quarter has begun; false does nothing.
	/// </summary>
	public void QuarterSetup(bool newQuarter)
    {
		if (newQuarter)
        {
			ScGameManager.Instance.GetEventManager().FlagNewQuarter();
		}
    }

	/// <summary>
	/// Example: once the day is past on date 1, the day still being played is the last day of the
	/// previous quarter, daysInQuarter.
	/// </summary>
	public int GetDateInternal()
    {
		if (timeManager.DayAlreadyPast())
        {
			if (date - 1 == 0)
            {
				return daysInQuarter;
            } else
            {
				return date - 1;
            }
        } else
        {
			return date;
        }
	}

	public int GetDate()
    {
		return date;
    }

	/// <summary>
	/// Steps back one weekday and wraps Sunday, 0, back to Saturday.
	/// </summary>
	public System.DayOfWeek GetDayOfWeekInternal()
	{
		if (timeManager.DayAlreadyPast())
		{
			int workDayOfWeek = dayOfWeek - 1;
			if (workDayOfWeek == -1)
            {
				return System.DayOfWeek.Saturday;
            } else
            {
				return (System.DayOfWeek)workDayOfWeek;
            }
            
		}
		else
		{
			return (System.DayOfWeek)dayOfWeek;
		}
	}

	public System.DayOfWeek GetDayOfWeek()
    {
		return (System.DayOfWeek)dayOfWeek;
    }


	public string GetDayOfWeekString()
	{
		string dayName = ((System.DayOfWeek)dayOfWeek).ToString();
		return ScLocalizationManager.Instance.GetUIText(dayName).InterfaceText;
	}

	public string GetDayOfWeekString(System.DayOfWeek specificDay)
	{
		string dayName = specificDay.ToString();
		return ScLocalizationManager.Instance.GetUIText(dayName).InterfaceText;
	}

	/// <summary>
	/// The quarter steps back only when the stored date is day 1, and quarter 1 wraps to
	/// quartersInYear.
	/// </summary>
	public int GetQuarterInternal()
	{
		if (timeManager.DayAlreadyPast())
		{
			if (date == 1)
            {
				if (quarter - 1 == 0)
                {
					return quartersInYear;
                } else
                {
					return quarter - 1;
                }
            } else
            {
				return quarter;
            }
		}
		else
		{
			return quarter;
		}
	}

	public int GetQuarter()
    {
		return quarter;
    }

	public int GetYear()
	{
		return year;
	}

	/// <summary>
	/// Steps back a year only when the rolled-over date is day 1 of quarter 1.
	/// </summary>
	public int GetYearInternal()
	{
		if (timeManager.DayAlreadyPast() && date == 1)
		{
			if (quarter - 1 == 0)
			{
				return year - 1;
			}
		}

		return year;
	}

	/// <summary>
	/// Returns day in x, quarter in y and year in z, rolling over by whole 28-day quarters and
	/// 4-quarter years. Example: day 20 of quarter 4, year 3, plus 40 gives 60, then 32 in quarter
	/// 1 of year 4, then day 4 of quarter 2.
	/// </summary>
	public Vector3Int GetFutureDate(int daysToAdvance, bool useInternalDate = false)
	{
		int futureDate = date + daysToAdvance;
		int futureQuarter = quarter;
		int futureYear = year;

		if (useInternalDate)
		{
			futureDate = GetDateInternal() + daysToAdvance;
			futureQuarter = GetQuarterInternal();
			futureYear = GetYearInternal();
		}
		while (futureDate > 28)
        {
			futureQuarter++;
			if (futureQuarter > 4)
            {
				futureYear++;
				futureQuarter = 1;
            }
				futureDate -= 28;
        }
		return new Vector3Int(futureDate, futureQuarter, futureYear);
	}

	public int GetDaysToWaitSkipEvents(int daysToAdvance, bool useInternalDate)
    {
		int numDaysToAdvance = daysToAdvance;
		Vector3Int futureDate = GetFutureDate(numDaysToAdvance, useInternalDate);
		// Keeps pushing the target one day later until CheckDateForEvent finds no event on that
		// day, so the result is never less than daysToAdvance.
		while(eventManager.CheckDateForEvent(futureDate)) // only supporting one event per day
        {
			numDaysToAdvance++;
			futureDate = GetFutureDate(numDaysToAdvance, useInternalDate);
		}
		return numDaysToAdvance;
    }

	/// <summary>
	/// Counts days from today to the given day and quarter, wrapping into the next year when that
	/// quarter is earlier. Example: from quarter 2 day 10 to quarter 1 day 5 is 2 + 1 = 3 quarters,
	/// then two full quarters of 56 days, then 28 - 10 + 5 = 23, for 79. Within the same quarter
	/// the result is arrivalDay - date.
	/// </summary>
	public int GetDaysRemainingToFutureDate(int arrivalDay, int arrivalQuarter)
    {
		int quartersToWait = 0;
		if (arrivalQuarter < quarter)
        {
			quartersToWait += quartersInYear - quarter;
			quartersToWait += arrivalQuarter;
        } else
        {
			quartersToWait = arrivalQuarter - quarter;
        }

		int daysToWait = 0;
		while(quartersToWait > 1)
        {
			daysToWait += daysInQuarter;
			quartersToWait--;
		}
		if (quartersToWait == 1)
        {
			daysToWait += daysInQuarter - date;
			daysToWait += arrivalDay;
        } else
        {
			daysToWait += arrivalDay - date;
        }
		return daysToWait;
	}

	/// <summary>
	/// Reads the save's in-memory list, which holds only events added or relinked since loading.
	/// </summary>
	public List<ScCalendarEventSave> GetQuarterEvents()
    {
		return calendarSave.GetCalendarEventsForQuarter(quarter);
	}

	public void AddBirthdayToCalendar(ScNPCData npcData)
    {
		// Skips an NPC whose save ID already has an event, so each birthday is added once.
		if (calendarSave.GetCalendarEvent(npcData.saveID) == null)
        {
			ScCalendarEventSave calendarEvent = new ScCalendarEventSave(CalendarEventType.Birthday, npcData.GetBirthday(), npcData.GetBirthdayQuarter(), npcData);
			NewEventForCalendar(calendarEvent);
		}
    }

	public void AddLocationArrivalToCalendar(ScLocationData locationData, int arrivalDate, int arrivalQuarter)
    {
		if (calendarSave.GetCalendarEvent(locationData.saveID) == null)
		{
			ScCalendarEventSave calendarEvent = new ScCalendarEventSave(CalendarEventType.Location, arrivalDate, arrivalQuarter, locationData);
			NewEventForCalendar(calendarEvent);
		}
	}

	public void AddEventToCalendar(ScEventData eventData)
    {
		if (calendarSave.GetCalendarEvent(eventData.saveID) == null)
		{
			ScCalendarEventSave calendarEvent = new ScCalendarEventSave(CalendarEventType.Event, eventData.GetEventDayStart(), eventData.GetEventQuarterStart(), eventData);
			NewEventForCalendar(calendarEvent);
		}
	}

	public void AddCustomCalendarEventToCalendar(ScCalendarEventCustomData customEvent, int customEventDate, int customEventQuarter)
    {
		if (calendarSave.GetCalendarEvent(customEvent.saveID) == null)
		{
			ScCalendarEventSave calendarEvent = new ScCalendarEventSave(CalendarEventType.Custom, customEventDate, customEventQuarter, customEvent);
			NewEventForCalendar(calendarEvent);

			// A notification is raised only for a newly added event whose asset has a key.
			if (!string.IsNullOrEmpty(customEvent.GetNotificationKey()))
            {
				ScNotificationManager.Instance.AddNotification(customEvent.GetNotificationKey(), customEvent.GetCalendarEventSprite(), false);
			}
		}
	}

	void NewEventForCalendar(ScCalendarEventSave calendarEvent)
    {
		// Location and custom events go into both of the save's lists. Birthdays and story events
		// go only into allEvents, which is marked NonSerialized, so only the first group is read
		// back by RelinkCalendarCustomEventData after loading.
		switch (calendarEvent.eventType)
		{
			case CalendarEventType.Location:
				calendarSave.AddCalendarCustomEvent(calendarEvent);
				break;
			case CalendarEventType.Birthday:
				calendarSave.AddCalendarEvent(calendarEvent);
				break;
			case CalendarEventType.Event:
				calendarSave.AddCalendarEvent(calendarEvent);
				break;
			case CalendarEventType.Custom:
				calendarSave.AddCalendarCustomEvent(calendarEvent);
				break;
			default:
				Debug.LogWarning("K: This calendar event type: " + calendarEvent.eventType.ToString() + " needs to be added to this switch statement to pass.");
				break;
		}

		// Events in other quarters are stored but not drawn, because the window shows only the
		// current quarter.
		if (calendarEvent.eventQuarter == quarter)
        {
			AddEventToCalendarUI(calendarEvent);
		}
	}

	void AddEventToCalendarUI(ScCalendarEventSave calendarEvent)
    {
		calendarWnd.AddEventToCalendar(calendarEvent);
	}

	/// <summary>
	/// Linear search by save ID. The cast expects each matching entry of this database to be a
	/// custom calendar event asset. Returns null with a warning when nothing matches.
	/// </summary>
	public ScCalendarEventCustomData GetCalEventData(string calEventID)
    {
		List<ScSaveIDData> data = calEventDatabase.GetAllData();
		for(int i = 0; i < data.Count; i++)
        {
			if (data[i].saveID == calEventID)
				return (ScCalendarEventCustomData)data[i];
        }
		Debug.LogWarning("K: Missing requested calendar event data: " + calEventID);
		return null;
    }
}
