/*
 * Flags the main collision check as blocked by props while this trigger overlaps an object
 * carrying ScBuildingCollisionDelay, and clears the flag on exit.
 */
using UnityEngine;

public class ScNPCCollisionBuildables : MonoBehaviour
{
    [SerializeField] ScNPCCollisionCheck collisionCheckMain;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<ScBuildingCollisionDelay>())
        {
            collisionCheckMain.BlockedByProps(true);
        }
    }
    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.GetComponent<ScBuildingCollisionDelay>())
        {
            collisionCheckMain.BlockedByProps(false);
        }
    }
}
