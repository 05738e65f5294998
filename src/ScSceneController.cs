/*
 * Holds one scene's settings and is driven by the scene manager while the scene loads. Awake marks
 * the scene as pending when a map generator is assigned, and WaitForSceneToLoad polls until
 * MapGenerated clears that flag. UpdateSceneDependencies then pushes ambience, outfit and surface
 * settings to the game-wide controllers and may spawn microbes and a spaceboard. It also
 * subscribes UpdateMapBoundary to the manager's before-curtain-up event, so the camera confiner is
 * set just before the scene is revealed. That subscription is dropped on its first call or on
 * disable, whichever comes first.
 */
using System.Collections;
using UnityEngine;

public class ScSceneController : MonoBehaviour
{
    [Header("Controls loading and unloading.")]
    [SerializeField] private SceneCategory sceneType;
    [SerializeField] private PlayerOutfit sceneOutfit;
    [SerializeField] private ScMapGenerator mapGenerator;
    [SerializeField] private ScObjectSpawner objectSpawner;
    [SerializeField] private bool noBoundary; // overrides the constraint function error
    [SerializeField] private ScMapBoundary mapBoundary;
    [SerializeField] private ScMicrobeController microbeController;
    [SerializeField] private AmbientState ambientSettings;

    [Header("MUSIC POOL OR DAY MUSIC IF ONLY ONE TRACK SELECTION")]
    [SerializeField] private bool resetMusicOnEntry;
    [SerializeField] private bool canRestartTimerMusic;
    [SerializeField] private ScMusicPoolData dayMusicPool;
    [SerializeField] private ScMusicData overrideMusicPool;

    [SerializeField] private SurfaceTexture defaultSurfaceTexture = SurfaceTexture.Metal;

    [SerializeField] private ScSoundData dayAmbience;
    [SerializeField] private ScSoundData nightAmbience;
    [SerializeField] private GameObject npcParent; // for ship

    [SerializeField] private ScDoorController doorControllerForScene;

    /// <summary>
    /// True from Awake until MapGenerated runs, and only when a map generator is assigned; scenes
    /// without one never wait.
    /// </summary>
    private bool waitMapGenerator;
    ScPlayerController playerController;
    ScAudioManager audioManager;
    ScTime timeManager;
    ScSceneManager sceneManager;
    /// <summary>
    /// Tracks whether UpdateMapBoundary is currently subscribed, so the handler is removed only
    /// once whether it fires, the object is disabled, or both happen.
    /// </summary>
    private bool subscribeBeforeCurtain;

    public ScMapBoundary GetMapBoundary()
    {
        return mapBoundary;
    }
    public SceneCategory GetSceneType()
    {
        return sceneType;
    }
    public PlayerOutfit GetSceneOutfit()
    {
        return sceneOutfit;
    }
    public ScSoundData GetAmbienceDayTrack()
    {
        return dayAmbience;
    }
    public ScSoundData GetAmbienceNightTrack()
    {
        return nightAmbience;
    }
    public ScDoorController GetDoorControllerForScene()
    {
        return doorControllerForScene;
    }

    private void OnDisable()
    {
        if (subscribeBeforeCurtain)
        {
            sceneManager.BeforeCurtainUpListeners -= UpdateMapBoundary;
            subscribeBeforeCurtain = false;
        }
    }

    void Awake()
    {
        if (mapGenerator != null)
        {
            waitMapGenerator = true;
        }
    }
    void Start()
    {
        timeManager = ScGameManager.Instance.GetTimeManager();
        playerController = ScGameManager.Instance.GetPlayerController();
        sceneManager = ScGameManager.Instance.GetSceneManager();

        if (ScGameManager.Instance.GetGameControllerStat(GameControllers.CinematicPlaying))
        {
            playerController.UpdateSceneDependencies(sceneOutfit, defaultSurfaceTexture, sceneType);
        }

        // if restarting a scene within an event update the confiner
        if (ScGameManager.Instance.GetGameControllerStat(GameControllers.InEvent))
        {
            UpdateMapBoundary();
        }
        
    }

