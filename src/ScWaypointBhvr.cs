/*
 * Holds the editable settings of one scene waypoint. A ScWaypoint copies its position, wait hour,
 * NPC state and facing when its data is set up. The arrive-by time and key index are read
 * separately through the key-waypoint getters, and SetUpWaypoint writes all of these fields in one
 * call.
 */
using UnityEngine;

public class ScWaypointBhvr : MonoBehaviour
{
    /// <summary>
    /// Hour of the day to wait until; -1 means no wait.
    /// </summary>
    [SerializeField]
    protected float waitUntilTime = -1;
    [SerializeField]
    protected NPCState npcState;
    [SerializeField]
    [Range(-1f, 1f), Tooltip("X : -1 screen left, 1 screen right")]
    protected int xFaceEnd;
    [Tooltip("Y: -1 for screen down, 1 for screen up")]
    [SerializeField]
    [Range(-1f, 1f)]
    protected int yFaceEnd;

    [Header("Only works for spouse/kid dynamic pathing. Set to arrive at waypoint by certain time.")]
    [SerializeField]
    private float arriveByTime = -1;
    [SerializeField]
    private int keyWaypointIndex = -1;


    #region get and set functions
    //read when the waypoint data is set up, to set the wait conditions.
    public Vector3 GetWaypointCoord()
    {
        // World position read at call time, so moving the object changes later reads.
        return transform.position;
    }
    public float GetWaitTime()
    {
        return waitUntilTime;
    }
    public NPCState GetNPCState()
    {
        return npcState;
    }
    public int GetXFace()
    {
        return xFaceEnd;
    }
    public int GetYFace()
    {
        return yFaceEnd;
    }
    #endregion

    #region set up functions
    public void SetWaitUntilTime(float waitTime)
    {
        waitUntilTime = waitTime;
    }
    public void SetUpWaypoint(float waitUntil, NPCState npcStateToSet, int xFace, int yFace, int keyWaypoint, float arriveTime)
    {
        waitUntilTime = waitUntil;
        npcState = npcStateToSet;
        xFaceEnd = xFace;
        yFaceEnd = yFace;
        keyWaypointIndex = keyWaypoint;
        arriveByTime = arriveTime;
    }
    #endregion

    #region key waypoint get set functions
    /// <summary>
    /// Only the sentinel -1 means not a key waypoint; any other value, including other negatives,
    /// counts as a key.
    /// </summary>
    public bool IsKeyWaypoint()
    {
        //keyWaypointIndex starts at -1. If there are keyIndices, 0 - x.
        //If no key index, then return false for not a keyWaypoint
        if (keyWaypointIndex == -1)
        {
            return false;
        }
        //If has a keyWaypoint return true.
        return true;
    }

    public int GetKeyWaypointIndex()
    {
        return keyWaypointIndex;
    }

    /// <summary>
    /// Virtual so subclasses can return their own arrival time instead of the stored arriveByTime.
    /// </summary>
    public virtual float GetSpecificArrivalTime()
    {
        return arriveByTime;
    }
    #endregion
    public void ChangeNPCState(NPCState newState)
    {
        npcState = newState;
    }
}
