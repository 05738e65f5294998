/*
 * Animal pod door set up at runtime from a pod save. An exterior door registers with a door
 * controller and targets the serialized scene. An inner door targets the active pod's home scene
 * and is entered just by the player walking into its zone. Interacting records the pod and scene
 * on the animal manager, runs the base door checks, and plays an open animation and sound when an
 * animator is set.
 */
using UnityEngine;

public class ScDoorAnimalPod : ScDoor
{
    [Header("EXTERIOR ANIMAL DOOR")]
    [SerializeField] private SceneName scene = SceneName.NULL;
    [SerializeField] private Animator anim = null;
    [SerializeField] private ScSoundData sfxDoorOpen = null;

    private bool isExteriorDoor = true;
    private string dynamicScene;

    private ScDoorController doorController;
    private ScAnimalManager animalManager;
    private ScAnimalPodSave podSave;

    public void SetUpAnimalDoor(ScAnimalPodSave podSaveForDoor, ScDoorController doorControllerToSet, bool exteriorDoor)
    {
        animalManager = ScGameManager.Instance.GetAnimalManager();

        podSave = podSaveForDoor;
        doorName = podSave.GetAnimalPodDoor();
        isExteriorDoor = exteriorDoor;
        // The GameObject is renamed to the door name because ScDoorController matches doors by
        // object name.
        gameObject.name = doorName;

        if (exteriorDoor)
        {
            doorController = doorControllerToSet;
            doorController.AddDoor(this);

            dynamicScene = scene.ToString();
        }
        else
        {
            dynamicScene = animalManager.GetActivePodHomeScene().ToString();
        }
    }

    /// <summary>
    /// Only exterior setup assigns doorController, so this applies to doors set up as exterior.
    /// </summary>
    public void RemoveAnimalDoor()
    {
        doorController.RemoveDoor(this);
    }

    public override void InteractPrimary()
    {
        // The pod and scene are recorded on the manager even when the door then turns out to be
        // locked.
        animalManager.SetActivePod(podSave);
        animalManager.SetActivePodScene(scene);
        if (isExteriorDoor)
        {
            animalManager.SetActivePodBaseScene();
        }

        if (CanDoorOpen(dynamicScene))
        {
            if (anim != null)
            {
                sfxDoorOpen.PlaySound();
                anim.SetBool("doorOpen", true);
            }
            UseDoor();
        }
    }

    public override void ObjectEnterDoorZone(GameObject collision)
    {
        if (!isExteriorDoor)
        {
            // Since this is an inner door, move through it without cicking.
            if (collision.gameObject.tag == "Player") { InteractPrimary(); }
        }
    }
}
