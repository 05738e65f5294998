using UnityEngine;

public class ScCineController : MonoBehaviour
{
    protected ScCinematicDirector cineDirector;
    protected ScWalkPathCine walkPathCine;
    /// <summary>
    /// Starts one before the first waypoint. The first SetUpWaypoints call moves it to 0 and
    /// nextIndex to 1, so nextIndex always stays curIndex + 1.
    /// </summary>
    protected int curIndex = -1;
    protected int waypointCount;
    protected ScWaypointBhvrCine curWaypoint;
    protected int nextIndex;
    protected ScWaypointBhvrCine nextWaypoint;
    protected Vector3 nextWaypointCoord;
    protected WalkDirection nextDirection;
    protected bool endOfPath;
    protected bool cineOver;
    /// <summary>
    /// True until the first Move. CheckForArrival ignores arrival while this is set.
    /// </summary>
    protected bool inWaiting=true;

    void Update()
    {
        CineMovement();
    }

    protected void SetUpCineController(ScCinematicDirector director, ScWalkPathCine cinePath)
    {
        cineDirector = director;
        walkPathCine = cinePath;
        cineOver = false;
        walkPathCine.SetUpCineWaypoints();
        waypointCount = walkPathCine.GetWaypointCount();
        SetUpWaypoints();
    }

    protected void SetUpWaypoints()
    {
        // Both indices advance together. When nextIndex reaches waypointCount, the next waypoint
        // fields keep their old values and the path is marked ended.
        curIndex++;
        nextIndex++;
        curWaypoint = walkPathCine.GetNextCineWaypoint(curIndex);
        if (nextIndex < waypointCount)
        {
            nextWaypoint = walkPathCine.GetNextCineWaypoint(nextIndex);
            nextWaypointCoord = nextWaypoint.GetWaypointCoord();
            nextDirection = walkPathCine.GetNextWaypointDirection(curIndex);
        }
        else
        {
            endOfPath = true;
        }

        OverrideFocus();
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
        if(curWaypoint.PlayAction())
        {
            PlayActionAnim();
        }
        if (curWaypoint.PlayTimeline())
        {
            cineDirector.ContinueCine();
        }
        if (endOfPath)
        {
            EndOfPath();
        }

    }

    /// <summary>
    /// Starts the leg from the current waypoint. A teleport, or a next waypoint at the same
    /// coordinate (Vector3 == allows a tiny tolerance), arrives at once instead of walking.
    /// </summary>
    public virtual void Move()
    {
        if (curWaypoint.PauseTimeline())
        {
            cineDirector.PauseCine();
        }
        // Zero or negative leaves the speed unchanged.
        if (curWaypoint.AlterSpeed() > 0)
        {
            AlterSpeed(curWaypoint.AlterSpeed());
        }
        if (curWaypoint.TeleportAtDepart())
        {
            ArrivedAtWaypoint();
        }
        else
        {
            if (curWaypoint.GetWaypointCoord() == nextWaypointCoord)
            {
                ArrivedAtWaypoint();
            }
            else
            {
                inWaiting = false;
            }
        }
    }

    //Overriden in child classes to set the cine character's new position based upon the waypoint they've just arrived at
    protected virtual void SetPositionToNextWaypoint()
    {

    }

    //Overriden by child class to take care of the character's cinematic movement
    protected virtual void CineMovement()
    {

    }

    //Once the end of the path has been reached, overriden in children class to take whatever action must be done at the end of the path
    protected virtual void EndOfPath()
    {

    }

    protected void CheckForArrival()
    {
        //if not waiting at a waypoint
        if(!inWaiting)
        { 
            ArrivedAtWaypoint();
        }
    }

    /// <summary>
    /// The character must be placed from the old next waypoint before SetUpWaypoints advances the
    /// indices. The speed and reveal flags are then read from the waypoint just reached.
    /// </summary>
    protected void ArrivedAtWaypoint()
    {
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
        // A stop or the end of the path makes the character wait for the next Move call.
        if (curWaypoint.StopAtWaypoint() || endOfPath)
        {
            inWaiting = true;
            OverrideFocus();
        } else
        {
            // Waypoints that don't stop chain straight into the next Move, so consecutive instant
            // arrivals run recursively in the same frame.
            Move();
        }
    }

    //overriden by children to override the facing direction for the character
    protected virtual void OverrideFocus()
    {

    }

    //overriden by children to set the behavior for showing a dialogue bubble 
    protected virtual void ExpressionAlert(ExpressionIcons expression)
    {

    }

    //overriden by children to set the behavior for a character's altering the speed at which they move
    protected virtual void AlterSpeed(float amount)
    {

    }

    //overriden by children to set the behavior for the character readjusting to normal speed
    protected virtual void NormalSpeed()
    {

    }

    //overriden by children to set the behavior for hiding a character (if special for each type)
    protected virtual void HideCharacter()
    {

    }

    //overriden by children to set the behavior for reaveling a character (if special for each type)
    protected virtual void EndHideCharacter()
    {

    }

    protected virtual void PlayActionAnim()
    {

    }
}
