/*
 * Moves one NPC through an event walk path, one waypoint at a time. SetNPCEventController must run
 * first to bind the components and place the NPC on the first waypoint. Each Update then holds the
 * NPC still, counts down the current waypoint's wait, or steers toward the next coordinate.
 * ArrivedAtWaypoint snaps the NPC there, advances the indexes, and either waits or departs again.
 * StopAndResetNPC ends the walk and restores the NPC.
 */
using UnityEngine;

public class ScNPCEventController : MonoBehaviour
{
    private ScNPCMovement npcMove;
    private ScNPCCollisionCheck collisionChecker;
    private ScNPCController npcControl;
    private ScEventDirector eventDirector;
    private ScEventManager eventManager;

    private ScWalkPathEvent walkPathEvent;
    private int waypointCount;
    /// <summary>
    /// Starts at -1 so the first SetUpWaypoints call gives current index 0 and next index 1.
    /// </summary>
    private int curIndex = -1;
    private ScWaypointBhvrEvent curWaypoint;
    private int nextIndex;
    private ScWaypointBhvrEvent nextWaypoint;
    private Vector3 nextWaypointCoord;
    private WalkDirection nextDirection;
    private bool endOfPath;
    /// <summary>
    /// True at start, so the NPC first waits out its starting waypoint's duration before departing.
    /// </summary>
    private bool inWaiting = true;
    private bool hasMovement;

    private float loopTimeLimit;
    private float loopRunningTime;

    /// <summary>
    /// Becomes true in StopAndResetNPC, after which EventMovement keeps motion at zero.
    /// </summary>
    private bool eventOver;

    public bool IsNPCWaitingInEvent()
    {
        return inWaiting;
    }

    public WalkDirection GetEventNextDirection()
    {
        return nextDirection;
    }

    private void Update()
    {
        EventMovement();
    }

    public void SetNPCEventController(ScEventDirector director, ScWalkPathEvent eventPath)
    {
        npcMove = GetComponent<ScNPCMovement>();
        npcControl = GetComponent<ScNPCController>();

        eventManager = ScGameManager.Instance.GetEventManager();
        collisionChecker = npcMove.GetCollisionChecker();
        collisionChecker.SetEventController(this);

        eventDirector = director;
        walkPathEvent = eventPath;
        eventOver = false;
        // The path must build its waypoints before their count and movement flag are read.
        walkPathEvent.SetUpEventWaypoints();
        waypointCount = walkPathEvent.GetWaypointCount();
        hasMovement = walkPathEvent.WalkPathHasMovement();

        SetUpWaypoints();
        npcMove.SetPosition(walkPathEvent.GetStartingPosition());
        npcMove.SetAnimFocusToDirection(curWaypoint.GetXFaceDirection(), curWaypoint.GetYFaceDirection());
        npcMove.SetNPCMode(curWaypoint.GetNPCMode());
        npcMove.SetNPCState(curWaypoint.GetNPCState());
        npcMove.InWalkMode(true);
    }

    private void SetUpWaypoints()
    {
        // Both indexes wrap to 0 past the end, so with 3 waypoints the pairs run (0,1), (1,2),
        // (2,0), (0,1) and the path loops.
        curIndex++;
        nextIndex++;
        if (nextIndex > waypointCount - 1)
        {
            nextIndex = 0;
        }
        if (curIndex > waypointCount - 1)
        {
            curIndex = 0;
        }

        curWaypoint = walkPathEvent.GetNextEventWaypoint(curIndex);
        // Resetting here gives each waypoint its own full wait.
        loopTimeLimit = curWaypoint.GetWaitDuration();
        loopRunningTime = 0f;

        nextWaypoint = walkPathEvent.GetNextEventWaypoint(nextIndex);
        nextWaypointCoord = nextWaypoint.GetWaypointCoord();
        nextDirection = walkPathEvent.GetNextWaypointDirection(curIndex);

        // This only has effect while inWaiting is true; after a walk it is still false at this
        // point, so ArrivedAtWaypoint applies the focus again once it sets waiting.
        SetWaypointFocus();
        if (curWaypoint.ExpressionOn())
        {
            ExpressionAlert(curWaypoint.GetExpression());
        }
        if (curWaypoint.ExpressionOff())
        {
            ExpressionAlert(ExpressionIcons.None);
        }
        if (curWaypoint.HideCharacter())
        {
            HideCharacter();
        }
        if (curWaypoint.PlayAction())
        {
            PlayActionAnim();
        }
        if (endOfPath)
        {
            EndOfPath();
        }
    }

