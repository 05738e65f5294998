using UnityEngine;

[System.Serializable]
public class ScWalkPath
{
    #region class vars
    //this class stores the scene name, waypoints, and all the data required per scene that the NPC is on
    [SerializeField]
    private string sceneName;
    [SerializeField]
    private ScWalkDayData walkDayData;
    [SerializeField]
    private int indexInSchedule;

    [SerializeField]
    private float enterWalkPathTime;
    [SerializeField]
    private float exitWalkPathTime;
    private float EnterTimeInMin
    {
        get
        {
            // Entry is rounded to whole minutes but exit is not. For example, an entry of 7.51
            // hours gives 451 minutes.
            return Mathf.Round(enterWalkPathTime * 60);
        }
    }
    private float ExitTimeInMin
    {
        get
        {
            return exitWalkPathTime * 60;
        }
    }


    [SerializeField]
    //this is the array of waypoints that will be set in the editor and on the data SO
    private ScWaypoint[] waypoints;
    #endregion

    #region get methods
    public string GetScene()
    {
        return sceneName.ToString();
    }
    public float GetExitTimeInMin()
    {
        return ExitTimeInMin;
    }
    public ScWaypoint[] GetAllWaypoints()
    {
        return waypoints;
    }
    public ScWaypoint GetWaypointByIndex(int index)
    {
        return waypoints[index];
    }
    private Vector3 spawnPosition;
    public Vector3 GetSpawnPoint()
    {
        return spawnPosition;
    }
    private int waypointIndexToStart;
    public int GetWaypointIndexToStart()
    {
        return waypointIndexToStart;
    }
    public float GetWalkSpeed()
    {
        return walkDayData.GetSpeed();
    }
    #endregion

    #region set methods
    public void SetWalkPath(ScWalkDayData walkData, int index)
    {
        walkDayData = walkData;
        indexInSchedule = index;
    }
    public ScNPCData GetNPCRef()
    {
        return walkDayData.GetNPCData();
    }
    //stores the ScNPCMovement when NPC is currently moving so we can update it
    private ScNPCMovement activeMove;
    public void SetActiveNPCMove(ScNPCMovement npcMove)
    {
        activeMove = npcMove;
    }
    public ScNPCMovement GetNPCMoveController()
    {
        return activeMove;
    }
    public void UpdateCurrentIndexIfPathActive(int newCurWaypoint)
    {
        if (activeMove != null)
        {
            activeMove.SetCurrentWaypointIndex(newCurWaypoint);
        }
    }
    public void SetScene(string scene)
    {
        sceneName = scene;
    }
    //this is used every time the waypoint count is changed.
    public void CreateWaypoints(int waypointCount)
    {
        // Waypoints are rebuilt only when the count changes. Rebuilding replaces every waypoint
        // with fresh defaults; an unchanged count keeps all existing data.
        if (waypoints == null || waypoints.Length != waypointCount)
        {
            waypoints = new ScWaypoint[waypointCount];          
            for (int i = 0; i < waypointCount; i++)
            {
                ScWaypoint newWaypoint = new ScWaypoint(walkDayData, i);
                waypoints[i] = newWaypoint;
            }
        }
    }
    //this sets the waypoint from its waypoint behavior script
    public void SetWaypoint(int waypointNumber, ScWaypointBhvr waypointBhvr)
    {
        // A missing behaviour leaves that waypoint's previous data in place.
        if (waypointBhvr == null)
        {
            Debug.LogWarning("You are missing a " + "ScWaypointBhvr script on waypoint: " + waypointNumber);
            return;
        }
        waypoints[waypointNumber].SetUpWaypoint(waypointBhvr, walkDayData);
    }
    #endregion

