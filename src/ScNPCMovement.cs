using UnityEngine;

/// <summary>
/// Moves an NPC along a ScWalkPath. It waits at each waypoint until that waypoint's departure time,
/// walks to the next one, and destroys itself once it leaves the last.
/// </summary>
public class ScNPCMovement : ScCharacter
{
    #region Delegate
    public delegate void ReachedWaypointIndex(int waypointIndex);
    public event ReachedWaypointIndex ReachedWaypointListeners;
    #endregion

    [SerializeField]
    private ScNPCData npcData;

    [SerializeField]
    private ScNPCController npcControl;

    [SerializeField]
    private ScNPCCollisionCheck collisionChecker;

    private ScWalkPath walkingPath;
    private ScWaypoint currentWaypoint;
    private int currentWaypointIndex;

    private ScWaypoint nextWaypoint;
    private Vector3 nextWaypointCoord;
    private WalkDirection nextDirection;

    /// <summary>
    /// Starts true so the first CheckForNextWaypoint call from SetUpMovement evaluates the starting
    /// waypoint instead of skipping it.
    /// </summary>
    private bool inWaiting = true;
    private bool timePaused;
    private bool receivingGift;
    /// <summary>
    /// -1 means the current state has no direction limit. Any other value is cast to WalkDirection
    /// in SetNPCFocusOnPlayer.
    /// </summary>
    private int limitDirection = -1;

    private NPCMode curNPCMode;
    private NPCState curNPCState;
    private ScTime time;

    public ScNPCCollisionCheck GetCollisionChecker()
    {
        return collisionChecker;
    }

    public int GetCurrentWaypoint()
    {
        return currentWaypointIndex;
    }

    public bool IsNPCWaiting()
    {
        return inWaiting;
    }

    public float GetNPCSpeed()
    {
        return speed;
    }

	public WalkDirection GetNextDirection()
	{
		return nextDirection;
	}

	private void OnDisable()
    {
        time.QuarterUpdateListeners -= CheckForNextWaypoint;
        time.TimePausedListeners -= StartStopTime;

        // When disabled mid-walk, this estimates when the NPC actually left currentWaypoint: now
        // minus distance covered divided by walk speed. Example: 3 units covered at speed 1.5 at
        // time 600 gives 598. The estimate is written back only if it differs from the stored
        // departure by more than 0.5.
        if (!inWaiting)
        {
            float timeToWalk = Vector3.Distance(currentWaypoint.GetCoord(), this.transform.position) / walkingPath.GetWalkSpeed();
            float arrTime = time.GetRunningTime() - timeToWalk;
            float waypointDep = currentWaypoint.GetWayPtDepartureTime();

            if (arrTime < waypointDep - 0.5f || arrTime > waypointDep + 0.5f)
            {
                walkingPath.WaypointDepartureTimeChanged(currentWaypointIndex, arrTime);
            }
        }
    }

    private void Start()
    {
        time = ScGameManager.Instance.GetTimeManager();
        time.QuarterUpdateListeners += CheckForNextWaypoint;
        time.TimePausedListeners += StartStopTime;
    }

    public void SetUpMovement(ScWalkPath path, float currentTime)
    {
        // CheckForNextWaypoint runs right away at the end of setup, so an NPC whose departure time
        // has already passed starts walking now, not at the next quarter update.
        this.transform.position = path.GetSpawnPoint();

        walkingPath = path;
        walkingPath.SetActiveNPCMove(this);
        SetCurrentWaypointIndex(walkingPath.GetWaypointIndexToStart());
        currentWaypoint = walkingPath.GetWaypointByIndex(currentWaypointIndex);

        SetNPCFocus();
        this.isWalking = true;
        CheckForNextWaypoint(currentTime);
    }

    public void SetCurrentWaypointIndex(int index)
    {
        currentWaypointIndex = index;
    }

