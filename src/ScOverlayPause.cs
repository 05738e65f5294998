/*
 * Pauses the game once the open animation ends by zeroing the time scale and muting audio; going
 * back or closing undoes both and closes the overlay.
 */
using UnityEngine;
using TMPro;

public class ScOverlayPause : ScWindowBhvrOverlay
{
    [Header("WND PAUSE")]
    [SerializeField] private ScWndPause wndPauseBackdrop;
    [SerializeField] private TextMeshProUGUI pauseMemo;

    private ScAudioManager audioManager;

    /// <summary>
    /// PauseGame and ResumeGame both depend on audioManager being set here.
    /// </summary>
    public override void SetUpWindowOverlay()
    {
        audioManager = ScGameManager.Instance.GetAudioManager();

        base.SetUpWindowOverlay();
    }

    public void SetPauseMemo(string memoKey)
    {
        pauseMemo.text = ScLocalizationManager.Instance.GetUIText(memoKey).InterfaceText;
    }

    /// <summary>
    /// Pausing waits until the open animation has finished.
    /// </summary>
    public override void WindowOpenAnimationFinished()
    {
        base.WindowOpenAnimationFinished();

        //PAUSING THE GAME
        PauseGame();
    }

    /// <summary>
    /// Replaces the base behaviour without calling it and always selects defaultFirstSelect.
    /// </summary>
    public override void SetFirstSelectionOverlay()
    {
        ScInputManager.Instance.SetSelectable(defaultFirstSelect);
    }

    private void PauseGame()
    {
        Time.timeScale = 0;
        audioManager.MuteAllAudio(true);
    }

    public override void GoBackOrClose()
    {
        ResumeGame();
    }

    /// <summary>
    /// The backdrop is notified and audio and time are restored before the overlay closes itself.
    /// </summary>
    public void ResumeGame()
    {
        wndPauseBackdrop.PauseOverlayClosing();
        audioManager.MuteAllAudio(false);
        Time.timeScale = 1;
        CloseSelfOverlay();
    }

}
