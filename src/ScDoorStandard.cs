/*
 * Door that opens by itself when the player walks into its zone, unless a scene is already
 * loading.
 */
using UnityEngine;

public class ScDoorStandard : ScDoor
{
    [Header("DOOR STANDARD AUTO TRANSITION SCENE OR PREVIOUS SCENE")]
    [Header("This game obj name must match in destination scene.")]

    [SerializeField]
    private bool usePreviousScene;
    [SerializeField]
    private SceneName scene;

    public override void InteractPrimary()
    {
        // The object name becomes doorName, which the header requires to match an object in the
        // destination scene.
        doorName = gameObject.name;
        string sceneTo = scene.ToString();

        if (usePreviousScene)
        {
            // The previous scene replaces the serialized scene when usePreviousScene is set.
            sceneTo = sceneManager.GetPreviousScene();
        }

        if (CanDoorOpen(sceneTo))
        {
            UseDoor();
        }
    }

    public override void ObjectEnterDoorZone(GameObject collision)
    {
        if (collision.gameObject.tag == "Player" && !ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading))
        {
            InteractPrimary();
        }
    }
}