    /// <summary>
    /// A positive AlterSpeed value changes the speed, and zero keeps it. A teleporting waypoint, or
    /// a next coordinate equal to the current one, completes at once without any walking.
    /// </summary>
    public void Move()
    {
        if (curWaypoint.AlterSpeed() > 0f)
        {
            AlterSpeed(curWaypoint.AlterSpeed());
        }

        if (curWaypoint.TeleportAtDepart())
        {
            ArrivedAtWaypoint();
            return;
        }

        if (curWaypoint.GetWaypointCoord() == nextWaypointCoord)
        {
            ArrivedAtWaypoint();
            return;

        }

        inWaiting = false;
    }

    private void SetPositionToNextWaypoint()
    {
        npcMove.SetPosition(nextWaypointCoord);
    }

    private void EventMovement()
    {
        // A paused event manager or a stopped event freezes motion on every frame.
        if (eventManager.IsEventPaused() || eventOver)
        {
            npcMove.SetMotion(0, 0);
            return;
        }

        if (inWaiting)
        {
            // Without movement the wait never counts down here, so the NPC stays put unless Move
            // is called from outside.
            if (hasMovement)
            {
                loopRunningTime += Time.deltaTime;
                if (loopRunningTime >= loopTimeLimit)
                {
                    Move();
                    return;
                }
            }
            npcMove.SetMotion(0, 0);
        }
        else
        {
            SetAIDirection();
        }
    }

    private void SetAIDirection()
    {
        // A blocked NPC halts only for that frame; steering resumes once the checker stops
        // reporting a block.
        if (collisionChecker.IsBlocked())
        {
            npcMove.SetMotion(0, 0);
        }
        else
        {
            // A zero return from the movement component triggers the arrival check.
            if (npcMove.SetAIDirection(nextDirection, nextWaypointCoord) == 0)
            {
                CheckForArrival();
            }
        }
    }

    private void EndOfPath()
    {
    }

    protected void CheckForArrival()
    {
        // Skips arrival for an NPC that is already waiting.
        if (!inWaiting)
        {
            ArrivedAtWaypoint();
        }
    }



    /// <summary>
    /// The NPC is placed exactly on the target before the indexes advance and make it the current
    /// waypoint. A non-stopping waypoint calls Move again, so several waypoints can chain within
    /// one call.
    /// </summary>
    protected void ArrivedAtWaypoint()
    {

        if (collisionChecker.IsNPCRunning())
        {
            collisionChecker.ResetRunning();
        }

        // Must come before SetUpWaypoints, which overwrites nextWaypointCoord with the following
        // waypoint's coordinate.
        SetPositionToNextWaypoint();
        SetUpWaypoints();

        if (curWaypoint.EndAltSpeed())
        {
            NormalSpeed();
        }

        if (curWaypoint.RevealCharacter())
        {
            EndHideCharacter();
        }

        if (curWaypoint.StopAtWaypoint())
        {
            inWaiting = true;
            SetWaypointFocus();
        }
        else
        {
            Move();
        }
    }

    public void SetPlayerFocus()
    {
        npcMove.SetNPCFocusOnPlayer();
    }

    public void SetWaypointFocus()
    {
        if (inWaiting && curWaypoint.StopAtWaypoint())
        {
            npcMove.SetAnimFocusToDirection(curWaypoint.GetXFaceDirection(), curWaypoint.GetYFaceDirection());
            npcMove.SetNPCMode(curWaypoint.GetNPCMode());
            npcMove.SetNPCState(curWaypoint.GetNPCState());
        }
    }

    private void AlterSpeed(float amount)
    {
        npcMove.AlterWalkSpeed(amount);
    }

    private void NormalSpeed()
    {
        npcMove.NormalWalkSpeed();
    }

    private void ExpressionAlert(ExpressionIcons expression)
    {
        npcControl.ExpressionAlert(expression);
    }

    private void HideCharacter()
    {
        npcMove.HideCharacter(true);
    }

    private void EndHideCharacter()
    {
        npcMove.HideCharacter(false);
    }

    private void PlayActionAnim()
    {
        npcControl.PlayNPCAction(curWaypoint.GetNPCActionInt());
    }

    public void OverrideActionAnim(int actionAnimInt)
    {
        npcControl.PlayNPCAction(actionAnimInt);
    }

    /// <summary>
    /// eventOver is set first to stop Update's movement. The rest reverts the waypoint-driven
    /// speed, expression, hiding, mode and state, and detaches this controller from the collision
    /// checker.
    /// </summary>
    public void StopAndResetNPC()
    {
        eventOver = true;
        npcMove.NormalWalkSpeed();
        npcControl.ExpressionAlert(ExpressionIcons.None);
        npcMove.HideCharacter(false);
        npcMove.SetNPCMode(NPCMode.Standard);
        npcMove.SetNPCState(NPCState.General);
        collisionChecker.SetEventController(null);
    }
}
