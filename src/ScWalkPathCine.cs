/*
 * Describes a cinematic route as the ScWaypointBhvrCine components found under this object.
 * SetUpCineWaypoints must run before any count, position or index lookup, because it fills the
 * array they all read. GetNextWaypointDirection turns each step between consecutive waypoints into
 * an eight-way WalkDirection. The editor gizmos draw the child transforms as a connected chain.
 */
using UnityEngine;

public class ScWalkPathCine : MonoBehaviour
{
    /// <summary>
    /// Null until SetUpCineWaypoints fills it.
    /// </summary>
    private ScWaypointBhvrCine[] cineWaypoints;
    [SerializeField]
    private Color gizmoColor = Color.blue;
    [SerializeField]
    private bool playerPath;
    public void SetUpCineWaypoints()
    {
        // GetComponentsInChildren searches this object and its descendants in hierarchy order, so
        // sibling order sets the route order.
        cineWaypoints = GetComponentsInChildren<ScWaypointBhvrCine>();
    }
    public int GetWaypointCount()
    {
        return cineWaypoints.Length;
    }
    public Vector3 GetStartingPosition()
    {
        return cineWaypoints[0].GetWaypointCoord();
    }
    public ScWaypointBhvrCine GetNextCineWaypoint(int index)
    {
        return cineWaypoints[index];
    }
    /// <summary>
    /// curWaypointIndex + 1 must be a valid index, and there is no wrap to the start, so the last
    /// waypoint has no next. Y grows upward: (0,0) to (1,-1) gives DownRight, and (2,5) to (2,3)
    /// gives Down.
    /// </summary>
    public WalkDirection GetNextWaypointDirection(int curWaypointIndex)
    {
        Vector3 curCoords = cineWaypoints[curWaypointIndex].GetWaypointCoord();
        Vector3 nextCoords = cineWaypoints[curWaypointIndex + 1].GetWaypointCoord();
        if (nextCoords.x != curCoords.x && nextCoords.y != curCoords.y)
        {
            if (curCoords.x < nextCoords.x && curCoords.y > nextCoords.y)
            {
                return WalkDirection.DownRight;
            }
            else if (curCoords.x < nextCoords.x && curCoords.y < nextCoords.y)
            {
                return WalkDirection.UpRight;
            }

            if (curCoords.x > nextCoords.x && curCoords.y > nextCoords.y)
            {
                return WalkDirection.DownLeft;
            }
            else if (curCoords.x > nextCoords.x && curCoords.y < nextCoords.y)
            {
                return WalkDirection.UpLeft;
            }
        }
        // only x or y changed
        else
        {
            if (nextCoords.x != curCoords.x)
            {
                if (curCoords.x > nextCoords.x)
                {
                    return WalkDirection.Left;
                }
                else
                {
                    return WalkDirection.Right;
                }
            }

            if (nextCoords.y != curCoords.y)
            {
                if (curCoords.y > nextCoords.y)
                {
                    return WalkDirection.Down;
                }
                else
                {
                    return WalkDirection.Up;
                }
            }
        }

        // Reached only when x and y both match. Identical points quietly default to Down, while
        // points that differ only in z are logged.
        if (nextCoords != curCoords)
        {
            Debug.Log("Calculating the walk direction on the walk path for this cine is not computing properly. Defaulting to down. " +
            "Previous Coordinates: " + curCoords + "  & Coordinates: " + nextCoords);
        }

        return WalkDirection.Down;
    }
    private void OnDrawGizmos()
    {
        // Needs at least one child. The first line drawn has zero length, and only direct children
        // are drawn.
        Vector3 waypointPos = transform.GetChild(0).position;
        foreach(Transform waypoint in transform)
        {
            Gizmos.color = gizmoColor;

            Gizmos.DrawSphere(waypoint.position, .2f);
            Gizmos.DrawLine(waypointPos, waypoint.position);
            waypointPos = waypoint.position;
        }
    }

}
