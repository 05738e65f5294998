/*
 * Runs one event scene from start to finish. Start takes the InEvent time-and-controls lock,
 * registers with the event manager and spawns the listed NPCs. The first BeforeCurtainUp loads the
 * location scene additively and places the player at the door they entered by. Talking to NPCs or
 * trying a door subscribes to UI text and option events, and picking the ending option runs
 * EndEventSequence. The subscribe flags record which handlers are attached, so each handler is
 * removed once and OnDisable can detach whatever is left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScEventDirector : MonoBehaviour
{
    /// <summary>
    /// When true, SetUpAIPaths adds crew-member NPCs who are not yet on the crew, so every listed
    /// NPC appears.
    /// </summary>
    [SerializeField] private bool debugUnlockNpcs = false;
    [SerializeField] private ScEventCustomSetup customLogic = null;
    [SerializeField] private ScEventData eventData = null;
    [SerializeField] private const string LOCK_IN_KEY = "locked_in";
    [SerializeField] private ScSequenceFader eventFader = null;
    [SerializeField] private ScEventNPCPaths[] npcEventPaths = null;

    /// <summary>
    /// Keyed by NPC saveID and filled only with NPCs that were actually spawned, so lookups miss
    /// for hidden or unlisted NPCs.
    /// </summary>
    private Dictionary<string, ScEventNPCPaths> npcPathDict = new Dictionary<string, ScEventNPCPaths>();
    private ScEventText eventText;
    /// <summary>
    /// Set by LoadScene and read by UnloadScene, so the same scene that was loaded is the one that
    /// is unloaded.
    /// </summary>
    private string curSceneLoaded = null;
    /// <summary>
    /// Set only by AbortEvent. It stops LoadNextScene from loading the scene, skips the fade-down
    /// in UnloadScene and is passed to EventCompleted.
    /// </summary>
    private bool abortEvent = false;
    /// <summary>
    /// Set at the start of EndEventSequence. It makes AbortEvent ignore later curtain-downs and
    /// makes OnDisable release the InEvent controls.
    /// </summary>
    private bool endEvent = false;
    #region Cache
    private ScEventManager eventManager;
    private ScSceneManager sceneManager;
    private ScPlayerController playerController;
    private ScNPCManager npcManager;
    private ScAudioManager audioManager;
    private ScWindowResize windowResize;
    private ScAmbience ambience;
    /// <summary>
    /// The NPC currently facing the player. It is cleared when the dialogue text completes.
    /// </summary>
    private ScEventNPCPaths activeSpeaker = null;
    #endregion
    #region Subscribe State
    private bool subscribeBeforeCurtainUp;
    private bool subscribeTextOptions;
    private bool subscribeTextComplete;
    private bool subscribeAfterCurtainDown;
    #endregion

    public ScEventData GetEventData()
    {
        return eventData;
    }

    public void SetCustomEventText(ScEventText customEventText)
    {
        eventText = customEventText;
    }

    public bool DebugUnlockNPCs()
    {
        return debugUnlockNpcs;
    }

    /// <summary>
    /// Detaches only the handlers whose flag shows they are still attached. If the event has ended,
    /// it releases the InEvent lock that Start took.
    /// </summary>
    private void OnDisable()
    {
        if(subscribeAfterCurtainDown)
        {
            sceneManager.AfterCurtainDownListeners -= AbortEvent;
            subscribeAfterCurtainDown = false;
        }
        if(subscribeBeforeCurtainUp)
        {
            sceneManager.BeforeCurtainUpListeners -= LoadNextScene;
            subscribeBeforeCurtainUp = false;
        }
        if (subscribeTextOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= ConfirmEndEvent;
            subscribeTextOptions = false;
        }
        if (subscribeTextComplete)
        {
            ScUIManager.Instance.TextCompletedListeners -= TextCompleteListener;
            subscribeTextComplete = false;
        }
        if (endEvent)
        {
            ScGameManager.Instance.TimeAndControls(false, GameControllers.InEvent);
        }
    }

    void Start()
    {
        // Takes the InEvent lock first. OnDisable releases it only when endEvent is set.
        ScGameManager.Instance.TimeAndControls(true, GameControllers.InEvent);
        eventManager = ScGameManager.Instance.GetEventManager();
        sceneManager = ScGameManager.Instance.GetSceneManager();
        playerController = ScGameManager.Instance.GetPlayerController();
        npcManager = ScGameManager.Instance.GetNPCManager();
        audioManager = ScGameManager.Instance.GetAudioManager();
        ambience = ScGameManager.Instance.GetAmbienceController();
        windowResize = ScGameManager.Instance.GetWindowResize();
        playerController.SetPlayerMode(PlayerMode.Standard);
        playerController.ResetSpaceboard();
        // Registering with the manager marks its event Active, so later door and speech calls from
        // the manager are routed to this director.
        eventManager.ActivateEvent(this);
        // Scene loading waits for the curtain. LoadNextScene runs on the next BeforeCurtainUp
        // rather than immediately.
        sceneManager.BeforeCurtainUpListeners += LoadNextScene;
        subscribeBeforeCurtainUp = true;
        sceneManager.LockEverything(eventData.GetEventText(LOCK_IN_KEY));
        ScPlayerEquippedManager.Instance.UnequipItem();

        // Custom setup runs before SetUpAIPaths, so NPCs are spawned only after it has finished.
        if (customLogic != null)
        {
            customLogic.CustomEventSetup();
        }
        SetUpAIPaths();
    }

    /// <summary>
    /// Sets up the AI paths and allows for adding and removing NPC's from the friend list.
    /// </summary>
    public void SetUpAIPaths()
    {
        if(npcEventPaths != null)
        {
            for(int i = 0; i < npcEventPaths.Length; i++)
            {
                ScNPCSave npcSave = npcManager.GetNPCSave(npcEventPaths[i].GetNPCData());

                // Debug mode only: a crew member who is not yet on the crew is added before the
                // visibility check, so they are spawned.
                if(debugUnlockNpcs && !npcSave.OnCrew() && npcSave.npcData.IsCrewMember())
                {
                    npcManager.AddNPCToCrew(npcSave, false);
                }

                // Only set up NPC's on the crew if set to hide
                if (npcSave.OnCrew() || !npcEventPaths[i].hideIfLocked)
                {
                    GameObject npcEventObject =
                        Instantiate(npcEventPaths[i].GetNPCPrefab(), Vector3.zero, Quaternion.identity);
                    ScNPCEventController npcEventController = npcEventObject.AddComponent<ScNPCEventController>();
                    npcEventPaths[i].SetEventController(npcEventController);
                    npcEventController.SetNPCEventController(this, npcEventPaths[i].GetWalkPath());
                    // Dictionary.Add throws if two entries share the same NPC saveID.
                    npcPathDict.Add(npcSave.npcData.saveID, npcEventPaths[i]);
                }
            }
        }
    }

    public void LoadNextScene()
    {
        // On the first call, the subscription moves from BeforeCurtainUp to AfterCurtainDown. From
        // then on, any curtain-down before the event ends calls AbortEvent.
        if (subscribeBeforeCurtainUp)
        {
            sceneManager.BeforeCurtainUpListeners -= LoadNextScene;
            subscribeBeforeCurtainUp = false;
            sceneManager.AfterCurtainDownListeners += AbortEvent;
            subscribeAfterCurtainDown = true;
        }
        if (!abortEvent)
        {
            StartCoroutine(LoadScene());
        }
    }

    IEnumerator LoadScene()
    {
        curSceneLoaded = eventData.GetEventLocationScene();
        // If the scene name is not valid, nothing is loaded, but the player is still placed at a
        // door found in whatever scenes are open.
        if (sceneManager.IsSceneValid(curSceneLoaded))
        {
            yield return SceneManager.LoadSceneAsync(curSceneLoaded, LoadSceneMode.Additive);
        }
        // Matches the door name the event manager stored when the player entered, so the player
        // appears at the corresponding door in the event scene.
        ScDoor doorToEnter = FindObjectOfType<ScDoorController>().GetMatchingDoor(eventManager.GetDoorEntry());
        playerController.SetPosition(doorToEnter);
        if(eventFader != null)
        {
            yield return eventFader.ForceFadeUp();
        }
        else
        {
            Debug.LogWarning("Missing a ScCinematicFader on the game object fader for skipping properly. Defaulting to standard scene manager fader.");
        }
    }

    IEnumerator UnloadScene()
    {
        // An aborted event skips the fade-down but still unloads the scene below.
        if (!abortEvent)
        {
            if (eventFader != null)
            {
                yield return eventFader.ForceFadeDown();
            }
            else
            {
                Debug.LogWarning("Missing a ScCinematicFader on the game object fader for skipping properly. Defaulting to standard scene manager fader.");
            }
        }
        if (sceneManager.IsSceneValid(curSceneLoaded))
        {
            yield return SceneManager.UnloadSceneAsync(curSceneLoaded);
        }
    }

    public void PlayerAttemptToExitDoor()
    {
        // Door exits count only when the event data allows them. Both listeners are attached so
        // the following dialogue's option choice can end the event.
        if (eventData.CanDoorsEndEvent())
        {
            ListenForEndOfText();
            ListenForEventEndConfirmation();
        }
    }

    public void PlayerSpeakingWithNPC(ScNPCData npcSpeaking)
    {
        if (npcPathDict.ContainsKey(npcSpeaking.saveID))
        {
            // Remembers the speaker so TextCompleteListener can send it back to its waypoints.
            activeSpeaker = npcPathDict[npcSpeaking.saveID];
        }
        else
        {
            Debug.LogWarning("K: A npc is speaking that is not set up in the npcPathDict so a active speaker can not be set. This will break the game and should not be possible.");
        }
        activeSpeaker.SetPlayerFocus();
        ListenForEndOfText();

        // Only the NPC named in the event data offers the end-event choice. Other NPCs only turn
        // toward the player for the dialogue.
        if (eventData.GetNPCThatEndsEvent() == npcSpeaking)
        {
            ListenForEventEndConfirmation();
        }
    }

    void ListenForEndOfText()
    {
        // The flag keeps repeated calls from adding the handler more than once.
        if (!subscribeTextComplete)
        {
            ScUIManager.Instance.TextCompletedListeners += TextCompleteListener;
            subscribeTextComplete = true;
        }
    }

    public void ListenForEventEndConfirmation()
    {
        if (!subscribeTextOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners += ConfirmEndEvent;
            subscribeTextOptions = true;
        }
    }

    public void ConfirmEndEvent(int optionPicked)
    {
        // Unsubscribes before acting, so only the first option chosen after listening starts is
        // handled.
        if (subscribeTextOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= ConfirmEndEvent;
            subscribeTextOptions = false;
        }
        // Second Option for options array will end the event
        // First Option for options array will continue the event
        const int END_EVENT_OPTIONS_IS_SECOND = 2;
        // Option value 2 ends the event. Any other value leaves it running and needs a new door or
        // NPC trigger to offer the choice again.
        if (optionPicked == END_EVENT_OPTIONS_IS_SECOND)
        {
            EndEvent();
        }
    }

    public void TextCompleteListener()
    {
        if(activeSpeaker != null)
        {
            activeSpeaker.SetWaypointFocus();
            activeSpeaker = null;
        }
        // If the option listener is still attached when the text finishes, no option was chosen.
        // It is dropped so a later dialogue cannot end the event by accident.
        if (subscribeTextOptions)
        {
            Debug.LogWarning("K: You are listening for the even to end but no options where selected to end or continue. The dialogue that just played should have options or be removed as a way to end the event in the event data field." + eventData.name);
            ScUIManager.Instance.OptionSelectedListeners -= ConfirmEndEvent;
            subscribeTextOptions = false;
        }

        if (subscribeTextComplete)
        {
            ScUIManager.Instance.TextCompletedListeners -= TextCompleteListener;
            subscribeTextComplete = false;
        }
    }

    /// <summary>
    /// Get a NPC event controller from a NPC data passed in.
    /// </summary>
    /// <param name="npcToGet"></param>
    /// <returns></returns>
    public ScNPCEventController GetEventControllerForNPC(ScNPCData npcToGet)
    {
        // Returns null for NPCs that were hidden by hideIfLocked or not listed in npcEventPaths.
        if (npcPathDict.ContainsKey(npcToGet.saveID))
        {
            return npcPathDict[npcToGet.saveID].GetEventController();
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Used to force the scene's ambient lighting to the night time mode.
    /// </summary>
    public void ForceLightToNight()
    {
        ambience.UpdateAmbienceScene(AmbientState.NightOnly, false);
    }

    /// <summary>
    /// Used to force the scene's ambient lighting to the day time mode.
    /// </summary>
    public void ForceLightToDay()
    {
        ambience.UpdateAmbienceScene(AmbientState.DayOnly, false);
    }

    /// <summary>
    /// If an error occurs and the scene has still been asynchronously unloaded, we need to reload it and fail gracefully instead of breaking things worse with a mid-scene load.
    /// </summary>
    public void AbortEvent()
    {
        // Runs at most once, and never after EndEventSequence has started. It removes its own
        // AfterCurtainDown subscription before ending the event.
        if(!abortEvent && !endEvent)
        {
            abortEvent = true;
            if (subscribeAfterCurtainDown)
            {
                sceneManager.AfterCurtainDownListeners -= AbortEvent;
                subscribeAfterCurtainDown = false;
            }
            EndEvent();
            Debug.LogWarning("K: EVENT ABORTED: THIS SHOULD NEVER HAPPEN. FAILING GRACEFULLY BUT USER IS MISSING OUT ON EVENT CINE AND CONCLUSION.");
        }
    }

    public void EndEvent()
    {
        StartCoroutine(EndEventSequence());
    }

    public IEnumerator EndEventSequence()
    {
        // Set before any yield, so a curtain-down during the unload does not start a second ending
        // through AbortEvent.
        endEvent = true;
        if(customLogic != null)
        {
            customLogic.CustomEventEnd();
        }

        // Unload Current Scene
        yield return UnloadScene();

        // Return Everyone to Original Templates
        for (int i = 0; i < npcEventPaths.Length; i++)
        {
            // Every listed entry is reset, including NPCs that were never spawned; StopAndResetNPC
            // skips those because they have no controller.
            npcEventPaths[i].StopAndResetNPC();
        }

        // On Event Complete Tasks (such as calendar date change);
        eventData.EventCompleted(sceneManager, abortEvent);
    }
}
