/*
 * Hidden door leading to the planet map's next scene. Setup plays a reveal sound for a new reveal
 * and sets its draw order by height. Interaction runs the base door checks, sets the shuttle
 * loading screen and uses the door.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ScDoorHiddenAdvance : ScDoor
{
    [Header("HIDDEN DOOR ADVANCE")]
    [SerializeField] private SortingGroup sortGroup = null;
    [SerializeField] private ScSoundData sfxDoorRevealed = null;
    [SerializeField] private ScSoundData sfxEnterDoor = null;

    private string nextScene;

    public void SetUpHiddenDoor(bool newReveal)
    {
        if (newReveal)
        {
            sfxDoorRevealed.PlaySound();
        }

        // Lower objects draw in front; e.g. y = 1.5 gives order -150, and y = -2 gives 200.
        sortGroup.sortingOrder = Mathf.RoundToInt(transform.position.y * 100) * -1;
    }

    public override void InteractPrimary()
    {
        ScLocationManager locManager = ScGameManager.Instance.GetLocationManager();
        // Fixed door name passed to the scene manager along with the next scene.
        doorName = "AwayShip";
        nextScene = locManager.GetPlanetMapNextScene();

        if (CanDoorOpen(nextScene))
        {
            sfxEnterDoor.PlaySound();
            sceneManager.SetLoadingScreen(LoadingScreens.ShuttleExplore);
            UseDoor();
        }
    }
}
