/*
 * Holds one event as a designer-made asset: its scenes, messenger and ending NPC, start and end
 * quarter, day and hour, doors to lock, NPCs whose walk paths hide, and what follows it.
 * SetUpEvent must run before any text, dialogue or door call, as it caches the scene manager and
 * pulls the event's localized text by saveID. EventCompleted records completion, sets the
 * post-event state and, unless aborted, runs one after-event action.
 */
using System;
using UnityEngine;


/// <summary>
/// Set a start and end quarter, day and hour; hours are converted to game minutes by multiplying by 60.
/// 
/// Only choose 1 of the three options for after the event: cine, end day, or get moved to a new scene..
/// </summary>
[CreateAssetMenu(menuName = "STA/Event/New Event")]
public class ScEventData : ScSaveIDData
{
    [SerializeField] private Sprite eventSprite;
    [SerializeField] private ScEmailData eventEmail;
    [SerializeField] private string eventScene;
    [SerializeField] private SceneName eventTriggerScene;
    [SerializeField] private SceneName eventLocation;
    [SerializeField] private ScNPCData eventMessenger;
    [SerializeField] private ScNPCData npcThatEndsEvent;
    [SerializeField] private bool doorsCanEndEvent;

    [Tooltip("Do not spawn npcs in the scenes on their daily walking schedule when this event is active.")]
    [SerializeField] private ScNPCData[] hideNpcPathWhenActive;

    [Tooltip("The fade type you prefer for this cine to start on.")]
    [SerializeField] private LoadingScreens loadingScreen;

    [Range(1, 4)][SerializeField] private int quarterStart;
    [Range(1, 28)][SerializeField] private int dayStart;
    [Range(0, 23)][SerializeField] private int hourStart;

    [Range(1, 4)][SerializeField] private int quarterEnd;
    [Range(1, 28)][SerializeField] private int dayEnd;
    [Range(0, 23)][SerializeField] private int hourEnd;

    /// <summary>
    /// Door identifiers passed to the scene manager by LockDoors and UnlockDoors.
    /// </summary>
    [SerializeField] private string[] lockDoorAtStart;

    [Header("AFTER EVENT: CHOOSE EITHER END DAY, CINESCENE, OR SCENE")]
    [Tooltip("Will end the day.")]
    [SerializeField] private bool endDay = false;

    [Tooltip("Will play this cine directly after this event.")]
    [SerializeField] private ScCinematicData cineAfterEvent;

    [Tooltip("Will load this scene after the event")]
    [SerializeField] private SceneName sceneAfterEvent;
    [Tooltip("The spawn point to put the player after in the scene listed above.")]
    [SerializeField] private string sceneAfterEventDoor;

    private ScEventText eventText;
    private ScGeneralText[] genText;
    private ScGeneralText[] preDialogue;
    private ScGeneralText[] activeDialogue;
    private ScGeneralText[] postDialogue;
    private ScSceneManager sceneManager;

    public Sprite GetEventSprite()
    {
        return eventSprite;
    }

    public ScEmailData GetEventEmail()
    {
        return eventEmail;
    }
    /// <summary>
    /// Returns the plain string field, unlike the other scene getters, which return enum names.
    /// </summary>
    public string GetEventScene()
    {
        return eventScene.ToString();
    }

    public string GetEventTriggerScene()
    {
        return eventTriggerScene.ToString();
    }

    public string GetEventLocationScene()
    {
        return eventLocation.ToString();
    }
    public ScNPCData GetEventMessenger()
    {
        return eventMessenger;
    }

    public ScNPCData GetNPCThatEndsEvent()
    {
        return npcThatEndsEvent;
    }

    public bool CanDoorsEndEvent()
    {
        return doorsCanEndEvent;
    }

    public LoadingScreens GetLoadingScreen()
    {
        return loadingScreen;
    }

    public int GetEventQuarterStart()
    {
        return quarterStart;
    }
    public int GetEventDayStart()
    {
        return dayStart;
    }
    /// <summary>
    /// Converts the start hour to minutes of the day, for example hourStart 14 gives 840; the end
    /// getter does the same, so hour 23 gives 1380.
    /// </summary>
    public int GetEventTimeStart()
    {
        return hourStart * 60;
    }
    public int GetEventQuarterEnd()
    {
        return quarterEnd;
    }
    public int GetEventDayEnd()
    {
        return dayEnd;
    }
    public int GetEventTimeEnd()
    {
        return hourEnd * 60;
    }
    /// <summary>
    /// Reads the cached localized text, so it needs SetUpEvent to have run.
    /// </summary>
    public string GetEventDescription()
    {
        return eventText.EventDescription;
    }