    /// <summary>
    /// Yields one frame at a time while the map generator is pending; with no generator it sets the
    /// UI on the first step. The scene manager yields on this before using the scene.
    /// </summary>
    public IEnumerator WaitForSceneToLoad()
    {
        while (waitMapGenerator)
        {
            yield return null;
        }
        ScUIManager.Instance.SetUIForSceneType(sceneType);
    }
    public void MapGenerated()
    {
        waitMapGenerator = false;
    }

    /// <summary>
    /// Uses playerController and sceneManager cached in Start, so it relies on Start having run
    /// first.
    /// </summary>
    public void UpdateSceneDependencies()
    {
        ScGameManager.Instance.UpdateSceneControllers(this, mapGenerator);

        // The second argument tells the ambience controller whether this scene is on the ship.
        ScGameManager.Instance.GetAmbienceController().UpdateAmbienceScene(ambientSettings, sceneType == SceneCategory.onShip);
        playerController.UpdateSceneDependencies(sceneOutfit, defaultSurfaceTexture, sceneType);


        if (microbeController != null)
        {
            microbeController.CreateMicrobes();
        }

        // A spaceboard is considered only on surface scenes and only when the tracker approves
        // this scene; without an object spawner it is skipped with a warning.
        if (sceneType == SceneCategory.onSurface)
        {
            ScSpaceboardTracker spaceboardTracker = playerController.GetSpaceboardTracker();
            if (spaceboardTracker.ShouldSpawnSpaceboard(sceneManager.GetActiveSceneName()))
            {
                if (objectSpawner != null)
                {
                    objectSpawner.CreateSpaceboardObj(spaceboardTracker);
                }
                else
                {
                    Debug.LogWarning("K: The spaceboard was not created because there is no object spawner assigned to the scene controller.");
                }
            }
        }


        // Defers setting the confiner to the manager's BeforeCurtainUp step; UpdateMapBoundary
        // removes this subscription itself, so it fires once per load.
        sceneManager.BeforeCurtainUpListeners += UpdateMapBoundary;
        subscribeBeforeCurtain = true;
    }

    /// <summary>
    /// Picks the confiner source in order: an assigned boundary wins, then noBoundary turns the
    /// confiner off. Otherwise only a warning is logged and the confiner is left as it was.
    /// </summary>
    public void UpdateMapBoundary()
    {
        if (subscribeBeforeCurtain)
        {
            sceneManager.BeforeCurtainUpListeners -= UpdateMapBoundary;
            subscribeBeforeCurtain = false;
        }

        ScConfinerUpdater confiner = ScGameManager.Instance.GetCamConfinerUpdater();
        if (mapBoundary != null)
        {
            confiner.UpdateConfiner(mapBoundary.GetMapBoundary());
        }
        else if (noBoundary)
        {
            confiner.TurnOffConfiner();
        }
        else
        {
            Debug.LogWarning("K: You do not have a map boundary in this scene that is hooked up to the scene controller.");
        }
    }

    /// <summary>
    /// The override track takes priority over the day pool, and with neither assigned the result is
    /// null. rerollMusicPool is passed to the pool unchanged.
    /// </summary>
    public ScMusicData GetMusicTrack(bool rerollMusicPool)
    {
        if(overrideMusicPool != null)
        {
            return overrideMusicPool;
        }
        else if (dayMusicPool != null)
        {
            return dayMusicPool.GetTrackFromPool(rerollMusicPool); 
        }
        return null;
    }
    public bool ResetMusic()
    {
        return resetMusicOnEntry;
    }

    public bool CanRestartTimerMusic()
    {
        return canRestartTimerMusic;
    }
    /// <summary>
    /// When no parent is assigned, creates an empty NPCs object at the origin and stores it, so
    /// later calls reuse the same object.
    /// </summary>
    public Transform GetNPCParentFolder()
    {
        if(npcParent == null)
        {
            npcParent = new GameObject("NPCs");
            npcParent.transform.position = new Vector3(0, 0, 0);
            Debug.LogWarning("Create a folder called -NPCs- in the scene and drag the reference to the scene controller script. Set the Z position to 0 for raycasting order.");
        }
        return npcParent.transform;
    }

}