    /// <summary>
    /// Runs on each quarter update and after each arrival, and acts only while waiting. A waypoint
    /// whose arrival time equals its departure time is a pass-through and is left at once, whatever
    /// the time.
    /// </summary>
    private void CheckForNextWaypoint(float currentTime)
    {
        if (walkingPath == null)
        {
            // do nothing, we have no walking path to check against
        }
        else if (inWaiting == false)
        {
            // This means we are moving. This method is only checking for arrival or departure which we are no where near.
        }
        else
        {
            int nextWaypointIndex = (currentWaypointIndex + 1);

            if (nextWaypointIndex < walkingPath.GetAllWaypoints().Length)
            {
                // We have not gone past the last waypoint for this path

                nextWaypoint = walkingPath.GetWaypointByIndex(nextWaypointIndex);
                // The next waypoint's position and direction are cached here for PlayerMovement to
                // steer toward.
                nextWaypointCoord = nextWaypoint.GetCoord();
                nextDirection = nextWaypoint.GetPlayerDirection();

                if (currentTime >= currentWaypoint.GetWayPtDepartureTime() || currentWaypoint.GetWayPtArrivalTime() == currentWaypoint.GetWayPtDepartureTime())
                {
                    // We are at or passed the departure time. We are no longer waiting.

                    inWaiting = false;
                    collisionChecker.IsPlayerBlockingPath();

                    return;
                }
                else
                {
                    // We are not passed the departure time just yet, so we need to check what we should do about running
                    // Player is no longer in the path, so we do not need to run
                    ResetCollisionIfNeeded();
                }
            }
            else
            {
                // Else we have reached the last waypoint.
                // We need to check when we should destroy this character and remove them from the scene

                // The npc is waiting on their last schedule point
                // Check if time has passed (or is the same as) the departure time, then this character needs to be removed from the scene

                if (currentTime >= currentWaypoint.GetWayPtDepartureTime() || currentWaypoint.GetWayPtArrivalTime() == currentWaypoint.GetWayPtDepartureTime())
                {
                    // time has passed departure, destroy this npc

                    // When the player arrives at the exit time, it might not be an exact number.
                    // If we are off by just a little bit, we allow the difference and don't change the exit time
                    // or we recurrsively trigger the exit to "change" the exit time we expect
                    float exitTimeForDay = walkingPath.GetExitTimeInMin();

                    // Exit times within 0.5 are left alone so near-misses don't rewrite the path.
                    // Example: expected exit 720 at time 720.3 keeps 720, but at 721 the value 721
                    // is written back.
                    if (currentTime < exitTimeForDay - 0.5f || currentTime > exitTimeForDay + 0.5f)
                    {
                        walkingPath.WaypointDepartureTimeChanged(currentWaypointIndex, currentTime);
                    }
                    // Destroy leads to OnDisable, which unsubscribes from time. inWaiting is true
                    // here, so no departure correction happens there.
                    Destroy(this.gameObject);
                }
                else
                {
                    // Player is no longer in the path, so we do not need to run
                    ResetCollisionIfNeeded();
                }
            }
        }
    }

    public void ResetCollisionIfNeeded()
    {
        if (collisionChecker.IsNPCRunning())
        {
            NormalWalkSpeed();
            collisionChecker.ResetRunning();
        }
    }

    public void StartStopTime(bool isPaused)
    {
        // Focus is re-applied only on the paused-to-running transition; repeated unpause calls do
        // nothing.
        if (timePaused && !isPaused)
        {
            // After the game was paused, we should evaluate the state of the npc once the game continues moving again.
            if (walkingPath != null && inWaiting)
            {
                SetNPCFocus();
            }
        }

        timePaused = isPaused;
    }

    public void ReceivingGift(bool isReceiving)
    {
        receivingGift = isReceiving;
    }

