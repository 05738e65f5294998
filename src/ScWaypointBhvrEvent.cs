/*
 * Carries per-waypoint settings for an event route and exposes each through a getter, without
 * acting on them itself. ScWalkPathEvent collects these components from its children in hierarchy
 * order. Compared with the cinematic waypoint, it has no timeline flags but adds a wait in
 * seconds. Its fields are grouped by header into leaving, arriving, standing at the waypoint, and
 * player and NPC changes.
 */
using UnityEngine;

public class ScWaypointBhvrEvent : MonoBehaviour
{
    [Header("WHEN DEPARTING WAYPOINT")]
    [SerializeField]
    private bool teleportToNextWaypoint;
    [SerializeField]
    private float alterSpeed;

    [Header("WHEN ARRIVING AT WAYPOINT")]
    [SerializeField]
    private bool stopCharacter;

    /// <summary>
    /// A duration in seconds, unlike the wait-until hour used by scheduled waypoints;
    /// GetWaitDuration returns it as set.
    /// </summary>
    [SerializeField]
    private float waitSeconds;
    [SerializeField]
    private bool expressionOn;
    [SerializeField]
    private ExpressionIcons expressionIcon;
    [SerializeField]
    private bool expressionOff;
    [SerializeField]
    private bool endAltSpeed;
    [SerializeField]
    private bool hideCharacter;
    [SerializeField]
    private bool revealCharacter;

    /// <summary>
    /// Each facing value uses an int slider from -1 to 1, and the tooltips give the screen
    /// direction of each sign.
    /// </summary>
    [Header("WHEN AT WAYPOINT")]
    [SerializeField]
    [Range(-1f, 1f), Tooltip("X : -1 screen left, 1 screen right")]
    private int xFaceEnd;
    [Tooltip("Y: -1 for screen down, 1 for screen up")]
    [SerializeField]
    [Range(-1f, 1f)]
    private int yFaceEnd;
    [SerializeField]
    private bool playAction;

    [Header("ALTER PLAYER MODE, STATE, ACTION")]
    [SerializeField]
    private PlayerMode playerMode;
    [SerializeField]
    private PlayerState playerState;
    [SerializeField]
    private PlayerActions playerAction;
    [Header("ALTER NPC MODE, STATE, ACTION")]
    [SerializeField]
    private NPCMode npcMode;
    [SerializeField]
    private NPCState npcState;
    [SerializeField]
    private int npcActionInt;

    #region get and set functions
    /// <summary>
    /// Returns the world position at call time, which ScWalkPathEvent uses for the starting
    /// position and for the direction between steps.
    /// </summary>
    public Vector3 GetWaypointCoord()
    {
        return transform.position;
    }
    public bool TeleportAtDepart()
    {
        return teleportToNextWaypoint;
    }
    public float AlterSpeed()
    {
        return alterSpeed;
    }
    public bool StopAtWaypoint()
    {
        return stopCharacter;
    }
    public float GetWaitDuration()
    {
        return waitSeconds;
    }
    public bool ExpressionOn()
    {
        return expressionOn;
    }
    public bool ExpressionOff()
    {
        return expressionOff;
    }
    public ExpressionIcons GetExpression()
    {
        return expressionIcon;
    }
    public bool EndAltSpeed()
    {
        return endAltSpeed;
    }
    public bool HideCharacter()
    {
        return hideCharacter;
    }
    public bool RevealCharacter()
    {
        return revealCharacter;
    }
    public bool PlayAction()
    {
        return playAction;
    }
    public int GetXFaceDirection()
    {
        return xFaceEnd;
    }
    public int GetYFaceDirection()
    {
        return yFaceEnd;
    }

    public PlayerMode GetPlayerMode()
    {
        return playerMode;
    }
    public PlayerState GetPlayerState()
    {
        return playerState;
    }
    public PlayerActions GetPlayerAction()
    {
        return playerAction;
    }

    public NPCMode GetNPCMode()
    {
        return npcMode;
    }
    public NPCState GetNPCState()
    {
        return npcState;
    }
    public int GetNPCActionInt()
    {
        return npcActionInt;
    }
    #endregion
    /// <summary>
    /// Draws nothing, so event waypoints appear in the scene only through the sphere-and-line chain
    /// drawn by ScWalkPathEvent.
    /// </summary>
    private void OnDrawGizmos()
    {
    }
}
