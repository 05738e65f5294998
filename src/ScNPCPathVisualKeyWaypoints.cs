/*
 * Draws editor gizmos for the child key waypoints: a sphere at each child and a line joining each
 * one to the previous, in child order.
 */
using UnityEngine;

public class ScNPCPathVisualKeyWaypoints : MonoBehaviour
{
    [SerializeField] private Color keyWaypointColor = Color.blue;

    private void OnDrawGizmos()
    {
        if (transform.childCount > 0)
        {
            // The first child's line runs to itself, so no first-pass check is needed.
            Vector3 prevPosition = transform.GetChild(0).position;


            foreach (Transform child in transform)
            {
                Gizmos.color = keyWaypointColor;
                Gizmos.DrawSphere(child.position, 0.2f);
                Gizmos.DrawLine(prevPosition, child.position);
                prevPosition = child.position;
            }
        }
    }
}
