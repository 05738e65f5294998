using System.Collections;
using UnityEngine;

/// <summary>
/// Tracks the single event of the current day through Inactive, Pre, Available, Active and Post,
/// locking its scenes and doors and subscribing to hour updates as the state changes. Each
/// subscribe flag matches one delegate, so UnsubscribeDelegates removes only what was added.
/// </summary>
public class ScEventManager : MonoBehaviour, IManager
{
    [SerializeField] private ScEventData[] allEvents = null;
    [SerializeField] private const string LOCK_OUT_KEY = "locked_out";
    [SerializeField] private const string LOCK_IN_KEY = "locked_in";
    [SerializeField] private const string CLOSED_KEY = "closed_for_event";
    private ScEventData currentEvent;
    private EventState eventState = EventState.Inactive;
    private string doorEntry;
    private bool inEventPaused;
    #region Cache
    private ScTime time;
    private ScCalendar calendar;
    private ScSceneManager sceneManager;
    private ScCinematicManager cineManager;
    private ScEmailManager emailManager;
    private ScEventDirector eventDirector;
    #endregion
    #region State Controllers
    private bool newQuarter;
    private bool setEventEndTime; // if the event has auto set times from the inactive or pre state, when false the post state will not refresh clock.
    #endregion

    #region Subscribe State
    private bool subscribeToHourStart;
    private bool subscribeToHourEnd;
    private bool subBeforeCurUpNotify;
    private bool subBeforeCurUpRefresh;
    #endregion

    public bool IsEventDay()
    {
        return currentEvent != null;
    }

    public ScEventData GetEventDayData()
    {
        return currentEvent;
    }

    public string GetDoorEntry()
    {
        return doorEntry;
    }

    private void OnDisable()
    {
        UnsubscribeDelegates();
    }

    public void SetUpManager()
    {
        time = ScGameManager.Instance.GetTimeManager();
        calendar = ScGameManager.Instance.GetCalendarManager();
        sceneManager = ScGameManager.Instance.GetSceneManager();
        cineManager = ScGameManager.Instance.GetCinematicManager();
        emailManager = ScGameManager.Instance.GetEmailManager();
        SetUpAllEvents();
        SetUpCalendarEvents();
    }

    public void Start()
    {
        // Skips the day check once an event director has made the event Active.
        if(eventState != EventState.Active)
        {
            StartCoroutine(CheckForNewEvent());
        }
    }

    /// <summary>
    /// Only re-registers calendar entries; SetUpAllEvents is not run again.
    /// </summary>
    public IEnumerator LoadSave(ScPlayerSave loadData)
    {
        SetUpCalendarEvents();
        yield return null;
    }

    /// <summary>
    /// Flags that a new quarter occured so when the coroutine CheckForNewEvent runs the event manager can flag for events to be added to the inbox this quarter.
    /// </summary>
    public void FlagNewQuarter()
    {
        newQuarter = true;
    }

    public void NewQuarterEmailEvents(int thisQuarter)
    {
        // Every event whose start quarter equals thisQuarter adds its email, once per call.
        for(int i = 0; i < allEvents.Length; i++)
        {
            if(allEvents[i].GetEventQuarterStart() == thisQuarter)
            {
                emailManager.AddEmail(allEvents[i].GetEventEmail());
            }
        }
    }

    /// <summary>
    /// Set up all events during the set up or when start called only once after a load is complete.
    /// </summary>
    private void SetUpAllEvents()
    {
        for (int i = 0; i < allEvents.Length; i++)
        {
            allEvents[i].SetUpEvent();
        }
    }

    /// <summary>
    /// Set up all the calendar events after load is complete.
    /// </summary>
    private void SetUpCalendarEvents()
    {
        for (int i = 0; i < allEvents.Length; i++)
        {
            calendar.AddEventToCalendar(allEvents[i]);
        }
    }


    /// <summary>
    /// Retrieve event state.
    /// </summary>
    /// <returns></returns>
    public EventState GetEventState()
    {
        return eventState;
    }

    public IEnumerator CheckForNewEvent()
    {
        // Any event left over from an earlier check is cleaned up first, so at most one event is
        // current. The first event in allEvents whose start day and quarter match wins.
        if(eventState != EventState.Inactive)
        {
            CleanUpDayOldEvent();
        }
        int currentDate = calendar.GetDate();
        int currentQuarter = calendar.GetQuarter();
        for (int i = 0; i < allEvents.Length; i++)
        {
            if(currentDate == allEvents[i].GetEventDayStart() && currentQuarter == allEvents[i].GetEventQuarterStart())
            {
                SetUpEventDay(allEvents[i]);
                break;
            }
        }
        // Emails are sent only on the first check after FlagNewQuarter.
        if (newQuarter)
        {
            NewQuarterEmailEvents(currentQuarter);
            newQuarter = false;
        }
        yield return null;
    }

