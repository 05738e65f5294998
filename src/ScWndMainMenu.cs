/*
 * Runs the main menu window. On opening it subscribes to the scene manager's curtain event to
 * start the intro animation. SetFirstSelection then works through pending work in order: a
 * prepared save to start, a new legal agreement, low disc space, load errors, and finally
 * restoring focus. Each call handles one case and returns, so later cases wait for a later call.
 * Save boxes are preloaded through ScWndMainMenuLoadOverlay, and games start through
 * ScMainMenuController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ScWndMainMenu : ScWindowBhvr
{
    [SerializeField]
    ScSelectableUI btnLoadSaves;
    [SerializeField]
    ScWndMainMenuLoadOverlay overlayLoadSaves;
    [SerializeField]
    ScSelectableUI btnSettingsOverlay;
    [SerializeField]
    ScWndSettingsOverlay overlaySettings;
    [SerializeField]
    ScWndMainMenuLegalOverlay overlayLegal;
    [SerializeField]
    ScSelectableUI btnGameInfo;
    [SerializeField]
    ScOverlayGameInfo overlayGameInfo;

    [SerializeField]
    GameObject translatedGameTitle;

    [SerializeField]
    string jsonLoadErrorKey;
    [SerializeField]
    string errorSavesFullKey;
    [SerializeField]
    string lowDiscSpaceErrorKey;

    List<ScErrorMessage> errorsOnLoad = new List<ScErrorMessage>();

    // bug fix variables
    bool delayFirstSelect = false;
    bool startGameReady = false;

    // important other manager scripts used
    ScMainMenuController mainMenuController;
    ScSceneManager sceneManager;
    ScDebugManager debugManager;

    // save files set up flag
    bool saveFilesLoaded = false;
    /// <summary>
    /// True only after SetUpSaveFiles finishes; OnDisable sets it back to false.
    /// </summary>
    public bool HaveSavesPreloaded()
    {
        return saveFilesLoaded;
    }

    // prepared to listen in case of a last minute close due to white curtain
    bool subscribeAfterCurtainUp = false;

    /// <summary>
    /// Drops a still-pending curtain subscription so StartMenuAnimation can't fire on a disabled
    /// menu.
    /// </summary>
    private void OnDisable()
    {
        UnsubscribeStartAnim();
        saveFilesLoaded = false;
    }

    // INITIALIZATION/SET UP

    public override void SetUpWindow()
    {
        base.SetUpWindow();
        sceneManager = ScGameManager.Instance.GetSceneManager();
        debugManager = ScGameManager.Instance.GetDebugManager();
    }

    public void SetUpMainMenuController
        (ScMainMenuController menuController)
    {
        mainMenuController = menuController;
    }

    public IEnumerator SetUpSaveFiles()
    {
        // set up save files
        yield return overlayLoadSaves.SetUpSaveFiles();
        saveFilesLoaded = true;
    }

    // WINDOW / OVERLAY CONTROL

    public override void BeforeOpening()
    {
        base.BeforeOpening();

        // set up game title for translations
        if (ScPlayerPrefsManager.GetLanguage() != 0)
        {
            // Any language setting other than 0 shows the translated title.
            translatedGameTitle.SetActive(true);
        }

        // bug fix to prevent highlighted load save
        // being bypassed by button highlight
        delayFirstSelect = true;
        // delayFirstSelect blocks SetFirstSelection until MainMenuInComplete clears it, and
        // startGameReady starts out false on each open.
        startGameReady = false;

        // bug fix to prevent intro animation start if last moment close
        errorsOnLoad = ScGameManager.Instance.GetErrorsOnLoad();
        sceneManager.AfterCurtainUpListeners += StartMenuAnimation;
        // The flag lets UnsubscribeStartAnim remove the handler exactly once, whether the curtain
        // event fires first or the menu is disabled first.
        subscribeAfterCurtainUp = true;
    }

    public void StartMenuAnimation()
    {
        wndAnimator.SetTrigger("startIntro");
        // Unsubscribes after the first trigger so the intro plays once per open.
        UnsubscribeStartAnim();
    }

    private void UnsubscribeStartAnim()
    {
        if (subscribeAfterCurtainUp)
        {
            sceneManager.AfterCurtainUpListeners -= StartMenuAnimation;
            subscribeAfterCurtainUp = false;
        }
    }

    public void MainMenuInComplete()
    {
        delayFirstSelect = false;
        SetFirstSelection();
    }

    public override void SetFirstSelection()
    {
        // if ready to load a save, close everything and load
        if (startGameReady)
        {
            // startGameReady is set by PrepSaveToLoad, so the first call after a save is picked
            // starts the game instead of selecting anything.
            StartGame();
            return;
        }

        if (!delayFirstSelect)
        {
            if (debugManager.NewBetaAgreement())
            {
                OpenLegalOverlay();

                return;
            }

            if (ScGameManager.Instance.LowDiscSpaceError())
            {
                FireLowDiscSpaceMessage();

                return;
            }

            if (errorsOnLoad.Count > 0)
            {
                FireNextJsonErrorMessage();

                return;
            }

            // Reached only when every check passes, so stored load errors are cleared only after
            // all of them have been shown.
            ScGameManager.Instance.ClearLoadErrorMessages();

            // lastSelection is used once and then cleared. Otherwise focus goes to the load button
            // when saves exist, or else to the default.
            if (lastSelection != null)
            {
                ScInputManager.Instance.SetSelectable(lastSelection);

                lastSelection = null;
            }
            else if (ScGameManager.Instance.GetSaveCount() > 0)
            {
                ScInputManager.Instance.SetSelectable(btnLoadSaves);
            }
            else
            {
                ScInputManager.Instance.SetSelectable(defaultFirstSelect);
            }
        }
    }

    public void FireLowDiscSpaceMessage()
    {
        ScUIManager.Instance.
            CreateMessageBox(lowDiscSpaceErrorKey);
    }

    public void FireNextJsonErrorMessage()
    {
        // Errors are shown from the end of the list, one per call; with errors A, B and C, C is
        // shown first.
        ScErrorMessage errorMessage =
            errorsOnLoad[errorsOnLoad.Count - 1];
        errorMessage.LogAllErrors();

        ScGeneralText messageBoxText = 
            ScLocalizationManager.Instance.GetText(jsonLoadErrorKey);
        // The $saveName and $jsonMessage tokens in the localized text are replaced with this
        // error's file name and last message.
        ScGeneralText withSaveNameText =
            ScUIManager.Instance.ReplaceSmartText(
                messageBoxText, "$saveName", errorMessage.GetSaveFileName());
        ScGeneralText withJsonMessageText =
            ScUIManager.Instance.ReplaceSmartText(
                withSaveNameText, "$jsonMessage",
            errorMessage.GetLastErrorMessage());

        ScUIManager.Instance.CreateMessageBoxGenTex(withJsonMessageText);

        errorsOnLoad.Remove(errorMessage);
    }

    public void OpenLegalOverlay()
    {
        ScUIManager.Instance.OpenWindowOverlay(overlayLegal);
    }

    public void OpenSettingsOverlay()
    {
        ScUIManager.Instance.OpenWindowOverlay(overlaySettings);
        // Remembers the opening button so focus returns to it after the overlay closes.
        lastSelection = btnSettingsOverlay;
    }

    public void OpenLoadSaveOverlay()
    {
        ScUIManager.Instance.OpenWindowOverlay(overlayLoadSaves);
        lastSelection = btnLoadSaves;
    }

    public void OpenGameInfoOverlay()
    {
        ScUIManager.Instance.OpenWindowOverlay(overlayGameInfo);
        lastSelection = btnGameInfo;
    }

    public void PrepSaveToLoad(string saveID)
    {
        mainMenuController.PrepSaveToLoad(saveID);
        startGameReady = true;
    }

    public void StartNewGame()
    {
        // Caps saves at 10; with 10 existing saves the save-full message shows and no game starts.
        if (ScGameManager.Instance.GetAllSaves().Count < 10)
        {
            StartGame();
        }
        else
        {
            ScUIManager.Instance.CreateMessageBox(errorSavesFullKey);
        }
    }

    public void StartGame()
    {
        mainMenuController.StartGame();
    }

    public void QuitApplication()
    {
        ScGameManager.Instance.QuitApplication();
    }
}
