/*
 * Forwards trigger enter and exit events for objects tagged Player or NPC to its assigned room
 * door, which tracks them.
 */
using UnityEngine;

public class ScDoorInteriorRoomTrigger : MonoBehaviour
{
    [SerializeField] private ScDoorInteriorRoom interiorRoomParent = null;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Objects with other tags never reach the door, so they don't count toward keeping it
        // open.
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "NPC")
        {
            interiorRoomParent.ObjectEnterDoorZone(collision.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player" || collision.gameObject.tag == "NPC")
        {
            interiorRoomParent.ObjectExitDoorZone(collision.gameObject);
        }
    }
}
