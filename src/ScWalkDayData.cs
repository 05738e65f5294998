using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "STA/AI/New Walk Day")]
public class ScWalkDayData : ScriptableObject
{
    #region class vars
    [SerializeField]
    private List<ScWalkPath> walkPaths = new List<ScWalkPath>();
    [SerializeField]
    private ScNPCData npcData;
    [SerializeField]
    private ScFloatVariable realMinPerGameHour;
    #endregion

    #region public get/set methods
    public List<ScWalkPath> GetAllWalkPaths()
    {
        return walkPaths;
    }
    public ScWalkPath GetWalkPathByIndex(int pathIndex)
    {
        return walkPaths[pathIndex];
    }
    public float GetSpeed()
    {
        return npcData.GetWalkingSpeed();
    }
    public ScNPCData GetNPCData()
    {
        return npcData;
    }
    public void SetNPCData(ScNPCData npcDataToSet)
    {
        npcData = npcDataToSet;
    }
    #endregion

    #region functions
    public float GetRealTime()
    {
        // This value is multiplied with the walking speed whenever waypoint times and positions on
        // the path are computed.
        return realMinPerGameHour.floatValue;
    }
    public string GetOwnerName()
    {
        return npcData.GetName();
    }
    public int GetWalkPathCount()
    {
        // Returns 0 when the list is null.
        if (walkPaths != null)
        {
            return walkPaths.Count;
        }
        return 0;
    }
    //adds an new scene waypoint set for the NPC, starting with one waypoint
    public void AddWalkPath()
    {
        ScWalkPath newWalkPath = new ScWalkPath();
        walkPaths.Add(newWalkPath);
        int newSceneWaypointIndex = walkPaths.Count - 1;
        // The path must be linked to this day before its waypoints are created, because each new
        // waypoint takes the day data from the path.
        newWalkPath.SetWalkPath(this, newSceneWaypointIndex);
        AdjustWaypointCount(newSceneWaypointIndex, 1);
    }
    //sets the scene of the walk path at the given index
    public void UpdateScene(int index, string sceneName)
    {
        walkPaths[index].SetScene(sceneName);
    }
    //updates the number of waypoints on a given walk path. 
    // if this is a new number then it creates new ScWaypoints
    public void AdjustWaypointCount(int index, int wayptCount)
    {
        walkPaths[index].CreateWaypoints(wayptCount);
    }
    //sets the data of a waypoint behavior script on the matching waypoint of the walk path
    public void SetUpWaypoints(int index, int waypointNumber, ScWaypointBhvr waypointDetails)
    {
        walkPaths[index].SetWaypoint(waypointNumber, waypointDetails);
    }
    public void AdjustPathTimingFromIndex(int walkingPathIndex)
    {
        //this loops through the walk paths from the index and recalculates all of the arrival and departure times in the waypoints going forward
        for (int i = walkingPathIndex; i < walkPaths.Count; i++)
        {
            // Path 0 always enters at minute 0. Every later path enters when the one before it
            // exits, so the loop must run forward.
            float prevPathExitTime = 0;
            if (i != 0)
            {
                prevPathExitTime = walkPaths[i - 1].GetExitTimeInMin();
            }
            walkPaths[i].SetUpWalkPath(prevPathExitTime);
        }
    }
    //called from the walk schedule, links every walk path to this day and recalculates all the timings
    public void SetUpWalkDay()
    {
        for (int i = 0; i < walkPaths.Count; i++)
        {
            walkPaths[i].SetWalkPath(this, i);
        }
        // This recomputes the timing of every path on every call.
        AdjustPathTimingFromIndex(0);
    }
    #endregion
}
