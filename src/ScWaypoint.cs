/*
 * Stores one waypoint's copied scene data and its computed schedule times, all in minutes of the
 * day, with hour mirrors kept alongside. A path creates waypoints with defaults, copies settings
 * from a ScWaypointBhvr, then calculates them in order. The first is timed from the path's entry
 * time, and each later one from the previous departure, travel distance and speed. Calculation
 * also records the direction walked into the waypoint. Departure equals arrival unless a
 * wait-until hour is set.
 */
using UnityEngine;

[System.Serializable]
public class ScWaypoint
{
    #region class vars
    [SerializeField]
    private Vector3 coordinates;
    [SerializeField]
    private NPCState npcState;
    [SerializeField]
    [Range(-1f, 1f), Tooltip("X : -1 screen left, 1 screen right")]
    private int xFaceEnd;
    [Tooltip("Y: -1 for screen down, 1 for screen up")]
    [SerializeField]
    [Range(-1f, 1f)]
    private int yFaceEnd;    
    /// <summary>
    /// Hour of the day to wait until before leaving; -1 means leave on arrival.
    /// </summary>
    [SerializeField]
    private float waitUntilTime = -1;
    [SerializeField]
    private WalkDirection playerDirection;

    /// <summary>
    /// Hour mirrors of arrivalTime and departureTime, written alongside them. Only a warning
    /// message reads them back.
    /// </summary>
    [SerializeField]
    private float ArrivalTimeHours;
    [SerializeField]
    private float DepartureTimeHours;

    /// <summary>
    /// Minutes since the start of the day; these are the values the getters return.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private float arrivalTime;
    [HideInInspector]
    [SerializeField]
    private float departureTime;
    [SerializeField]
    private ScWalkDayData walkData;
    [SerializeField]
    private int indexInWalkPath;
    #endregion

    #region Get methods
    public int GetWaypointIndex()
    {
        return indexInWalkPath;
    }
    public Vector3 GetCoord()
    {
        return coordinates;
    }
    public NPCState GetNPCState()
    {
        return npcState;
    }
    public int GetXFaceDirection()
    {
        return xFaceEnd;
    }
    public int GetYFaceDirection()
    {
        return yFaceEnd;
    }
    public float GetWayPtArrivalTime()
    {
        return arrivalTime;
    }
    public float GetWayPtDepartureTime()
    {
        return departureTime;
    }
    public WalkDirection GetPlayerDirection()
    {
        return playerDirection;
    }
    public float GetWaitUntilTime()
    {
        return waitUntilTime;
    }
    #endregion

