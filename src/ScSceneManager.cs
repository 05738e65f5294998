/*
 * Runs every scene change behind a loading screen and keeps the scene, door and lock state. Start
 * runs SetInitialScene, which loads and unloads the listed scenes and each animal pod scene so
 * their generation is done, then loads the starting scene. SetNewScene drives NewSceneSequence: it
 * loads and fades in the loading screen, swaps the active additive scene, waits for that scene's
 * controller and sets it up, places the player at the matching door, then plays the transition and
 * unloads the loading screen. Four curtain events fire around these steps for other systems. The
 * scene and door lock checks return a message to show, or null when passage is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScSceneManager : MonoBehaviour, IManager
{
    /// <summary>
    /// Scenes loaded and then unloaded at startup so their generation runs before play; an entry
    /// equal to nextScene is skipped.
    /// </summary>
    [SerializeField] private SceneName[] preloadScenes;

    public event BeforeCurtainDownEvent BeforeCurtainDownListeners;
    public event AfterCurtainDownEvent AfterCurtainDownListeners;
    public event BeforeCurtainUpEvent BeforeCurtainUpListeners;
    public event AfterCurtainUpEvent AfterCurtainUpListeners;

    [SerializeField] public CanvasGroup faderCanvas;
    [SerializeField] private float fadeDuration;

    /// <summary>
    /// Starts as the player's room, so GetPreviousScene has a value before any transition.
    /// </summary>
    private string previousScene = SceneName.RoomYourRoom.ToString();
    /// <summary>
    /// Spawn point for the next scene. It can also be the markers "Event" or "Cine", which make
    /// SetUpNewScene skip door placement.
    /// </summary>
    private string doorName;
    private string nextScene;
    /// <summary>
    /// Updated only from doors with a floor number above zero, so it stays at 1 until such a door
    /// is used.
    /// </summary>
    private int lastFloorVisited = 1;

    private Scene activeScene;
    ScPlayerController playerController;
    ScCinematicManager cinematicManager;
    ScEventManager eventManager;
    ScAudioManager audioManager;
    ScBuildablesManager buildManager;
    ScAnimalManager animalManager;
    ScLoadingScreen loadingScreen;
    ScWindowResize windowResize;
    LoadingScreens loadingTransition;

    /// <summary>
    /// When true, LoadNewScene reloads even if the requested scene is already active.
    /// SetInitialScene clears it for the first load, and every LoadNewScene sets it back to true.
    /// </summary>
    private bool refreshMatchingScene = true;

    // Scene Control/Lock Down use for potion toss
    private string surfaceScene;
    private string caveDoor;

    /// <summary>
    /// Set at the end of SetInitialScene and polled by SetStartingSceneAndWait.
    /// </summary>
    bool sceneManagerSetUp;

    /// <summary>
    /// When set, IsSceneLocked returns this message for every scene, ahead of any per-scene lock.
    /// </summary>
    ScGeneralText lockedInMessage;
    Dictionary<string, ScGeneralText> lockedDoors = new Dictionary<string, ScGeneralText>();
    Dictionary<string, ScGeneralText> lockedScenes = new Dictionary<string, ScGeneralText>();

    public string GetDoor()
    {
        return doorName;
    }
    public string GetActiveSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }
    public Scene GetActiveScene()
    {
        return SceneManager.GetActiveScene();
    }
    public string GetPreviousScene()
    {
        return previousScene;
    }
    public int GetLastFloorVisited()
    {
        return lastFloorVisited;
    }

    /// <summary>
    /// SetInitialScene uses playerController, buildManager and animalManager from here, so this has
    /// to run before Start's coroutine reaches them.
    /// </summary>
    public void SetUpManager()
    {
        // grab our references when we know they exist to this point
        cinematicManager = ScGameManager.Instance.GetCinematicManager();
        eventManager = ScGameManager.Instance.GetEventManager();
        playerController = ScGameManager.Instance.GetPlayerController();
        audioManager = ScGameManager.Instance.GetAudioManager();
        windowResize = ScGameManager.Instance.GetWindowResize();
        buildManager = ScGameManager.Instance.GetBuildablesManager();
        animalManager = ScGameManager.Instance.GetAnimalManager();
    }

    void Start()
    {
        StartCoroutine(SetInitialScene());
    }

    public void SetStartingScene(string sceneName)
    {
        nextScene = sceneName;
    }

    /// <summary>
    /// Sets the starting scene, then yields every frame until SetInitialScene has finished.
    /// </summary>
    public IEnumerator SetStartingSceneAndWait(string sceneName)
    {
        nextScene = sceneName;

        while(sceneManagerSetUp == false)
        {
            yield return null;
        }
    }

    /// <summary>
    /// The fader stays fully opaque and player collision stays off while preloading runs.
    /// </summary>
    public IEnumerator SetInitialScene()
    {
        faderCanvas.alpha = 1;
        playerController.ActivatePlayerCollision(false);


        yield return StartCoroutine(PreloadDependentScenes());

        // incase the next scene is starting the game
        if (nextScene == SceneName.RoomYourRoom.ToString() || nextScene == SceneName.MenuLoader.ToString())
        {
            activeScene = SceneManager.GetActiveScene();
            // do not reset the room so the entering items are not created twice
        }
        else
        {
            // get the full curtain up sequence when the player is not at room your room when the game starts
            activeScene = SceneManager.GetSceneAt(SceneManager.sceneCount - 2);
        }

        // For the menu loader nothing is loaded here. Otherwise the first SetNewScene runs with
        // refreshMatchingScene false, so a starting scene that is already active is not reloaded.
        if (nextScene != SceneName.MenuLoader.ToString())
        {
            refreshMatchingScene = false;
            SetNewScene(nextScene, null);
        }

        // Set as soon as the first transition is started; SetNewScene runs that transition in its
        // own coroutine, which may still be running.
        sceneManagerSetUp = true;
    }

    /// <summary>
    /// Handles one scene at a time: it loads the scene additively, waits on every scene controller
    /// found in all loaded scenes, then unloads the scene before moving to the next.
    /// </summary>
    public IEnumerator PreloadDependentScenes()
    {
        
        for (int i = 0; i < preloadScenes.Length; i++)
        {

            if (preloadScenes[i].ToString() != nextScene)
            {
                yield return SceneManager.LoadSceneAsync(preloadScenes[i].ToString(), LoadSceneMode.Additive);
                // wait for oam and grid generation in all preload scenes
                ScSceneController[] sceneControllers = FindObjectsOfType<ScSceneController>();
                for (int sControl = 0; sControl < sceneControllers.Length; sControl++)
                {
                    yield return sceneControllers[sControl].WaitForSceneToLoad();
                }

                yield return SceneManager.UnloadSceneAsync(preloadScenes[i].ToString());
            }
        }

        // get all pod data and preload them as well so the gens and OAMS are ready
        Dictionary<string, ScAnimalPodSave> podSaveData = buildManager.GetAllAnimalPods();

        foreach (ScAnimalPodSave podData in podSaveData.Values)
        {
            // The pod is made the animal manager's active pod before its pod scene is loaded,
            // waited on and unloaded.
            animalManager.SetActivePod(podData);
            SceneName podScene = podData.GetBuildingItemData().buildData.podScene;

            yield return SceneManager.LoadSceneAsync(podScene.ToString(), LoadSceneMode.Additive);
            ScSceneController[] sceneControllers = FindObjectsOfType<ScSceneController>();
            for (int sControl = 0; sControl < sceneControllers.Length; sControl++)
            {
                yield return sceneControllers[sControl].WaitForSceneToLoad();
            }
            yield return SceneManager.UnloadSceneAsync(podScene.ToString());
        }

        
    }

    public void ReturnToMainMenu()
    {
        StartCoroutine(RestartGame());
    }
    /// <summary>
    /// Fades the fader to opaque, then loads the menu loader in single mode, which replaces every
    /// loaded scene.
    /// </summary>
    public IEnumerator RestartGame()
    {
        yield return StartCoroutine(Fade(1));
        SceneManager.LoadScene(SceneName.MenuLoader.ToString());
    }

    public void SetLoadingScreen(LoadingScreens loadingScreenToSet)
    {
        loadingTransition = loadingScreenToSet;
    }

    /// <summary>
    /// A name missing from the build settings resets the loading screen to QuickLoad, adds a
    /// scene-fail pause notification and returns false.
    /// </summary>
    public bool IsSceneValid(string sceneName)
    {
        if (SceneUtility.GetBuildIndexByScenePath(sceneName) == -1)
        {
            SetLoadingScreen(LoadingScreens.QuickLoad);
            ScNotificationManager.Instance.AddSceneFailPause();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Ignored with a warning while a load is in progress. Order matters here. BeforeCurtainDown
    /// sets SceneIsLoading first. doorName is stored before CheckForEvent, so the event manager
    /// receives the requested door. An event redirect replaces any cinematic check.
    /// </summary>
    public void SetNewScene(string sceneName, string spawnPoint)
    {
        if (ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading) == false)
        {
            if (IsSceneValid(sceneName))
            {
                BeforeCurtainDown();
                previousScene = activeScene.name;
                nextScene = sceneName;
                doorName = spawnPoint;

                if (CheckForEvent(sceneName) == false)
                {
                    CheckForCine(sceneName);
                }

                StartCoroutine(NewSceneSequence());
            }
        }
        else
        {
            Debug.LogWarning("You are trying to load the scene " + sceneName + " before the last scene is finished. Scene fails to load. Check if a trigger collider is overlapping with the player when he enters the scene.");
        }
    }

    /// <summary>
    /// Redirects nextScene to the active event's scene, saves the requested door as the event entry
    /// point and replaces doorName with "Event". An event scene missing from the build returns
    /// false, so the cinematic check runs instead. A scene name containing "Event" with no active
    /// event is redirected using the event director found among the loaded objects.
    /// </summary>
    public bool CheckForEvent(string sceneName)
    {
        ScEventData eventData = eventManager.CheckForActiveEvent(sceneName);

        if (eventData != null)
        {
            if (IsSceneValid(eventData.name) == false)
            {
                return false;
            }

            eventManager.SetDoorEntryPoint(doorName);
            doorName = "Event";
            nextScene = eventData.name;
            SetLoadingScreen(eventData.GetLoadingScreen());
            return true;
        }

        // future proofing in case event data not set up correctly
        if (sceneName.Contains("Event"))
        {
            eventData = GameObject.FindObjectOfType<ScEventDirector>().GetEventData();
            
            eventManager.SetDoorEntryPoint(doorName);
            doorName = "Event";
            nextScene = eventData.name;
            SetLoadingScreen(eventData.GetLoadingScreen());
            return true;
        }
        return false;
    }
    /// <summary>
    /// Works like CheckForEvent for cinematics, using the "Cine" marker, but no entry door is
    /// saved. If the name contains "Cine" and no cinematic is active, the data comes from a
    /// cinematic director among the loaded objects.
    /// </summary>
    public void CheckForCine(string sceneName)
    {
        ScCinematicData cineData = cinematicManager.CheckForCinematic(sceneName);

        if (cineData != null)
        {
            if (IsSceneValid(cineData.name) == false)
            {
                return;
            }

            doorName = "Cine";
            nextScene = cineData.name;
            SetLoadingScreen(cineData.GetLoadingScreen());
            return;
        }

        // future proofing in case cinematic data not set up correctly
        if (sceneName.Contains("Cine"))
        {
            cineData = GameObject.FindObjectOfType<ScCinematicDirector>().GetCineData();

            doorName = "Cine";
            nextScene = cineData.name;
            SetLoadingScreen(cineData.GetLoadingScreen());
        }
    }

    /// <summary>
    /// Each step is awaited in turn, so the new scene loads only after the loading screen has faded
    /// in.
    /// </summary>
    public IEnumerator NewSceneSequence()
    {
        yield return StartCoroutine(LoadLoadingScreen());
        yield return StartCoroutine(LoadNewScene());

        yield return StartCoroutine(SetUpNewScene());
        yield return StartCoroutine(UnloadLoadingScene());
    }

    /// <summary>
    /// AfterCurtainDown runs only after the fade-in finishes, so the zoom, HUD and collision
    /// changes happen behind the loading screen.
    /// </summary>
    public IEnumerator LoadLoadingScreen()
    {
        yield return SceneManager.LoadSceneAsync(SceneName.LoadingScreen.ToString(), LoadSceneMode.Additive);
        loadingScreen = GameObject.FindObjectOfType<ScLoadingScreen>();
        yield return loadingScreen.FadeIn(loadingTransition);

        AfterCurtainDown();

        loadingScreen.StartLoadingActionSequence();
    }

    /// <summary>
    /// The persistent scene is never unloaded; any other active scene is unloaded before the next
    /// one is loaded additively.
    /// </summary>
    public IEnumerator LoadNewScene()
    {      
        // have to check in case the player entered a scene with a door, checked a cine door, and then went back in the scene door
        if (activeScene.name != nextScene || refreshMatchingScene)
        {
            // having this refresh is not necessary, but it acts as a safety incase we want to enter a scene but don't add the scene to the screen sequence list

            if (activeScene.name == nextScene)
            {
                Debug.LogWarning("K: WATCH IF THIS HAPPENS OUTSIDE OF EXPLORATION LEVEL LOADING THE SAME PLANETMAP. Requesting to load the same scene that is already loaded so we are refreshing.");
            }
            if (activeScene.name != "PersistantScene")
            {
                yield return SceneManager.UnloadSceneAsync(activeScene);
            }

            yield return SceneManager.LoadSceneAsync(nextScene, LoadSceneMode.Additive);
            // Making the new scene active means GetActiveSceneName reports it, and Unity places
            // newly created objects in it.
            activeScene = SceneManager.GetSceneByName(nextScene);
            SceneManager.SetActiveScene(activeScene);
        }
        // if entering 4 scenes in a row and then backtracking, the 4th scene is left open and the new scene is already loaded, causing the new scene to be skipped
        // for the entering another floor of generation if we are moving to a scene that was already generated we have to sometimes refresh the scene in the sequence before assets are unloaded
        refreshMatchingScene = true;
    }
    /// <summary>
    /// FindObjectOfType returns a single scene controller from any loaded scene, so this relies on
    /// the new scene's controller being the one found.
    /// </summary>
    public IEnumerator SetUpNewScene()
    {
        // wait for oam and grid generation
        yield return ScGameManager.Instance.WaitForLoading();
        
        ScSceneController sceneController = GameObject.FindObjectOfType<ScSceneController>();
        yield return sceneController.WaitForSceneToLoad();
        // update location, set floor info, place camera confiner, check for tutorial ships, change oxygen level, set player spawn

        sceneController.UpdateSceneDependencies();

        // Scene music is loaded from the controller before the player is placed.
        yield return audioManager.LoadSceneTracks(sceneController);

        // general doors have their own spawn working as well

        if (doorName != "Cine" && doorName != "Event")
        {
            // The matching door comes from the first door controller found, and the player is
            // placed at it.
            ScDoor matchingDoor = GameObject.FindObjectOfType<ScDoorController>().GetMatchingDoor(doorName);

            playerController.SetPosition(matchingDoor);

            

            // Doors numbered zero or below leave lastFloorVisited alone. For example, a door on
            // floor 3 sets it to 3, and a later door with floor 0 keeps it at 3.
            if (matchingDoor.GetFloorNumber() > 0)
            {
                lastFloorVisited = matchingDoor.GetFloorNumber();
            }
        }
    }

    /// <summary>
    /// BeforeCurtainUp fires after the loading actions end but before the transition out, which is
    /// when scene controllers set the camera confiner. The transition then resets to QuickLoad for
    /// the next change, and SceneIsLoading is cleared last, in AfterCurtainUp.
    /// </summary>
    public IEnumerator UnloadLoadingScene()
    {
        yield return loadingScreen.EndLoadingSequence();

        BeforeCurtainUp();
        yield return loadingScreen.TransitionInSequence();
        loadingTransition = LoadingScreens.QuickLoad;
        yield return SceneManager.UnloadSceneAsync(SceneName.LoadingScreen.ToString());
        AfterCurtainUp();
    }

    /// <summary>
    /// Sets the SceneIsLoading state through TimeAndControls before listeners run; from then on
    /// SetNewScene ignores new requests.
    /// </summary>
    private void BeforeCurtainDown()
    {
        ScGameManager.Instance.TimeAndControls(true, GameControllers.SceneIsLoading);

        if (BeforeCurtainDownListeners != null)
        {
            BeforeCurtainDownListeners();
        }
    }

    /// <summary>
    /// Clears the fader last, once the loading screen has faded in over it.
    /// </summary>
    private void AfterCurtainDown()
    {
        
        windowResize.SetNewZoomLevel(2f);
        ScUIManager.Instance.DisableHUD(true);
        playerController.ActivatePlayerCollision(false);

        if (AfterCurtainDownListeners != null)
        {
            AfterCurtainDownListeners();
        }

        faderCanvas.alpha = 0f;
    }

    /// <summary>
    /// The HUD and player collision come back only when the game manager says the HUD should be on;
    /// otherwise they stay off from AfterCurtainDown.
    /// </summary>
    private void BeforeCurtainUp()
    {
        windowResize.RevertToPreferZoom();

        if (ScGameManager.Instance.TurnOnHud())
        {           
            ScUIManager.Instance.DisableHUD(false);
            playerController.ActivatePlayerCollision(true);
        }
        

        if (BeforeCurtainUpListeners != null)
        {
            BeforeCurtainUpListeners();
        }
    }

    public void AfterCurtainUp()
    {
        if (AfterCurtainUpListeners != null)
        {
            AfterCurtainUpListeners();
        }
        ScGameManager.Instance.TimeAndControls(false, GameControllers.SceneIsLoading);


    }

    /// <summary>
    /// Moves alpha linearly toward the target and blocks raycasts meanwhile. abortCounter caps the
    /// loop at about fadeDuration of frame time, and alpha is snapped to the target afterwards.
    /// Example: fading from 0 to 1 with fadeDuration 0.5 gives a speed of 2 per second, about 0.033
    /// per frame at 60 fps. With fadeDuration 0 the loop is skipped and alpha snaps at once.
    /// </summary>
    public IEnumerator Fade(int alphaValue)
    {
        float abortCounter = 0f;
        faderCanvas.blocksRaycasts = true;
        float fadeSpeed = Mathf.Abs(faderCanvas.alpha - alphaValue) / fadeDuration;
        while (!Mathf.Approximately(faderCanvas.alpha, alphaValue) && (abortCounter < fadeDuration))
        {
            faderCanvas.alpha = Mathf.MoveTowards(faderCanvas.alpha, alphaValue, fadeSpeed * Time.deltaTime);
            abortCounter += Time.deltaTime;
            yield return null;
        }

        if (faderCanvas.alpha != alphaValue)
        {
            faderCanvas.alpha = alphaValue;
        }
        faderCanvas.blocksRaycasts = false;
    }

    /// <summary>
    /// Locking a scene that is already locked keeps its first message.
    /// </summary>
    public void LockScene(string sceneName, ScGeneralText lockMessage)
    {
        if (lockedScenes.ContainsKey(sceneName) == false)
        {
            lockedScenes.Add(sceneName, lockMessage);
        }
    }
    public void UnlockScene(string sceneName)
    {
        if (lockedScenes.ContainsKey(sceneName))
        {
            lockedScenes.Remove(sceneName);
        }
    }

    /// <summary>
    /// The lock-everything message takes priority over per-scene locks. Whenever a lock is found
    /// during an event, the event manager is told the player tried to leave.
    /// </summary>
    public ScGeneralText IsSceneLocked(string sceneToCheck)
    {
        if (lockedInMessage != null)
        {
            if (ScGameManager.Instance.GetGameState() == GameState.Event)
            {
                eventManager.PlayerAttemptToExitDoor();
            }
            return lockedInMessage;
        }
        else if (lockedScenes.ContainsKey(sceneToCheck))
        {

            if (ScGameManager.Instance.GetGameState() == GameState.Event)
            {
                eventManager.PlayerAttemptToExitDoor();
            }
            return lockedScenes[sceneToCheck];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Door locks work like scene locks, but LockEverything does not affect them.
    /// </summary>
    public void LockDoor(string doorName, ScGeneralText lockMessage)
    {
        if (lockedDoors.ContainsKey(doorName) == false)
        {
            lockedDoors.Add(doorName, lockMessage);
        }
        
    }
    public void UnlockDoor(string doorName)
    {
        if(lockedDoors.ContainsKey(doorName))
        {
            lockedDoors.Remove(doorName);
        }
    }
    public ScGeneralText IsDoorLocked(string doorName)
    {
        if (lockedDoors.ContainsKey(doorName))
        {
            if (ScGameManager.Instance.GetGameState() == GameState.Event)
            {
                eventManager.PlayerAttemptToExitDoor();
            }
            return lockedDoors[doorName];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// A non-null text makes IsSceneLocked return it for every scene until UnlockEverything clears
    /// it.
    /// </summary>
    public void LockEverything(ScGeneralText lockedInText)
    {
        lockedInMessage = lockedInText;
    }
    public void UnlockEverything()
    {
        lockedInMessage = null;
    }

    public void SetCave(string planetScene, string caveDoorName)
    {
        surfaceScene = planetScene;
        caveDoor = caveDoorName;
    }

    /// <summary>
    /// Parameterless delegate types for the four curtain events.
    /// </summary>
    public delegate void BeforeCurtainDownEvent();
    public delegate void AfterCurtainDownEvent();
    public delegate void BeforeCurtainUpEvent();
    public delegate void AfterCurtainUpEvent();
}
