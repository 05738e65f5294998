/*
 * Relays an animation event to the assigned building's DestroyBuilding. When no building is
 * assigned, it logs a warning naming the parent object.
 */
using UnityEngine;

public class ScBuildingsAnimationReciever : MonoBehaviour {
    [SerializeField]
    private ScBuilding buildingRef;

    public void DestroyBuilding() {
        if (buildingRef != null) {
            buildingRef.DestroyBuilding();
        }
        else {
            Debug.LogWarning("You need to assign the building script reference for: " + transform.parent.name + " to the animation reciever on the body of the building.");
        }
    }
}