    #region Calculations
    //called from the walk path when its waypoints are created
    public ScWaypoint(ScWalkDayData walkDayData, int index)
    {
        coordinates = Vector3.zero;
        waitUntilTime = -1;
        npcState = NPCState.General;
        xFaceEnd = 0;
        // New waypoints start at the origin, with no wait, and facing screen down.
        yFaceEnd = -1;
        walkData = walkDayData;
        indexInWalkPath = index;
    }
    //called from path to copy the data of the waypoint behavior script, we need the walk day data for calcs
    public void SetUpWaypoint(ScWaypointBhvr waypointBhvr, ScWalkDayData walkDayData)
    {
        coordinates = waypointBhvr.GetWaypointCoord(); 
        waitUntilTime = waypointBhvr.GetWaitTime();
        npcState = waypointBhvr.GetNPCState();
        xFaceEnd = waypointBhvr.GetXFace(); 
        yFaceEnd = waypointBhvr.GetYFace();
        walkData = walkDayData;
    }
    public void SetUpPlayerDirection(WalkDirection directionOfPlayer)
    {
        playerDirection = directionOfPlayer;
    }
    //changed in path from editor
    public void SetDepartureChange(float newDepartureTime)
    {
        // Replaces only the departure. Arrival stays as calculated, and later waypoints are not
        // retimed here.
        departureTime = newDepartureTime;
        DepartureTimeHours = departureTime / 60;
    }
    //called from path to calculate the initial transitions of the NPC from entering the scene to the first waypoint of the path
    public void CalculateFirstWaypoint(float arrivalTime, int scheduleIndex)
    {
        SetArrivalAndDepartureTimes(arrivalTime, scheduleIndex);
    }
    //called from path to calculate the arrival, departure and walk direction from the previous waypoint
    public void CalculateWaypoint(ScWaypoint previousWaypoint, int scheduleIndex)
    {
        Vector3 prevCoords = previousWaypoint.GetCoord();
        float distCoords = Vector3.Distance(prevCoords, coordinates);

        if (walkData.GetSpeed() == 0)
        {
            Debug.LogError("walk speed is set to 0");
        }
        // Travel time is distance divided by speed times the real-time factor, added to the
        // previous departure. For example, previous departure 480, distance 6, speed 2 and factor
        // 1.5 give 480 + 6 / 3 = 482. A zero speed is only logged before this line.
        arrivalTime = previousWaypoint.GetWayPtDepartureTime() + distCoords / (walkData.GetSpeed() * walkData.GetRealTime());
        SetArrivalAndDepartureTimes(arrivalTime, scheduleIndex);
        // Records the direction walked from the previous waypoint into this one, with y growing
        // upward. If x and y both match, the earlier direction is kept.
        if (coordinates.x != prevCoords.x && coordinates.y != prevCoords.y)
        {
            if (prevCoords.x < coordinates.x && prevCoords.y > coordinates.y)
            {
                playerDirection = WalkDirection.DownRight;
            }
            else if (prevCoords.x < coordinates.x && prevCoords.y < coordinates.y)
            {
                playerDirection = WalkDirection.UpRight;
            }

            if (prevCoords.x > coordinates.x && prevCoords.y > coordinates.y)
            {
                playerDirection = WalkDirection.DownLeft;
            }
            else if (prevCoords.x > coordinates.x && prevCoords.y < coordinates.y)
            {
                playerDirection = WalkDirection.UpLeft;
            }
        }
        // only x or y changed
        else
        {
            if (coordinates.x != prevCoords.x)
            {
                if (prevCoords.x > coordinates.x)
                {
                    playerDirection = WalkDirection.Left;
                }
                else
                {
                    playerDirection = WalkDirection.Right;
                }
            }

            if (coordinates.y != prevCoords.y)
            {
                if (prevCoords.y > coordinates.y)
                {
                    playerDirection = WalkDirection.Down;
                }
                else
                {
                    playerDirection = WalkDirection.Up;
                }
            }
        }
    }

    public void SetArrivalAndDepartureTimes(float arrivalTm, int scheduleIndex)
    {
        arrivalTime = arrivalTm;
        ArrivalTimeHours = arrivalTime / 60;
        // 1440 is the number of minutes in a day, so any arrival at or after midnight is flagged
        // but still stored.
        if (arrivalTime >= 1440)
        {
            Debug.LogWarning(walkData.name + scheduleIndex + coordinates +
                " :the arrival time of this waypoint is past midnight, the NPC needs to be at final waypoint before midnight");
        }

        // Only the exact value -1 means no wait.
        if (waitUntilTime == -1)
        {
            departureTime = arrivalTime;
            DepartureTimeHours = departureTime / 60;
        }
        else
        {
            // A wait-until hour already passed on arrival still sets departure to that hour,
            // earlier than arrival, and logs a warning. For example, waiting until 9.5 with
            // arrival 600 gives departure 570.
            if (waitUntilTime * 60 < arrivalTime)
            {
                departureTime = waitUntilTime * 60;
                DepartureTimeHours = departureTime / 60;
                Debug.LogWarning(walkData.name + scheduleIndex + " " + coordinates + " departure time: "
                + DepartureTimeHours + " arrival time: " + ArrivalTimeHours);
            }
            else
            {
                departureTime = waitUntilTime * 60;
                DepartureTimeHours = departureTime / 60;
            }
        }
    }
    #endregion
}