    void SetUpEventDay(ScEventData eventNowAvailable)
    {
        currentEvent = eventNowAvailable;
        eventState = EventState.Pre;
        setEventEndTime = false;
        // Prepare all events to lock out the event location, and setup listeners to activating this event to unlock.
        sceneManager.LockScene(currentEvent.GetEventTriggerScene(), currentEvent.GetEventText(LOCK_OUT_KEY));
        // Both hour listeners run on every hour update. One opens the event at its start time; the
        // other moves it to Post once the end passes without the player entering.
        time.HourUpdateListeners += CheckIfEventAvailable;
        subscribeToHourStart = true;
        time.HourUpdateListeners += EventOverWithoutParticipating;
        subscribeToHourEnd = true;

        // The guard keeps a single morning listener across event days.
        if (!subBeforeCurUpNotify){
            sceneManager.BeforeCurtainUpListeners += CheckForMorningNotification;
            subBeforeCurUpNotify = true;
        }
    }

    // Check for notification upon starting new day
    public void CheckForMorningNotification()
    {
        // Waits for a curtain rise on the player's room; in other scenes the listener stays in
        // place. The state name is the text key, and only Pre and Available show a message.
        if (sceneManager.GetActiveSceneName() == SceneName.RoomYourRoom.ToString())
        {
            sceneManager.BeforeCurtainUpListeners -= CheckForMorningNotification;
            subBeforeCurUpNotify = false;

            if (eventState == EventState.Pre || eventState == EventState.Available)
            {
                ScNotificationManager.Instance.AddAvailableDialogue(currentEvent.GetEventText(eventState.ToString()), currentEvent.GetEventMessenger(), false);
            }
        }
    }

    public void CheckIfEventAvailable(float currentTime)
    {
        // Fires once: it unsubscribes itself on the first hour at or after the start time.
        if(currentTime >= currentEvent.GetEventTimeStart())
        {
            time.HourUpdateListeners -= CheckIfEventAvailable;
            subscribeToHourStart = false;
            EventNowAvailable();
        }
    }

    void EventNowAvailable()
    {
        sceneManager.UnlockScene(currentEvent.GetEventTriggerScene());
        eventState = EventState.Available;
        // Close by Default for Regular Events
        currentEvent.LockDoors(CLOSED_KEY);
        ScGameManager.Instance.SetGameStateEvent(true);
        ScNotificationManager.Instance.AddNotification(currentEvent.GetEventText(eventState.ToString()), currentEvent.GetEventSprite(), true);
    }

    public ScEventData CheckForActiveEvent(string sceneName)
    {
        if(currentEvent != null && sceneName == currentEvent.GetEventTriggerScene() && eventState == EventState.Available)
        {
            return currentEvent;
        }
        else
        {
            return null;
        }
    }

    public void SetDoorEntryPoint(string doorName)
    {
        doorEntry = doorName;
    }

    public void ActivateEvent(ScEventDirector eventDirectorToSet)
    {
        // Use this if the event is being activated after a skip
        if(eventState == EventState.Inactive)
        {
            StartCoroutine(CheckForNewEvent());
            CheckIfEventAvailable(currentEvent.GetEventTimeStart());
        }
        // Turn off refresh state subscription if just turned on.
        if (subscribeToHourEnd)
        {
            time.HourUpdateListeners -= EventOverWithoutParticipating;
            subscribeToHourEnd = false;
        }
        // Normal behaviour for the event to proceed
        eventDirector = eventDirectorToSet;
        eventState = EventState.Active;
        setEventEndTime = true;
    }


    /// <summary>
    /// The currently active event will track if a delegate has paused it, meaning when it resumes it should play a cinematic to alert the user of a change.
    /// </summary>
    /// <param name="pauseEvent"></param>
    public void InEventPause(bool pauseEvent)
    {
        inEventPaused = pauseEvent;
    }

    public bool IsEventPaused()
    {
        return inEventPaused;
    }

    /// <summary>
    /// Called by the script on the door if it stops the user from going into the bar.
    /// </summary>
    public void PlayerAttemptToExitDoor()
    {
        if (eventState == EventState.Active && eventDirector != null)
        {
            eventDirector.PlayerAttemptToExitDoor();
        }
    }

    public void SpeakingWithActiveEvent(ScNPCData npc)
    {
        if (eventState == EventState.Active && eventDirector != null)
        {
            eventDirector.PlayerSpeakingWithNPC(npc);
        }
    }

