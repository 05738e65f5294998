/*
 * Runs a loading screen in ordered phases that share the animators FadeIn selects. FadeIn picks
 * the wipe-in, action and wipe-out animators for the screen type and waits for the wipe to close.
 * StartLoadingActionSequence swaps in the action animation behind an offscreen camera.
 * EndLoadingSequence finishes the action and starts the wipe-out, and TransitionInSequence waits
 * for that wipe to open. Each wait loop ends only when FadingCompleted or ActionComplete clears
 * its flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class ScLoadingScreen : MonoBehaviour
{
    [SerializeField] private GameObject virtualOffscreenCam;

    [Header("Wipes")]
    [SerializeField] private Animator fadeClose;
    [SerializeField] private Animator fadeOpen;
    [SerializeField] private Animator fadeCloseWhite;
    [SerializeField] private Animator fadeOpenWhite;
    [SerializeField] private Animator fadeSlowClose;
    [SerializeField] private Animator fadeSlowOpen;
    [SerializeField] private Animator elevatorClose;
    [SerializeField] private Animator elevatorOpen;

    [Header("Actions")]
    [SerializeField] private Animator elevatorUp;
    [SerializeField] private Animator elevatorDown;
    [SerializeField] private Animator load;
    [SerializeField] private Animator loadWhite;
    [SerializeField] private Animator shuttleIn;
    [SerializeField] private Animator shuttleOut;
    [SerializeField] private Animator shuttleExplore;
    [SerializeField] private Animator dayNew;

    [Header("SFX")]
    [SerializeField] private ScSoundData sfxNewDay;

    /// <summary>
    /// Set when a wipe starts and cleared only by FadingCompleted; the wait loops yield every frame
    /// until then.
    /// </summary>
    private bool inTransition;
    private bool inAction;

    private Animator transitionInAnimator;
    private Animator transitionOutAnimator;
    private Animator actionAnimator;
    private ScSoundData sfxLoadingComplete;

    private int currentFloor;
    private int nextFloor;

    private ScSceneManager sceneManager;
    private ScPlayerController playerController;

    //Wipe fading Sequence
    public void FadingCompleted()
    {
        inTransition = false;
    }

    //Action Sequence
    public void ActionComplete()
    {
        inAction = false;
    }

    /// <summary>
    /// The switch has no default, so a screen type it does not list keeps the animators from the
    /// previous call, and they are null on first use.
    /// </summary>
    public IEnumerator FadeIn(LoadingScreens loadingScreenToUse)
    {
        inTransition = true;
        // Reset on each call so that only NewDay, which assigns it below, plays a sound when
        // loading completes.
        sfxLoadingComplete = null;

        switch (loadingScreenToUse)
        {
            case LoadingScreens.QuickLoad:
                transitionInAnimator = fadeClose;
                transitionOutAnimator = fadeOpen;
                actionAnimator = load;
                break;
            case LoadingScreens.ElevatorDown:
                transitionInAnimator = elevatorClose;
                transitionOutAnimator = elevatorOpen;
                actionAnimator = elevatorDown;
                break;
            case LoadingScreens.ElevatorUp:
                transitionInAnimator = elevatorClose;
                transitionOutAnimator = elevatorOpen;
                actionAnimator = elevatorUp;
                break;
            case LoadingScreens.ShuttleIn:
                transitionInAnimator = fadeClose;
                transitionOutAnimator = fadeOpen;
                actionAnimator = shuttleIn;
                break;
            case LoadingScreens.ShuttleOut:
                transitionInAnimator = fadeClose;
                transitionOutAnimator = fadeOpen;
                actionAnimator = shuttleOut;
                break;
            case LoadingScreens.ShuttleExplore:
                transitionInAnimator = fadeClose;
                transitionOutAnimator = fadeOpen;
                actionAnimator = shuttleExplore;
                break;
            case LoadingScreens.NewDay:
                // NewDay stores the player controller in this field and rests the player;
                // TransitionInSequence later restores General through the same field.
                playerController = ScGameManager.Instance.GetPlayerController();
                playerController.SetPlayerState(PlayerState.Resting);
                transitionInAnimator = fadeClose;
                transitionOutAnimator = fadeSlowOpen;
                actionAnimator = dayNew;
                sfxLoadingComplete = sfxNewDay;
                break;
            case LoadingScreens.PassOut:
                transitionInAnimator = fadeSlowClose;
                transitionOutAnimator = fadeOpen;
                actionAnimator = load;
                break;
            case LoadingScreens.WhiteLoad:
                transitionInAnimator = fadeCloseWhite;
                transitionOutAnimator = fadeOpenWhite;
                actionAnimator = loadWhite;
                break;
            case LoadingScreens.HoloSim:
                transitionInAnimator = fadeClose;
                transitionOutAnimator = fadeSlowOpen;
                actionAnimator = load;
                break;
        }

        // Activating the wipe object starts its animation, and the loop then waits until
        // FadingCompleted clears inTransition.
        transitionInAnimator.gameObject.SetActive(true);

        while (inTransition)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Must run after FadeIn, because it uses the animators FadeIn chose; it hides the closed wipe,
    /// shows the action animation and marks the action as running.
    /// </summary>
    public void StartLoadingActionSequence()
    {
        virtualOffscreenCam.SetActive(true);
        transitionInAnimator.gameObject.SetActive(false);
        actionAnimator.gameObject.SetActive(true);
        inAction = true;
    }

    public IEnumerator EndLoadingSequence()
    {
        ScGameManager.Instance.GetPlayerController().ResetPlayerAnimationToIdle();

        if(sfxLoadingComplete != null)
        {
            sfxLoadingComplete.PlaySound();
        }

        // The action animation reports back through ActionComplete, which ends the wait below.
        actionAnimator.SetTrigger("finishedLoading");

        while(inAction)
        {
            yield return null;
        }

        // The flag is raised before the wipe-out object is activated, so TransitionInSequence
        // waits for that opening wipe's FadingCompleted.
        inTransition = true;
        transitionOutAnimator.gameObject.SetActive(true);
        actionAnimator.gameObject.SetActive(false);
        virtualOffscreenCam.SetActive(false);
    }

    public IEnumerator TransitionInSequence()
    {
        while (inTransition)
        {
            yield return null;
        }

        transitionOutAnimator.gameObject.SetActive(false);

        // Only NewDay selects dayNew and assigns playerController, so only a new-day sequence
        // returns the player to General here.
        if(actionAnimator == dayNew)
        {
            playerController.SetPlayerState(PlayerState.General);
        }
    }
}
