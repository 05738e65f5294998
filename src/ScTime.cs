/*
 * Keeps the in-game clock, counting game seconds from real frame time and converting them to
 * minutes of the day from 0 to 1440. Update advances the clock unless paused. Each time the
 * running minutes pass the next step of updateClockEveryMin, FifteenMinuteUpdate rolls over at
 * midnight, raises quarter and hour events, handles ambience and bedtime on the hour, and redraws
 * the clock UI. SetClock jumps straight to a time and runs the same update so listeners and UI
 * agree. SetUpManager must run before Update, since it computes the rate and caches the calendar
 * and the AM/PM strings.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ScTime : MonoBehaviour, IManager
{
    [SerializeField] TextMeshProUGUI clockText;
    [SerializeField] TextMeshProUGUI amPMText;
    [SerializeField] Image dayNightIcon;
    [SerializeField] Sprite dayIcon;
    [SerializeField] Sprite nightIcon;

    /// <summary>
    /// Real minutes that one game hour lasts; SetUpManager turns it into gameSecPerRealSec.
    /// </summary>
    [SerializeField] ScFloatVariable realMinPerGameHr;
    [SerializeField] float debugSetTime;
    [SerializeField] float newDayStartTime;

    [SerializeField] ScAmbience ambience;

    [SerializeField] private float updateClockEveryMin = 15; // Change this to change how often clock updates (EX: every 15 mins, 5 mins, 2 mins, etc)

    [Header("ON THE HOUR TIMES ONLY")]
    [SerializeField] float forceBedTime;

    [SerializeField] int ambienceTransDay;
    [SerializeField] int ambienceTransNight;

    public delegate void TimePaused(bool isPaused);
    public event TimePaused TimePausedListeners;

    public delegate void HourUpdate(float hour);
    public event HourUpdate HourUpdateListeners;

    public delegate void QuarterUpdates(float hour);
    public event QuarterUpdates QuarterUpdateListeners;

    public delegate void MinuteUpdates(float hour);
    public event MinuteUpdates MinuteUpdateListeners;

    public bool pauseClock;

    float gameSecPerRealSec;
    /// <summary>
    /// Game time in minutes, advanced only in steps of updateClockEveryMin, so it trails
    /// runningGameMin by less than one step; GetTime, the clock text and all events except minute
    /// updates use this value.
    /// </summary>
    float lastTimeStamp;

    /// <summary>
    /// Game seconds elapsed in the current day.
    /// </summary>
    float runningGameFrames;
    float runningGameMin;
    float runningGameMinRounded;
    float minuteTimestampGameTime;

    float clockHour;
    float clockMinutes;

    const string KEY_AM = "clock_am";
    string amText;
    const string KEY_PM = "clock_pm";
    string pmText;

    public float Bedtime
    {
        get { return forceBedTime * 60; }
    }
    public float NewDayTime
    {
        get { return newDayStartTime * 60; }
    }
    float AmbienceDayTime
    {
        get { return ambienceTransDay * 60; }
    }
    float AmbienceNightTime
    {
        get { return ambienceTransNight * 60; }
    }

    /// <summary>
    /// Minutes in a day; reaching this value rolls the clock over to midnight.
    /// </summary>
    const float RESET_CLOCK = 1440f;
    const float TWELVE_O_CLOCK_PM = 720f;

    ScCalendar calendar;

    public ScAmbience GetAmbience()
    {
        return ambience;
    }

    public float GetGameSecPerSec()
    {
        return gameSecPerRealSec;
    }

    /// <summary>
    /// True while the stepped time has not passed the bedtime minute.
    /// </summary>
    public bool DayAlreadyPast()
    {
        return lastTimeStamp <= Bedtime;
    }

    public IEnumerator AdvanceDayTime()
    {
        SetClock(newDayStartTime * 60);
        yield return null;
    }

    public void SetUpManager()
    {
        calendar = ScGameManager.Instance.GetCalendarManager();

        // Example: if a game hour lasts 2 real minutes, 60 / 2 = 30 game seconds pass per real
        // second, so the 3600 seconds of a game hour fill 120 real seconds.
        gameSecPerRealSec = 60 / realMinPerGameHr.floatValue;

        amText = ScLocalizationManager.Instance.GetUIText(KEY_AM).InterfaceText;
        pmText = ScLocalizationManager.Instance.GetUIText(KEY_PM).InterfaceText;

        // Dev builds start at debugSetTime instead of the new-day time.
        if (ScGameManager.Instance.GetDebugManager().GetBuildType() == BuildType.Dev)
        {
            SetClock(debugSetTime * 60);
        }
        else
        {
            SetClock(newDayStartTime * 60);
        }
    }

    public IEnumerator LoadSave()
    {
        SetClock(newDayStartTime * 60);

        yield return null;
    }

    private void Update()
    {
        if (!pauseClock)
            RunClock();
    }

    private void RunClock()
    {
        float tMod = gameSecPerRealSec * Time.deltaTime;
        // Example: at 30 game seconds per real second and a 0.02 s frame, 0.6 game seconds are
        // added.
        runningGameFrames += tMod;
        runningGameMin = runningGameFrames / 60;

        // Fires only when the rounded minute changes, and passes the rounded running minute rather
        // than the stepped lastTimeStamp.
        if (runningGameMinRounded != Mathf.RoundToInt(runningGameMin) && MinuteUpdateListeners != null)
        {
            MinuteUpdateListeners(Mathf.RoundToInt(runningGameMin));
        }

        runningGameMinRounded = Mathf.RoundToInt(runningGameMin);

        // Advances one step per frame at most, so a long frame covering several steps catches up
        // over the following frames.
        if (runningGameMin >= lastTimeStamp + updateClockEveryMin)
        {
            lastTimeStamp += updateClockEveryMin;
            FifteenMinuteUpdate();
        }
    }

    public void FifteenMinuteUpdate()
    {
        // At 1440 the day wraps: time and seconds reset to 0, the calendar moves one day, and the
        // events below then fire with time 0, which counts as an hour update.
        if (lastTimeStamp >= RESET_CLOCK)
        {
            lastTimeStamp = 0f;
            runningGameFrames = 0f;
            calendar.AdvanceDay(1, false);

            ScPlayerEquippedManager.Instance.FireLowEnergy();

            ScNotificationManager.Instance.AddNotificationMidnightWarn();
        }

        if (QuarterUpdateListeners != null)
        {
            QuarterUpdateListeners(lastTimeStamp);
        }

        // With a 15-minute step every fourth update lands on the hour; a step that does not divide
        // 60 reaches hours only where its multiples meet them.
        if (lastTimeStamp % 60 == 0)
        {
            OnHourUpdates();
        }

        UpdateClockUI();
    }

    private void OnHourUpdates()
    {
        if (HourUpdateListeners != null)
        {
            HourUpdateListeners(lastTimeStamp);
        }

        SetAmbience();

        // Exact match, so bedtime triggers only when a step lands on that minute.
        if (lastTimeStamp == Bedtime)
        {
            ScPlayerEquippedManager.Instance.ForceToBed();
        }
    }

    public void UpdateClockUI()
    {
        // Example: 810 minutes gives hour 13, shown as 1 with PM and 30 minutes, "1:30"; 0 minutes
        // gives hour 0, shown as 12 with AM.
        int gameHour = Mathf.FloorToInt(lastTimeStamp / 60);

        clockHour = gameHour;
        if (clockHour > 12)
        {
            clockHour -= 12;
        }

        if (gameHour == 0)
        {
            clockHour = 12;
        }

        if (gameHour >= 12) { amPMText.text = pmText; }
        else { amPMText.text = amText; }

        clockMinutes = lastTimeStamp % 60;

        if (clockMinutes == 0)
        {
            clockText.text = (clockHour.ToString() + ":00").ToString();
        }
        else
        {
            clockText.text = (clockHour.ToString() + ":" + clockMinutes.ToString()).ToString();
        }

        // Hours 6 through 18 show the day icon; 5:45 and 19:00 show the night icon.
        if (gameHour < 6 || gameHour > 18)
        {
            dayNightIcon.sprite = nightIcon;
        }
        else
        {
            dayNightIcon.sprite = dayIcon;
        }
    }

    public void SetClock(float timeValue)
    {
        lastTimeStamp = timeValue;
        // timeValue is in minutes; storing 60 times that as seconds lets RunClock continue from
        // the same point.
        runningGameFrames = (timeValue * 60);
        runningGameMin = runningGameFrames / 60;
        runningGameMinRounded = Mathf.RoundToInt(runningGameMin);

        // Off-hour times set ambience here because only times on the hour reach OnHourUpdates,
        // which sets it through the branch below.
        if (timeValue % 60 != 0f)
        {
            SetAmbience();
        }

        // Times on a 15-minute mark run the full update, firing quarter events and possibly hour
        // and bedtime handling; other times only redraw the UI.
        if (lastTimeStamp % 15 == 0)
        {
            FifteenMinuteUpdate();
        }
        else
        {
            UpdateClockUI();
        }
    }

    public void PauseClock(bool pause)
    {
        // Listeners hear only real changes, not repeated calls with the same value.
        if (pauseClock != pause)
        {
            pauseClock = pause;

            if (TimePausedListeners != null)
            {
                TimePausedListeners(pause);
            }
        }
    }

    public float GetTime()
    {
        return lastTimeStamp;
    }

    public float GetRunningTime()
    {
        return runningGameMin;
    }

    public bool IsTimePaused()
    {
        return pauseClock;
    }

    public string GetTimeKey()
    {
        string timeKey = calendar.GetDayOfWeekString();

        // Reads the AM/PM label set by UpdateClockUI, so the key reflects the last drawn time, for
        // example the day-of-week string plus "PM" once 12:00 has been drawn.
        if (amPMText.text == amText)
            timeKey += "AM";
        else
            timeKey += "PM";

        return timeKey;
    }


    public void SetAmbience()
    {
        ambience.UpdateAmbienceByTime(lastTimeStamp);
    }
}