    protected override void PlayerMovement()
    {
        if (walkingPath == null)
        {
            // do nothing, we don't have a walk path to process movement on
        }
        else
        {
            // Pause and gift checks come first, and the blocked check comes before steering, so a
            // stopped NPC never advances toward the waypoint.
            if (timePaused || receivingGift)
            {
				// If the game is in a modal state or we are receiving a gift, we want them to stand still.
				SetMotion(0, 0);
			}
            else
            {
                if (inWaiting)
                {
                    // The npc is waiting (not walking)
                }
                else
                {
                    // We are in walking state

                    if (collisionChecker.IsBlocked())
                    {
                        SetMotion(0, 0);
                        return;
                    }

                    SetAIDirection(nextDirection, nextWaypointCoord);
                    CheckForArrival();
                }
            }
        }
    }

    public void CheckForArrival()
    {
        // Both nextPos components at zero counts as reaching the next waypoint. Arrival is not
        // registered while paused or blocked.
        if (nextPos.x == 0 && nextPos.y == 0 && !timePaused && !collisionChecker.IsBlocked())
        {
            // we are going to arrive at the next corner
            // we are not going to pause time this turn around
            // no blocking next move
            ArrivedAtWaypoint();
        }

        SetNPCFocus();
    }

    public void SetNPCFocus()
    {
        if (walkingPath != null)
        {
            // While waiting, the facing and state come from the waypoint only when its wait-until
            // time is not -1. While walking, the state is always forced to General.
            if (inWaiting)
            {
                // if we have a waypoint active, we may want to check if the npc has a special focus like spinning around
                if (currentWaypoint.GetWaitUntilTime() != -1)
                {
                    // this waypoint has a wait time, we have to set the npc state from the waypoint data for this waypoint we are waiting at
                    SetAnimFocusToDirection(currentWaypoint.GetXFaceDirection(), currentWaypoint.GetYFaceDirection());
                    SetNPCState(currentWaypoint.GetNPCState());
                }
            }
            else
            {
                // if we are walking, the npc should always be in general state?
                SetNPCState(NPCState.General);
            }
        }
    }

    public void SetNPCMode(NPCMode npcMode)
    {
        // curNPCMode starts at the enum's default value, so asking for that value first leaves the
        // controller unchanged.
        if (curNPCMode != npcMode)
        {
            curNPCMode = npcMode;
            AnimatorOverrideController overrideController = npcData.GetNPCModeOverrideController(npcMode);
            anim.runtimeAnimatorController = overrideController;
        }
    }

    public void SetNPCState(NPCState npcState)
    {
        // curNPCState starts at the enum's default value, so that state is never applied on first
        // use. The controller is notified last, after collision and the direction limit already
        // reflect the new state.
        if (curNPCState != npcState)
        {
            curNPCState = npcState;
            anim.SetInteger("npcState", (int)npcState);

            bool isColliderOff = npcData.IsCollisionOffForState(curNPCState);
            limitDirection = npcData.GetDirectionLimitForState(curNPCState);
            collisionChecker.EvaluateCollisionState(isColliderOff);
            npcControl.NPCStateChange();
        }
    }

    public void SetNPCFocusOnPlayer()
    {
        GameObject player = ScGameManager.Instance.GetPlayerController().gameObject;

        if (limitDirection != -1)
        {
            SetAnimFocusToObjectLimited(player, false, (WalkDirection)limitDirection);
        }
        else
        {
            SetAnimFocusToObject(player, false);
        }
    }

    private void ArrivedAtWaypoint()
    {
        // Set the exact coordinates of the next waypoint, so the npc doesnt drift out of place
        this.transform.position = nextWaypointCoord;

        // The index moves forward before listeners fire, so they receive the index of the waypoint
        // just reached.
        currentWaypointIndex++;
        currentWaypoint = walkingPath.GetWaypointByIndex(currentWaypointIndex);

        inWaiting = true;
        if(ReachedWaypointListeners != null)
        { 
            ReachedWaypointListeners(currentWaypointIndex);
        }
        SetNPCFocus();
        // Checking immediately lets pass-through waypoints and the final exit be handled in the
        // same frame as arrival.
        CheckForNextWaypoint(time.GetRunningTime());
    }
}
