/*
 * Fades a set of looping ambient sounds in after the scene manager's curtain-up event and out
 * before its curtain-down event, using fadeLoopDuration for both fades. Start prepares every loop
 * and subscribes both handlers. Each handler unsubscribes itself, so each fade runs at most once
 * per subscription.
 */
using UnityEngine;

public class ScAmbientAddOns : MonoBehaviour
{
    #region VARIABLES
    [SerializeField]
    private ScSoundLoop[] soundLoops;


    [Range(0.01f, 5f)]
    [SerializeField]
    private float fadeLoopDuration;


    private ScSceneManager sceneManager;


    /// <summary>
    /// These flags record which handler is still subscribed, so OnDisable removes only the handlers
    /// that have not already fired and removed themselves.
    /// </summary>
    private bool subscribeAfterCurtainUp;
    private bool subscribeBeforeCurtainDown;
    #endregion


    #region INIT
    private void OnDisable()
    {
        if (subscribeAfterCurtainUp)
        {
            sceneManager.AfterCurtainUpListeners -= FadeInAmbientAddOns;
            subscribeAfterCurtainUp = false;
        }

        if (subscribeBeforeCurtainDown)
        {
            sceneManager.BeforeCurtainDownListeners -= FadeOutAmbientAddOns;
            subscribeBeforeCurtainDown = false;
        }
    }

    private void Start()
    {
        // The scene manager has to be fetched before subscribing, because OnDisable uses this
        // reference whenever a flag is set.
        sceneManager = ScGameManager.Instance.GetSceneManager();


        sceneManager.AfterCurtainUpListeners += FadeInAmbientAddOns;
        subscribeAfterCurtainUp = true;

        sceneManager.BeforeCurtainDownListeners += FadeOutAmbientAddOns;
        subscribeBeforeCurtainDown = true;


        for (int i = 0; i < soundLoops.Length; i++)
        {
            soundLoops[i].SetUpSoundLoop();
        }
    }
    #endregion


    public void FadeInAmbientAddOns()
    {
        sceneManager.AfterCurtainUpListeners -= FadeInAmbientAddOns;
        subscribeAfterCurtainUp = false;

        for (int i = 0; i < soundLoops.Length; i++)
        {
            soundLoops[i].StartPlayingSFXLoop(fadeLoopDuration);
        }
    }

    public void FadeOutAmbientAddOns()
    {
        sceneManager.BeforeCurtainDownListeners -= FadeOutAmbientAddOns;
        subscribeBeforeCurtainDown = false;


        for (int i = 0; i < soundLoops.Length; i++)
        {
            soundLoops[i].StopPlayingSFXLoop(fadeLoopDuration);
        }
    }
}
