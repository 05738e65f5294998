/*
 * Passes every object entering or leaving this trigger to the parent door, with no tag filtering
 * here.
 */
using UnityEngine;

public class ScDoorTriggerZone : MonoBehaviour
{
    [SerializeField]
    private ScDoor doorParent;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        doorParent.ObjectEnterDoorZone(collision.gameObject);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        doorParent.ObjectExitDoorZone(collision.gameObject);
    }
}
