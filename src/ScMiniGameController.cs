/*
 * Runs one microbe mini-game round inside its additively loaded scene. On Start it moves the
 * camera and board onto the player and sizes the pixel-perfect camera to the window. It also takes
 * the loot from ScMiniGameManager, or debugLoot when none is pending. The frame opens either at
 * once or after the scene curtain rises; it hands the board this controller and the loot and sets
 * the animator's gameInProgress flag. WinGame or LoseGame record the score and clear that flag,
 * and GameClosed undims the music and returns the result to ScMiniGameManager.EndMiniGame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;

public class ScMiniGameController : MonoBehaviour
{
    [SerializeField] private ScLoot debugLoot;

    [SerializeField] private GameObject cameraObj;
    [SerializeField] private PixelPerfectCamera pixelPerfectMiniGame;
    [SerializeField] private Animator anim;
    [SerializeField] private GameObject faderObj;

    [SerializeField] private ScSoundData miniGameMusic;
    [SerializeField] private ScSoundData sfxWindowOpen;

    [SerializeField] private ScMiniGameBase miniGameBoard;

    /// <summary>
    /// Reset in Start and set only through WinGame or LoseGame; GameClosed sends it to the manager
    /// together with score.
    /// </summary>
    private bool winGame;
    private int score;
    private ScLoot pendingLoot;
    /// <summary>
    /// True only while OpenMiniGameFrame is registered on the curtain event; OpenMiniGameFrame also
    /// reads it to tell which opening path it was reached by.
    /// </summary>
    private bool subscribeCurtainUp;
    private bool subscribeWindowResize;
    private ScSceneManager sceneManager;
    private ScAudioManager audioManager;
    private ScMiniGameManager miniGameManager;
    private ScWindowResize windowResize;

    private void OnDisable()
    {
        if (subscribeCurtainUp)
        {
            sceneManager.AfterCurtainUpListeners -= OpenMiniGameFrame;
            subscribeCurtainUp = false;
        }
        if (subscribeWindowResize)
        {
            windowResize.WindowResizedListeners -= RecalulatePixelRatio;
            subscribeWindowResize = true;
        }
    }

    private void Start()
    {
        audioManager = ScGameManager.Instance.GetAudioManager();
        miniGameManager = ScGameManager.Instance.GetMiniGameManager();

        miniGameBoard.gameObject.SetActive(false);
        faderObj.SetActive(true);

        ScPlayerController playerController = ScGameManager.Instance.GetPlayerController();

        //set the mini games position to match the screen
        Vector3 cameraPos = playerController.transform.position;
        // Keeps the camera's own depth so only x and y follow the player; copying the player's z
        // could put the camera level with the sprites it renders.
        cameraPos.z = cameraObj.transform.position.z;
        cameraObj.transform.position = cameraPos;

        windowResize = ScGameManager.Instance.GetWindowResize();
        windowResize.WindowResizedListeners += RecalulatePixelRatio;
        subscribeWindowResize = true;
        // Called once directly so the sizes are right before any resize event arrives.
        RecalulatePixelRatio();

        transform.position = playerController.transform.position;
        miniGameBoard.transform.position = playerController.transform.position;

        pendingLoot = miniGameManager.GetPendingMiniGameLoot();
        if (pendingLoot == null) //this means we must be in debug mode
        {
            pendingLoot = debugLoot;
            // Writes the debug loot back into the manager because OpenMiniGameFrame reads the loot
            // from the manager, not from pendingLoot.
            miniGameManager.SetMiniGameLoot(pendingLoot);
            Debug.LogWarning("K: Microbe minigame set up in debug mode.");
        }

        winGame = false;

        // For missions and trophy rooms, there will be 3 scenes.
        // Maintain fader visibility until curtain is up
        if (SceneManager.sceneCount < 3)
        {
            sceneManager = ScGameManager.Instance.GetSceneManager();
            sceneManager.AfterCurtainUpListeners += OpenMiniGameFrame;
            subscribeCurtainUp = true;
        }
        else
        {
            // With three or more scenes loaded the frame opens immediately, skipping the curtain
            // wait and the TimeAndControls call made on the listener path.
            OpenMiniGameFrame();
        }
    }

    /// <summary>
    /// Sets the reference resolution to the screen size divided by 2.1, rounded down; a 1920x1080
    /// window gives 914x514.
    /// </summary>
    public void RecalulatePixelRatio()
    {
        pixelPerfectMiniGame.refResolutionX = Mathf.FloorToInt(Screen.width
            / 2.1f);
        pixelPerfectMiniGame.refResolutionY = Mathf.FloorToInt(Screen.height
            / 2.1f);
    }

    public void OpenMiniGameFrame()
    {
        // Only true when reached through the curtain listener; it then switches controls to the
        // mini-game and unsubscribes so a later curtain event cannot open the frame a second time.
        if (subscribeCurtainUp)
        {
            ScGameManager.Instance.TimeAndControls(true, GameControllers.MiniGame);

            // Don't need this anymore
            sceneManager.AfterCurtainUpListeners -= OpenMiniGameFrame;
            subscribeCurtainUp = false;
        }

        // Passes this controller so the board holds a reference back to it, along with the loot
        // currently stored in the manager.
        miniGameBoard.PrepMiniGameBoard(this, miniGameManager.GetPendingMiniGameLoot());
        sfxWindowOpen.PlaySound();

        // Music is dimmed here and undimmed in GameClosed; the bonus track itself is started
        // separately in PrepGameBoard.
        audioManager.DimMusicMixer(true);
        anim.SetBool("gameInProgress", true);
    }

    public void PrepGameBoard()
    {
        audioManager.StartBonusMusic(miniGameMusic);
        miniGameBoard.gameObject.SetActive(true);
    }

    public void MiniGameWindowOpen()
    {
        miniGameBoard.LaunchMiniGame();
    }

    public void DisableGameBoard()
    {
        audioManager.StopBonusMusic();
        miniGameBoard.gameObject.SetActive(false);
    }

    public void WinGame(int scoreToSet)
    {
        score = scoreToSet;
        winGame = true;
        EndGame();
    }

    public void LoseGame(int scoreToSet)
    {
        score = scoreToSet;
        winGame = false;
        EndGame();
    }

    /// <summary>
    /// Only clears the animator flag; the stored score and result wait until GameClosed sends them
    /// to the manager.
    /// </summary>
    private void EndGame()
    {
        anim.SetBool("gameInProgress", false);
    }

    public void GameClosed()
    {
        sfxWindowOpen.PlaySound();
        audioManager.DimMusicMixer(false);
        // The pair of winGame and score decides in ScMiniGameManager whether the loot is upgraded
        // and whether a prize is shown.
        ScGameManager.Instance
            .GetMiniGameManager().EndMiniGame(winGame, score);
    }
}