    #region functions
    public bool IsNPCOnPath(float currentTime)
    {
        // The range is half-open, so at exactly the exit minute the NPC is no longer on this path.
        if (currentTime >= EnterTimeInMin && currentTime < ExitTimeInMin)
        {  
            return true;
        }
        return false;
    }
    public bool CheckIfPathActive(float currentTime)
    {
        if (currentTime >= EnterTimeInMin && currentTime < ExitTimeInMin)
        {
            SetPositionOnPath(currentTime);
            return true;
        }

        return false;
    }
    //sets the entry time from the previous path's exit time and recalculates all the waypoints of this path
    public void SetUpWalkPath(float previousPathExitTime)
    {
        // Converts minutes to hours. A negative value comes out as 0 and anything else passes
        // through, so 450 minutes gives 7.5.
        enterWalkPathTime = Mathf.Clamp(previousPathExitTime / 60, 0, previousPathExitTime / 60);
        CalculateWalkPathWaypoints(0);
    }
    //called when the waypoint is changed in editor
    public void WaypointDepartureTimeChanged(int index, float newDepartureTime)
    {
        // Recalculation starts after the edited waypoint, so its new departure is not recomputed.
        // For the last waypoint only the exit time is refreshed.
        waypoints[index].SetDepartureChange(newDepartureTime);
        //updates all the path calculations from the index on down.
        CalculateWalkPathWaypoints(index + 1);
        //this updates all walk paths after this one by adjusting their schedule times
        if (walkDayData != null)
        {
            // Later paths enter at this path's exit time, so they shift as well.
            walkDayData.AdjustPathTimingFromIndex(indexInSchedule + 1);
        }
    }
    //this calculates out the arrival and departure times for all the waypoints on this one scene path
    public void CalculateWalkPathWaypoints(int startingIndex)
    {
        // With no waypoints, the exit time keeps its previous value.
        if (waypoints.Length == 0)
        {
            return;
        }        
        //first waypoint calculation needs only to know when the NPC arrives on the path. we know then the leaving time.
        if (startingIndex == 0)
        {
            // Waypoint 0 has no predecessor, so its arrival is the path's entry minute.
            waypoints[0].CalculateFirstWaypoint(EnterTimeInMin, indexInSchedule);
            startingIndex++;
        }

        for (int i = startingIndex; i < waypoints.Length; i++)
        {
            // Each waypoint needs the departure of the one before it, so this must run in order.
            waypoints[i].CalculateWaypoint(waypoints[i - 1], indexInSchedule);
        }
        //sets the exit time of the path to the departure time of the last waypoint
        exitWalkPathTime = waypoints[waypoints.Length - 1].GetWayPtDepartureTime() / 60;
    }
    #endregion

    #region functions to show position on path given time
    //this function is used to set the initial walk path info when the path is not active
    public void SetPositionOnPathToFirstWaypoint()
    {
        // Requires at least one waypoint.
        spawnPosition = waypoints[0].GetCoord();
    }
    //called when the walk path is active. finds the position on the path for the given time
    //and the waypoint index to start from
    public void SetPositionOnPath(float currentTime)
    {
        // If no waypoint matches, the spawn position and start index keep their last values.
        for (int i = 0; i < waypoints.Length; i++)
        {
            // An exact match on either time places the NPC on that waypoint.
            if (waypoints[i].GetWayPtDepartureTime() == currentTime || waypoints[i].GetWayPtArrivalTime() == currentTime)
            {
                spawnPosition = waypoints[i].GetCoord();
                waypointIndexToStart = i;
                return;
            }
            else if (waypoints[i].GetWayPtDepartureTime() > currentTime)
            {
                // The NPC has arrived but not yet departed, so it is waiting on this waypoint.
                if (waypoints[i].GetWayPtArrivalTime() < currentTime)
                {
                    spawnPosition = waypoints[i].GetCoord();
                    waypointIndexToStart = i;
                    return;
                }
                ScWaypoint prevWaypoint = waypoints[i - 1];
                Vector3 origin = prevWaypoint.GetCoord();
                Vector3 target = waypoints[i].GetCoord();
                // Otherwise the NPC is walking from the previous waypoint. Example: departed at
                // 480, now 482, speed 2, real time 1.5 gives 6 units travelled, which is halfway
                // along a 12-unit leg.
                float distCoords = Vector3.Distance(origin, target);

                //the user chooses the speed, this is from data scriptable object
                float distanceTraveledByTime = ((currentTime - prevWaypoint.GetWayPtDepartureTime()) * (walkDayData.GetSpeed() * walkDayData.GetRealTime()));
                //we find the fraction of the distance traveled by the time between the two waypoints
                float journeyFraction = distanceTraveledByTime / distCoords;
                // Vector3.Lerp clamps the fraction to 0..1.
                spawnPosition = Vector3.Lerp(origin, target, journeyFraction);
                // The index points at the waypoint being walked from.
                waypointIndexToStart = i - 1;
                return;
            }
        }
    }
    #endregion
}