    public void EventOverWithoutParticipating(float currentTime)
    {
        float eventEnd = currentEvent.GetEventTimeEnd();

        // The move to Post happens only once the hour, date and quarter all reach the event end.
        // The notification shows only when the hour equals the end exactly, so overshooting the
        // end moves to Post silently.
        if (currentTime >= eventEnd)
        {
            if(calendar.GetDate() == currentEvent.GetEventDayEnd())
            {
                if (calendar.GetQuarter() == currentEvent.GetEventQuarterEnd())
                {
                    time.HourUpdateListeners -= EventOverWithoutParticipating;
                    subscribeToHourEnd = false;
                    SetPostEventState();
                    if(currentTime == currentEvent.GetEventTimeEnd())
                    {
                        ScNotificationManager.Instance.AddNotification(currentEvent.GetEventText(eventState.ToString()), currentEvent.GetEventSprite(), true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Post: everything is unlocked, and the clock and game state are refreshed on the next curtain
    /// rise.
    /// </summary>
    public void SetPostEventState()
    {
        sceneManager.BeforeCurtainUpListeners += RefreshGameState;
        subBeforeCurUpRefresh = true;
        eventState = EventState.Post;
        sceneManager.UnlockScene(currentEvent.GetEventTriggerScene());
        sceneManager.UnlockEverything();
        currentEvent.UnlockDoors();
    }

    public void RefreshGameState()
    {
        sceneManager.BeforeCurtainUpListeners -= RefreshGameState;
        subBeforeCurUpRefresh = false;
        // If the event controls the game time Reset time.
        if (setEventEndTime)
        {
            // Times are minutes from midnight. An end of 0 is set as 1440 so that the clock reads
            // the end of the same day, not its start; an end of 1320 sets 22:00.
            int eventTimeEnd = currentEvent.GetEventTimeEnd();
            int midnightTimeEnd = 0;
            int fullDayInMinutes = 1440;
            if(eventTimeEnd == midnightTimeEnd)
            {
                time.SetClock(fullDayInMinutes);
            }
            else
            {
                time.SetClock(eventTimeEnd);
            }
        }
        // Return to normal game state
        GameStateToNormal();
    }

    /// <summary>
    /// Undoes everything a previous day's event set: locks, doors, the event game state, any
    /// InEvent hold still set and all subscriptions, leaving the state Inactive.
    /// </summary>
    public void CleanUpDayOldEvent()
    {
        sceneManager.UnlockScene(currentEvent.GetEventTriggerScene());
        currentEvent.UnlockDoors();
        sceneManager.UnlockEverything();
        GameStateToNormal();
        if (ScGameManager.Instance.GetGameControllerStat(GameControllers.InEvent))
        {
            ScGameManager.Instance.TimeAndControls(false, GameControllers.InEvent);
        }
        eventState = EventState.Inactive;
        currentEvent = null;
        setEventEndTime = false;
        UnsubscribeDelegates();
    }

    public void GameStateToNormal()
    {
        ScGameManager.Instance.SetGameStateEvent(false);
    }

    public void UnsubscribeDelegates()
    {
        if (subscribeToHourStart)
        {
            time.HourUpdateListeners -= CheckIfEventAvailable;
            subscribeToHourStart = false;
        }
        if (subscribeToHourEnd)
        {
            time.HourUpdateListeners -= EventOverWithoutParticipating;
            subscribeToHourEnd = false;
        }
        if(subBeforeCurUpNotify){
            sceneManager.BeforeCurtainUpListeners -= CheckForMorningNotification;
            subBeforeCurUpNotify = false;
        }
        if (subBeforeCurUpRefresh)
        {
            sceneManager.BeforeCurtainUpListeners -= RefreshGameState;
            subBeforeCurUpRefresh = false;
        }
    }

    /// <summary>
    /// Checks for a date entry for an event using a Vector3Int as the passed value.
    /// </summary>
    /// <param name="futureDate"></param>
    /// <returns></returns>
    public bool CheckDateForEvent(Vector3Int futureDate)
    {
        // futureDate.x is the day and .y the quarter; z is not read.
        for (int i = 0; i < allEvents.Length; i++)
        {
            if (allEvents[i].GetEventDayStart() == futureDate.x && allEvents[i].GetEventQuarterStart() == futureDate.y)
            {
                return true;
            }
        }
        return false;
    }

    public ScEventData GetEventData(string eventID)
    {
        // Returns null when no event has that saveID.
        for(int i = 0; i < allEvents.Length; i++)
        {
            if(eventID == allEvents[i].saveID)
            {
                return allEvents[i];
            }
        }
        return null;
    }
}