    public ScCinematicData GetEventCine()
    {
        return cineAfterEvent;
    }

    public string[] GetLockedDoors()
    {
        return lockDoorAtStart;
    }

    public override string GetSaveIDPrefix()
    {
        saveIDPrefix = "event_";
        return saveIDPrefix;
    }

    /// <summary>
    /// Called as the event is loaded into EventManager
    /// </summary>
    public void SetUpEvent()
    {
        sceneManager = ScGameManager.Instance.GetSceneManager();

        // Looks up the localized text by saveID and copies its four arrays; running this again
        // discards any override from OverrideActiveEventText.
        eventText = ScLocalizationManager.Instance.GetEventText(saveID);

        genText = eventText.GeneralEventText;
        preDialogue = eventText.PreDialogue;
        activeDialogue = eventText.ActiveDialogue;
        postDialogue = eventText.PostDialogue;
    }

    /// <summary>
    /// Replaces only the active-state dialogue; pre and post dialogue and general text stay as
    /// loaded.
    /// </summary>
    public void OverrideActiveEventText(ScGeneralText[] newActiveDialogue)
    {
        activeDialogue = newActiveDialogue;
    }

    /// <summary>
    /// Linear search returning the first entry whose Key matches; a missing key logs a warning and
    /// returns null rather than throwing.
    /// </summary>
    public ScGeneralText GetEventText(string key)
    {
        for (int i = 0; i < genText.Length; i++)
        {
            if (genText[i].Key == key)
            {
                return genText[i];
            }
        }
        Debug.LogWarning("You are requesting text that is not in the event JSON: " + this.name + " " + key);
        return null;
    }

    public ScGeneralText GetEventDialogue(string npcID, EventState state)
    {
        ScGeneralText[] nextDialogue;
        // Active and Post pick their arrays; any other state falls back to pre-event dialogue.
        switch (state)
        {
            case EventState.Active:
                nextDialogue = activeDialogue;
                break;
            case EventState.Post:
                nextDialogue = postDialogue;
                break;
            default:
                nextDialogue = preDialogue;
                break;
        }

        // Unlike GetEventText, a missing NPC ID returns null without a warning.
        for (int i = 0; i < nextDialogue.Length; i++)
        {
            if (nextDialogue[i].Key == npcID)
            {
                return nextDialogue[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Every door in the list gets the same text found under closedKey; if that key is missing,
    /// null is passed to LockDoor.
    /// </summary>
    public void LockDoors(string closedKey)
    {
        for (int i = 0; i < lockDoorAtStart.Length; i++)
        {
            sceneManager.LockDoor(lockDoorAtStart[i], GetEventText(closedKey));
        }
    }

    public void UnlockDoors()
    {
        for (int i = 0; i < lockDoorAtStart.Length; i++)
        {
            sceneManager.UnlockDoor(lockDoorAtStart[i]);
        }
    }

    /// <summary>
    /// Compares the enum name of eventLocation to the scene name string, so it matches only on an
    /// exact name match.
    /// </summary>
    public bool IsSceneEventLocation(string sceneName)
    {
        return (eventLocation.ToString() == sceneName);
    }

    /// <summary>
    /// Compares by reference against the hide list; an NPC absent from the list returns false.
    /// </summary>
    public bool IsNPCAtEvent(ScNPCData npcToCheck)
    {
        for (int i = 0; i < hideNpcPathWhenActive.Length; i++)
        {
            if (npcToCheck == hideNpcPathWhenActive[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The sceneManager parameter shadows the cached field and is the one used for the scene
    /// change.
    /// </summary>
    public void EventCompleted(ScSceneManager sceneManager, bool eventAborted)
    {
        // Tracking and the post-event state happen even when the event is aborted; only the
        // after-event action is skipped.
        ScTrackerManager.Instance.TrackEventComplete(this);
        ScGameManager.Instance.GetEventManager().SetPostEventState();

        if (!eventAborted)
        {
            // Only one action runs, in priority order: a set cinematic wins over endDay, and the
            // scene change happens only when neither is set. For example, with cineAfterEvent set
            // and endDay true, only the cinematic is queued.
            if (cineAfterEvent != null)
            {
                ScGameManager.Instance.GetCinematicManager().AddCinematicToSaveList(cineAfterEvent);
            }
            else if (endDay)
            {
                ScGameManager.Instance.GetEndOfDayManager().EndCurrentDay(1);
            }
            else
            {
                sceneManager.SetNewScene(sceneAfterEvent.ToString(), sceneAfterEventDoor);
            }
        }
    }
}
