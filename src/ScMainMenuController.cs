/*
 * Runs the main menu scene. On start it sets intro-flow controls, hides the HUD, links itself to
 * the menu window and loads save files if the window has none. The window opens when the scene
 * manager's curtain is about to rise and closes once it has dropped after a game start. The two
 * flags record which curtain events are subscribed, so OnDisable removes only live subscriptions.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScMainMenuController : MonoBehaviour
{
    [SerializeField] private CanvasGroup debugCanvas; //add canvas to manage visibility to this script (off in live)
    private ScSceneManager sceneManager;
    private ScWndMainMenu mainMenu;
    /// <summary>
    /// Holds the save ID given to PrepSaveToLoad; when it is empty, StartGame plays the intro
    /// instead of loading a save.
    /// </summary>
    private string activeSave = string.Empty;
    private bool subscribeBeforeCurtainUp = false;
    private bool subscribeAfterCurtainDown = false;

    private void OnDisable()
    {
        if (subscribeBeforeCurtainUp)
        {
            sceneManager.BeforeCurtainUpListeners -= MenuOn;
            subscribeBeforeCurtainUp = false;
        }

        if (subscribeAfterCurtainDown)
        {
            sceneManager.AfterCurtainDownListeners -= MenuOff;
            subscribeAfterCurtainDown = false;
        }
    }

    private void Start()
    {
        ScGameManager.Instance.TimeAndControls(true, GameControllers.IntroFlow);
        ScUIManager.Instance.DisableHUD(true);
        mainMenu = (ScWndMainMenu)ScUIManager.Instance.GetWindowBhvr(Window.mainMenu);
        mainMenu.SetUpMainMenuController(this);

        // Save loading runs as a coroutine, so Start finishes and makes the curtain subscription
        // below without waiting for it.
        if (!mainMenu.HaveSavesPreloaded())
        {
            StartCoroutine(LoadAllSavesSequence());
        }

        activeSave = string.Empty;
        sceneManager = ScGameManager.Instance.GetSceneManager();
        sceneManager.BeforeCurtainUpListeners += MenuOn;
        subscribeBeforeCurtainUp = true;
    }

    private IEnumerator LoadAllSavesSequence()
    {
        ScGameManager.Instance.LoadAllSaveFiles();

        //wait for save files to load
        while (ScGameManager.Instance.loadingSaveFiles)
        {
            yield return null;
        }

        yield return mainMenu.SetUpSaveFiles();
    }

    public void MenuOn()
    {
        ScUIManager.Instance.OpenWindow(Window.mainMenu);
        // The handler removes itself, so the menu opens only on the first curtain rise.
        sceneManager.BeforeCurtainUpListeners -= MenuOn;
        subscribeBeforeCurtainUp = false;
        
        // The debug canvas is shown only in Dev builds.
        if(ScGameManager.Instance.GetDebugManager().GetBuildType() == BuildType.Dev)
        {
            TurnDebugCanvasOn();
        }
        else
        {
            TurnDebugCanvasOff();
        }
    }

    public void PrepSaveToLoad(string saveID)
    {
        activeSave = saveID;
    }

    public void StartGame()
    {
        // This only queues MenuOff for the next curtain drop; the window stays open until then.
        CloseMainMenu();

        if (activeSave != string.Empty)
        {
            ScGameManager.Instance.LoadData(activeSave);
        }
        else
        {
            ScGameManager.Instance.StartIntroSequence();
        }
    }

    public void CloseMainMenu()
    {
        sceneManager.AfterCurtainDownListeners += MenuOff;
        subscribeAfterCurtainDown = true;
    }

    private void MenuOff()
    {
        TurnDebugCanvasOff();
        ScUIManager.Instance.CloseWindow();
        sceneManager.AfterCurtainDownListeners -= MenuOff;
        subscribeAfterCurtainDown = false;
    }

    public void TurnDebugCanvasOff()
    {
        debugCanvas.gameObject.SetActive(false);
    }

    public void TurnDebugCanvasOn()
    {
        debugCanvas.gameObject.SetActive(true);
    }
}
