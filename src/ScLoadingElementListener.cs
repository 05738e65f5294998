/*
 * Passes the end of a wipe or an action animation on to the loading screen, clearing the flag its
 * coroutines wait on.
 */
using UnityEngine;

public class ScLoadingElementListener : MonoBehaviour
{
    [SerializeField] private ScLoadingScreen loadingScreenController;

    //Wipe fading Sequence
    public void TransitionFinished()
    {
        loadingScreenController.FadingCompleted();
    }

    //Action Sequence
    public void ActionFinished()
    {
        loadingScreenController.ActionComplete();
    }
}
