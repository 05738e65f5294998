/*
 * Drives one cinematic scene from its start to its teardown. Start caches the managers, locks time
 * and controls under CinematicPlaying, makes this cine the current one, shows the skip button and
 * waits on the scene manager's BeforeCurtainUp event before anything plays. StartCine then loads
 * the location scenes additively one after another, fades up and plays the timeline; the
 * timeline's signals call the step methods, and PlayCineText holds the timeline paused until its
 * text box completes. EndCine runs the closing sequence at most once, undoing Start step by step
 * before calling CineCompleted. The subscription flags let OnDisable detach only what is still
 * attached.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs a cinematic scene. The scene's timeline plays the cinematic's steps and calls the public step methods
/// (MoveNPC, MovePlayer, PlayCineText, EndCine) from its signals; the cine controllers on the characters pause and continue it
/// from their waypoints. A custom setup can change the text, the NPCs and the scene before the cinematic starts,
/// and tidies up at its end. The cinematic is ended through the cinematic manager and its data.
/// </summary>
public class ScCinematicDirector : MonoBehaviour
{
    /// <summary>
    /// When true, SetUpAIPaths first adds each crew-member NPC who is not yet on the crew to it.
    /// </summary>
    [SerializeField] private bool debugUnlockNpcs = false;
    /// <summary>
    /// Optional; without it the cineScenes list is loaded and no custom setup or custom end runs.
    /// </summary>
    [SerializeField] private ScCinematicCustomSetup customLogic = null;
    [SerializeField] private ScCinematicData cineData = null;
    [SerializeField] private PlayableDirector timeline = null;
    [SerializeField] private ScSequenceFader cineFader = null;
    [Header("Location scenes loaded under the cinematic, replaced by a custom setup's dynamic scene")]
    [SerializeField] private string[] cineScenes = new string[0];
    [SerializeField] private ScWalkPathCine playerWalkPath = null;
    [SerializeField] private ScCinematicNPCPaths[] npcsInScene = new ScCinematicNPCPaths[0];

    /// <summary>
    /// Set from localization in Start before the custom setup runs, so a SetCustomCineText call
    /// made during CustomCineSetup replaces it.
    /// </summary>
    private ScCinematicText cineText;
    /// <summary>
    /// PlayCineText increments before reading, so the first call shows CineDialogue[0] and each
    /// later call shows the next line.
    /// </summary>
    private int cineTextIndex = -1;
    /// <summary>
    /// Filled by StartCineSequence; EndCineSequence unloads this same list, which is still empty if
    /// the cine ends before the curtain rises.
    /// </summary>
    private string[] scenesLoaded = new string[0];
    /// <summary>
    /// Set on entering EndCineSequence, so a skip and a timeline EndCine cannot both run it.
    /// </summary>
    private bool endCine = false;
    /// <summary>
    /// Added to the player only when playerWalkPath is set, and destroyed at the end.
    /// </summary>
    private ScPlayerCineController playerCineController;
    #region Cache
    private ScSceneManager sceneManager;
    private ScCinematicManager cinematicManager;
    private ScNPCManager npcManager;
    private ScPlayerController playerController;
    private ScBtnSkipCine skipButton;
    #endregion
    #region Subscribe State
    /// <summary>
    /// True while the matching handler is attached; each removal clears it, so OnDisable and the
    /// handler never both detach.
    /// </summary>
    private bool subscribeBeforeCurtainUp;
    private bool subscribeTextComplete;
    #endregion

    public ScCinematicData GetCineData()
    {
        return cineData;
    }

    public bool DebugUnlockNPCs()
    {
        return debugUnlockNpcs;
    }

    public void SetCustomCineText(ScCinematicText customCineText)
    {
        cineText = customCineText;
    }

    public ScCinematicNPCPaths[] GetNpcsInScene()
    {
        return npcsInScene;
    }

    public void SetNPCsInScene(ScCinematicNPCPaths[] npcPaths)
    {
        npcsInScene = npcPaths;
    }

    private void OnDisable()
    {
        if (subscribeBeforeCurtainUp)
        {
            sceneManager.BeforeCurtainUpListeners -= StartCine;
            subscribeBeforeCurtainUp = false;
        }
        if (subscribeTextComplete)
        {
            ScUIManager.Instance.TextCompletedListeners -= CineTextComplete;
            subscribeTextComplete = false;
        }
        if (skipButton != null)
        {
            skipButton.execute.RemoveListener(SkipCine);
            skipButton = null;
        }
    }

    void Start()
    {
        sceneManager = ScGameManager.Instance.GetSceneManager();
        cinematicManager = ScGameManager.Instance.GetCinematicManager();
        npcManager = ScGameManager.Instance.GetNPCManager();
        playerController = ScGameManager.Instance.GetPlayerController();

        // Undone by the matching false call in EndCineSequence.
        ScGameManager.Instance.TimeAndControls(true, GameControllers.CinematicPlaying);
        cinematicManager.SetCurrentCine(cineData);
        cineData.ActivateCine();
        cineText = ScLocalizationManager.Instance.GetCineText(cineData.saveID);

        skipButton = ScUIManager.Instance.GetCineSkipBtn();
        skipButton.execute.AddListener(SkipCine);
        skipButton.gameObject.SetActive(true);

        // Nothing plays until the scene manager raises BeforeCurtainUp, which calls StartCine.
        sceneManager.BeforeCurtainUpListeners += StartCine;
        subscribeBeforeCurtainUp = true;

        // The custom setup runs before the characters are placed: it may change the NPCs and their paths.
        if (customLogic != null)
        {
            customLogic.CustomCineSetup();
        }
        SetUpAIPaths();
        SetUpPlayerPath();
    }

    /// <summary>
    /// Places the NPCs of the cinematic on their paths. NPCs that are not on the crew are left out if set to hide.
    /// </summary>
    public void SetUpAIPaths()
    {
        for (int i = 0; i < npcsInScene.Length; i++)
        {
            ScNPCSave npcSave = npcManager.GetNPCSave(npcsInScene[i].GetNPCData());

            // Only NPCs whose data marks them as crew members are added, and only under
            // debugUnlockNpcs.
            if (debugUnlockNpcs && !npcSave.OnCrew() && npcSave.npcData.IsCrewMember())
            {
                npcManager.AddNPCToCrew(npcSave, false);
            }

            // Example: an NPC who is off the crew and has hideIfLocked set to true gets no object
            // and no cine controller.
            if (npcSave.OnCrew() || !npcsInScene[i].hideIfLocked)
            {
                // Spawned at the world origin; the cine controller added next receives this
                // director and the NPC's walk path.
                GameObject npcCineObject = Instantiate(npcsInScene[i].GetNPCPrefab(), Vector3.zero, Quaternion.identity);
                ScNPCCineController npcCineController = npcCineObject.AddComponent<ScNPCCineController>();
                // Stored on the path entry, through which MoveNPC and StopAndResetNPC reach the
                // NPC.
                npcsInScene[i].SetCineController(npcCineController);
                npcCineController.SetUpNPCCineController(this, npcsInScene[i].GetWalkPath());
            }
        }
    }

    private void SetUpPlayerPath()
    {
        if (playerWalkPath != null)
        {
            playerCineController = playerController.gameObject.AddComponent<ScPlayerCineController>();
            playerCineController.SetUpPlayerCineController(this, playerController, playerWalkPath);
        }
    }

    public void StartCine()
    {
        // Unhooks even when StartCine is called directly, so a later curtain-up cannot start a
        // second sequence.
        if (subscribeBeforeCurtainUp)
        {
            sceneManager.BeforeCurtainUpListeners -= StartCine;
            subscribeBeforeCurtainUp = false;
        }

        StartCoroutine(StartCineSequence());
    }

    IEnumerator StartCineSequence()
    {
        if (customLogic != null && customLogic.UseDynamicScenes())
        {
            // A dynamic scene replaces the whole cineScenes list with that one scene.
            scenesLoaded = new string[] { customLogic.GetDynamicScene() };
        }
        else
        {
            scenesLoaded = cineScenes;
        }

        for (int i = 0; i < scenesLoaded.Length; i++)
        {
            if (sceneManager.IsSceneValid(scenesLoaded[i]))
            {
                // Each load finishes before the next one starts, and the timeline plays only after
                // all of them have loaded.
                yield return SceneManager.LoadSceneAsync(scenesLoaded[i], LoadSceneMode.Additive);
            }
        }

        if (cineFader != null)
        {
            yield return cineFader.ForceFadeUp();
        }

        timeline.Play();
    }

    #region Cinematic Steps
    public void PauseCine()
    {
        timeline.Pause();
    }

    public void ContinueCine()
    {
        timeline.Resume();
    }

    public void MoveNPC(int npcIndex)
    {
        // An index into npcsInScene in its current order, which SetNPCsInScene can change.
        npcsInScene[npcIndex].MoveNPC();
    }

    public void MovePlayer()
    {
        playerCineController.Move();
    }

    /// <summary>
    /// Shows the next line of the cinematic's dialogue. The cinematic waits until the text is finished.
    /// </summary>
    public void PlayCineText()
    {
        // The timeline stays paused until CineTextComplete resumes it.
        PauseCine();
        cineTextIndex++;

        ScUIManager.Instance.TextCompletedListeners += CineTextComplete;
        subscribeTextComplete = true;
        ScUIManager.Instance.CreateTextBox(cineText.CineDialogue[cineTextIndex], null);
    }

    public void CineTextComplete()
    {
        // ContinueCine runs even when no subscription is recorded.
        if (subscribeTextComplete)
        {
            ScUIManager.Instance.TextCompletedListeners -= CineTextComplete;
            subscribeTextComplete = false;
        }

        ContinueCine();
    }

    public void SkipCine()
    {
        EndCine();
    }

    public void EndCine()
    {
        if (!endCine)
        {
            StartCoroutine(EndCineSequence());
        }
    }

    public IEnumerator EndCineSequence()
    {
        // Set before the first yield, so a second EndCine during the fade finds it true.
        endCine = true;
        // Stopping the timeline means no further step signals fire.
        timeline.Stop();

        skipButton.execute.RemoveListener(SkipCine);
        skipButton.gameObject.SetActive(false);
        // Nulled so that OnDisable does not remove the listener a second time.
        skipButton = null;

        if (customLogic != null)
        {
            customLogic.CustomCineEnd();
        }

        if (cineFader != null)
        {
            // The fade down completes before any scene unloads.
            yield return cineFader.ForceFadeDown();
        }

        for (int i = 0; i < scenesLoaded.Length; i++)
        {
            if (sceneManager.IsSceneValid(scenesLoaded[i]))
            {
                yield return SceneManager.UnloadSceneAsync(scenesLoaded[i]);
            }
        }

        // Return everyone to their original templates
        for (int i = 0; i < npcsInScene.Length; i++)
        {
            npcsInScene[i].StopAndResetNPC();
        }
        if (playerCineController != null)
        {
            playerCineController.StopAndResetPlayer();
            // The player is reset first, then the added component is removed from the player.
            Destroy(playerCineController);
        }

        // Clears the cine that Start set as the current one.
        cinematicManager.SetCurrentCine(null);
        ScGameManager.Instance.TimeAndControls(false, GameControllers.CinematicPlaying);

        // On cinematic complete tasks (tracking, off the cine save list, next scene or end of day, following cines)
        cineData.CineCompleted(sceneManager);
    }
    #endregion
}
