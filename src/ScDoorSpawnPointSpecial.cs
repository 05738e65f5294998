using UnityEngine;

public class ScDoorSpawnPointSpecial : ScDoor
{
    [SerializeField]
    private ScCaptainsChair captnChair;

    private bool curtainUpSubscribe;

    protected override void OnDisable()
    {
        base.OnDisable();
        // The flag keeps OnDisable from removing a handler that was never added or was already
        // removed.
        if (curtainUpSubscribe)
        {
            sceneManager.BeforeCurtainUpListeners -= SpecialAction;
            curtainUpSubscribe = false;
        }
    }

    /// <summary>
    /// Subscribes on every spawn request; SpecialAction unsubscribes itself after running once.
    /// </summary>
    public override Vector3 GetSpawnPosition()
    {
        sceneManager = ScGameManager.Instance.GetSceneManager();
        sceneManager.BeforeCurtainUpListeners += SpecialAction;
        curtainUpSubscribe = true;
        return base.GetSpawnPosition();
    }

    public void SpecialAction()
    {
        // special action can be set here for different places.
        if (captnChair != null)
        {
            // Setting the captains chair back the way it was for gameplay.
            captnChair.SitMode(false);
        }
        // Unsubscribe so the chair reset runs only once per spawn.
        sceneManager.BeforeCurtainUpListeners -= SpecialAction;
        curtainUpSubscribe = false;
    }
}
