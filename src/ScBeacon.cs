/*
 * Beacon that accepts interaction only when it is a checkpoint. For a new checkpoint, it locks
 * time and controls for a mini sequence and waits for the scene manager's curtain-up event before
 * playing the reveal animation. BeaconAnimComplete then shows the new-beacon text and releases
 * that lock. afterCurtainUpSubscribed tracks the pending subscription so that OnDisable can remove
 * it.
 */
using UnityEngine;

public class ScBeacon : ScInteractable
{
    [SerializeField] private Animator beaconAnim;
    
    [SerializeField] private string newBeaconKey;
    [SerializeField] private string beaconInfoKey;
    
    [SerializeField] private BoxCollider2D boxInteractCollider;
    
    private ScSceneManager sceneManager;
    
    private bool afterCurtainUpSubscribed;

    private void OnDisable()
    {
        if (afterCurtainUpSubscribed)
        {
            sceneManager.AfterCurtainUpListeners -= PlayNewBeaconAnim;
            afterCurtainUpSubscribed = false;
        }
    }

    public void SetUpBeacon(bool isCheckpoint, bool newBeacon)
    {
        // Non-checkpoint beacons disable their interact collider, so the player cannot reach
        // InteractPrimary on them.
        if (isCheckpoint)
        {
            boxInteractCollider.enabled = true;

            if (newBeacon)
            {
                ScGameManager.Instance.TimeAndControls(true, GameControllers.MiniSequence);
                sceneManager = ScGameManager.Instance.GetSceneManager();
                sceneManager.AfterCurtainUpListeners += PlayNewBeaconAnim;
                afterCurtainUpSubscribed = true;
            }
            else
            {
                beaconAnim.SetTrigger("isIdle");
            }
        }
        else
        {
            boxInteractCollider.enabled = false;
        }
    }

    public void PlayNewBeaconAnim()
    {
        // Unsubscribes first so the reveal fires once per SetUpBeacon call, even if the curtain
        // event is raised again.
        sceneManager.AfterCurtainUpListeners -= PlayNewBeaconAnim;
        afterCurtainUpSubscribed = false;

        beaconAnim.SetTrigger("reveal");
    }

    public void BeaconAnimComplete()
    {
        ScUIManager.Instance.CreateTextBox(newBeaconKey);
        ScGameManager.Instance.TimeAndControls(false, GameControllers.MiniSequence);
    }

    public override void InteractPrimary()
    {
        ScUIManager.Instance.CreateTextBox(beaconInfoKey);
    }
}
