/*
 * Shows its text only on listed days or inside a time window, and reports whether it did. Start
 * and end are multiplied by 60 before they are compared with the running time.
 */
using System;
using UnityEngine;

public class ScInformationObjTimed : ScInformationObj
{
    [SerializeField]
    private float timeStart;
    [SerializeField]
    private float timeEnd;
    [SerializeField]
    DayOfWeek[] entireDays;

    private ScTime time;
    private ScCalendar calendar;

    private float StartTime => (timeStart * 60f);

    private float EndTime => (timeEnd * 60f);

    public float GetEndTime()
    {
        return EndTime;
    }

    public override void InteractPrimary()
    {
        IsActive();
    }

    public bool IsActive()
    {
        // The managers are fetched on first use.
        if (time == null || calendar == null)
        {
            time = ScGameManager.Instance.GetTimeManager();
            calendar = ScGameManager.Instance.GetCalendarManager();
        }

        DayOfWeek today = calendar.GetDayOfWeek();

        for (int i = 0; i < entireDays.Length; i++)
        {
            if (today == entireDays[i])
            {
                DisplayText();
                return true;
            }
        }

        float runningTime = time.GetRunningTime();

        // A start later than the end wraps the window around. For example, start 22 and end 6
        // become 1320 and 360, so times of 1400 or 100 qualify. Both bounds are exclusive.
        if (StartTime > EndTime)
        {
            if (runningTime > StartTime || runningTime < EndTime)
            {
                DisplayText();
                return true;
            }
        }
        else
        {
            if (runningTime > StartTime && runningTime < EndTime)
            {
                DisplayText();
                return true;
            }
        }
        return false;
    }
}
