using System;
using UnityEngine;

/// <summary>
/// A cinematic. The asset is named after the cinematic's scene. Once added to the cine save list it plays when the
/// player enters the trigger scene on or after the trigger quarter and date, after the wait days, on an allowed day of the week.
/// End day and begin day cines play at the end or the start of a day instead.
/// </summary>
[CreateAssetMenu(menuName = "STA/Cinematics/New Cinematic")]
public class ScCinematicData : ScSaveIDData
{
    [Header("TRIGGER")]
    [SerializeField] private SceneName sceneTrigger;
    /// <summary>
    /// Quarter number, 1 to 4.
    /// </summary>
    [Range(1, 4)] [SerializeField] private int quarterTrigger = 1;
    [SerializeField] private int dateTrigger;
    [Tooltip("Days to wait after the cine is added before it can play.")]
    [SerializeField] private int activateAfterDays;
    [Tooltip("Leave empty to play on any day of the week.")]
    [SerializeField] private DayOfWeek[] daysOfWeek;
    [SerializeField] private bool endDayCine;
    [SerializeField] private bool beginDayCine;
    [Tooltip("Loads the cine as soon as it is added.")]
    [SerializeField] private bool playImmediately;
    [Tooltip("A cine that can be added again after it has played.")]
    [SerializeField] private bool canRepeat;
    [Tooltip("Shown on the calendar on the day the cine can play.")]
    [SerializeField] private ScCalendarEventCustomData calendarEvent;
    [Tooltip("The fade type you prefer for this cine to start on.")]
    [SerializeField] private LoadingScreens loadingScreen;

    [Header("OPTIONAL: FIRES AT ACTIVATION")]
    [SerializeField] private ScQuestData[] questsToAddAtActivation;

    [Header("OPTIONAL: FIRES AT COMPLETED")]
    [SerializeField] private ScCinematicData[] cinesToAddAtComplete;

    [Header("AFTER CINE: CHOOSE EITHER END DAY OR SCENE")]
    [SerializeField] private bool endDayAfterCine;
    [SerializeField] private SceneName sceneAfterCine;
    [Tooltip("The spawn point to put the player after in the scene listed above.")]
    [SerializeField] private string sceneAfterCineDoor;

    public override string GetSaveIDPrefix()
    {
        // Also stores the prefix in the inherited field.
        saveIDPrefix = "cine_";
        return saveIDPrefix;
    }

    public string GetSceneTrigger()
    {
        return sceneTrigger.ToString();
    }

    public int GetQuarterTrigger()
    {
        return quarterTrigger;
    }

    public int GetDateTrigger()
    {
        return dateTrigger;
    }

    public int GetActiveByDays()
    {
        return activateAfterDays;
    }

    public bool IsEndDayCine()
    {
        return endDayCine;
    }

    public bool IsBeginDayCine()
    {
        return beginDayCine;
    }

    public bool PlayImmediately()
    {
        return playImmediately;
    }

    public ScCalendarEventCustomData GetCalendarEvent()
    {
        return calendarEvent;
    }

    public LoadingScreens GetLoadingScreen()
    {
        return loadingScreen;
    }

    public bool DayOfWeekRequirementMet()
    {
        // An empty list means any day. Otherwise today's calendar day must be listed.
        if (daysOfWeek.Length == 0)
        {
            return true;
        }
        DayOfWeek today = ScGameManager.Instance.GetCalendarManager().GetDayOfWeekInternal();
        return Array.IndexOf(daysOfWeek, today) >= 0;
    }

    public bool DoesCinePassConditionsToAdd()
    {
        // A repeatable cine can always be added. Any other can be added only until the tracker
        // records it as played.
        return canRepeat || !ScTrackerManager.Instance.GetTrackerSave().HasCinePlayed(saveID);
    }

    /// <summary>
    /// Content that unlocks when the cine starts.
    /// </summary>
    public void ActivateCine()
    {
        ScContentUnlocker.Instance.SetDebugName(name);
        ScContentUnlocker.Instance.AddQuests(questsToAddAtActivation);
    }

    /// <summary>
    /// The cine has played: track it, take it off the cine list, end the day or move the player on, then add the cines that follow.
    /// </summary>
    public void CineCompleted(ScSceneManager sceneManager)
    {
        // The cine is tracked and taken off the save list before the day ends or the scene
        // changes.
        ScTrackerManager.Instance.TrackCineComplete(this);
        ScGameManager.Instance.GetCinematicManager().RemoveCinematicFromSaveList(this);

        // Ending the day takes precedence; sceneAfterCine and its door are then ignored.
        if (endDayAfterCine)
        {
            ScGameManager.Instance.GetEndOfDayManager().EndCurrentDay(1);
        }
        else
        {
            sceneManager.SetNewScene(sceneAfterCine.ToString(), sceneAfterCineDoor);
        }

        //Cinematics are last so a cine that plays immediately wins over the scene after this one
        ScContentUnlocker.Instance.SetDebugName(name);
        ScContentUnlocker.Instance.AddCines(cinesToAddAtComplete);
    }
}
