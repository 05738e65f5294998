/*
 * Decides when an NPC counts as blocked by the player or by props, shows a blocked icon, and
 * eventually lets the NPC pass by turning its collision box off. Trigger enter and exit with the
 * player's collider record the player object. On enter, the NPC's next walk direction and the two
 * positions decide whether the player stands in the path. While the game manager allows checking,
 * Update advances two timers: a block timer that ends in the NPC running, and a push timer that
 * opens the box once the player keeps moving into it. NPCResetCollision is the only code that
 * turns the box back on.
 */
using System.Collections;
using UnityEngine;

public class ScNPCCollisionCheck : MonoBehaviour
{
    [SerializeField] private ScNPCController npcController;
    [SerializeField] private ScNPCMovement npcMovement;
    [SerializeField] private ScNPCNotificationIcons notifyIcons;
    [SerializeField] private BoxCollider2D collisionBox;

    private GameObject playerCollision;
    private ScCharacter playerController;
    private ScNPCEventController npcEventController;

    /// <summary>
    /// Blocked means the player stands in the NPC's path and holds it up. Pushing means the player
    /// is pressing into a box the NPC occupies; that is also set when the NPC is stationary.
    /// </summary>
    private bool isBlockedByPlayer;
    private bool isBlockedByProps;
    private bool isPlayerPushing;
    private bool isRunning;
    /// <summary>
    /// Set only through EvaluateCollisionState; while true, NPCResetCollision will not turn the box
    /// back on.
    /// </summary>
    private bool collisionOffState;

    /// <summary>
    /// Seconds of blocking before a moving NPC gives up and runs; the blocked icon appears at half
    /// of this, 4 seconds.
    /// </summary>
    private const float BLOCKTIMELIMIT = 8f;
    private float blockRunningTime;

    /// <summary>
    /// Counts only the time the player is actively moving while pushing, and is compared against
    /// the one-second limit below.
    /// </summary>
    private float blockPlayerRunningTime;
    private const float PLAYERFORCETHROUGHTIMELIMIT = 1f;
    
    public ScNPCController GetNPCController() { return npcController; }

    public bool IsNPCRunning() { return isRunning; }

    private void Awake()
    {
        // The box starts off and is only turned on after the first physics step, through
        // NPCResetCollision, so all of its conditions are checked first.
        collisionBox.enabled = false;
        StartCoroutine(DelayFrame());
    }

    public IEnumerator DelayFrame()
    {
        yield return new WaitForFixedUpdate();
        NPCResetCollision();
    }
    
    private void Start() { blockRunningTime = 0f; }

    public void SetEventController(ScNPCEventController controllerToSet) { npcEventController = controllerToSet; }
    
    void Update()
    {
        // When the game manager disables checking, only the icon is cleared; flags and timers are
        // kept and resume later.
        if (ScGameManager.Instance.RunNPCCollisionChecker())
        {
            if (isBlockedByPlayer || isBlockedByProps) { RunBlockedTimer(); }
               
            if (isPlayerPushing) { RunPushingTimer(); }
        }
        else if (notifyIcons.IsBlockedIconOn())
        {
            notifyIcons.TurnOffBlockingIcon();
        }
    }

    private void RunBlockedTimer()
    {
        // The timer keeps accumulating while the NPC is stationary, but the release below only
        // fires once it is moving again.
        blockRunningTime += Time.deltaTime;
            
        if (!IsNPCStationary() && blockRunningTime >= BLOCKTIMELIMIT)
        {
            notifyIcons.TurnOffBlockingIcon();
            // Clearing both flags stops Update from calling this method. isRunning then keeps
            // NPCResetCollision from turning the box back on until ResetRunning is called.
            collisionBox.enabled = false;
            isBlockedByPlayer = false;
            isBlockedByProps = false;
            StartRunning();
            blockRunningTime = 0f;
        }

        // Runs after the possible reset, so a timer just set to 0 cannot turn the icon back on.
        // Example: at 4.0 s the icon turns on, and at 8.0 s a moving NPC releases.
        if (!notifyIcons.IsBlockedIconOn() && blockRunningTime >= (BLOCKTIMELIMIT / 2f)) { notifyIcons.TurnOnBlockedIcon(); }
    }

    private void RunPushingTimer()
    {
        // Player input counts as movement when either component of nextPos is non-zero, for
        // example (0, -1) gives a sum of 1.
        if (Mathf.Abs(playerController.nextPos.x) + Mathf.Abs(playerController.nextPos.y) > 0f) 
        {
            blockPlayerRunningTime += Time.deltaTime;
            if (blockPlayerRunningTime >= PLAYERFORCETHROUGHTIMELIMIT)
            {
                notifyIcons.TurnOffBlockingIcon();
                // isPlayerPushing stays true, so this can repeat every second until the player
                // leaves. The box stays off because playerCollision is still set.
                collisionBox.enabled = false;
                isBlockedByPlayer = false;
                blockRunningTime = 0f;
                blockPlayerRunningTime = 0f;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only objects on the layer named PlayerCollider_NR are handled; every other trigger
        // contact is ignored.
        if (collision.gameObject.layer == LayerMask.NameToLayer("PlayerCollider_NR"))
        {
            playerCollision = collision.gameObject;
            playerController = ScGameManager.Instance.GetPlayerController();
            // The player is told which NPC it overlaps even when the box is off, so the exit
            // handler always has a playerController to clear.
            playerController.NPCColliding(npcController);

            if (collisionBox.enabled)
            {
                // A stationary NPC cannot be blocked, so the player is only marked as pushing and
                // the push timer may open the box after one second.
                if (IsNPCStationary())
                {
                    isPlayerPushing = true;
                    return;
                }

                IsPlayerBlockingPath();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.layer == LayerMask.NameToLayer("PlayerCollider_NR"))
        {
            // Leaving resets every player-related flag and timer. playerCollision is cleared
            // before NPCResetCollision so the box can turn back on.
            playerCollision = null;
            isBlockedByPlayer = false;
            isPlayerPushing = false;
            blockRunningTime = 0f;
            blockPlayerRunningTime = 0f;
            playerController.NPCColliding(null);
            playerController = null;
            notifyIcons.TurnOffBlockingIcon();
            NPCResetCollision();
        }
    }

    public void EvaluateCollisionState(bool collisionOff)
    {
        // Repeated calls with the same value do nothing, so an unchanged state never re-enables
        // the box.
        if (collisionOffState != collisionOff)
        {
            collisionOffState = collisionOff;
            if (collisionOffState) { collisionBox.enabled = false; }
            else { NPCResetCollision(); }
        }
    }

    public void ResetRunning()
    {
        isRunning = false;
        NPCResetCollision();
    }
    
    public void NPCResetCollision()
    {
        // All four conditions must hold. For example, a running NPC keeps its box off even after
        // the player has left.
        if (!collisionBox.enabled && !collisionOffState && !isRunning && playerCollision == null)
        {
            collisionBox.enabled = true;
        }
    }

    //GETTERS AND SETTERS
    public bool IsBlocked()
    {
        if (isBlockedByPlayer || isBlockedByProps) { return true; }

        return false;
    }

    public void BlockedByProps(bool blocked)
    {
        if (blocked)
        {
            // A prop block is recorded only for a moving NPC whose box is on. A stationary NPC or
            // one already passing through ignores it.
            if (!IsNPCStationary() && collisionBox.enabled)
            {
                isBlockedByProps = true;
            } 
        }
        else
        {
            isBlockedByProps = false;
            notifyIcons.TurnOffBlockingIcon();
        }
    }

    public void SetBlockAndDirection(int xFace, int yFace)
    {
        npcMovement.SetAnimFocusToDirection(xFace, yFace);
        // Sets both flags, so the block timer and the push timer run together from this point.
        isBlockedByPlayer = true;
        isPlayerPushing = true;
    }

    public void IsPlayerBlockingPath()
    {
        if (playerCollision != null)
        {
            WalkDirection nextDirection = GetNPCNextDirection();
            // The distances are compared with half the box size. With a box of 1 by 2, the player
            // counts as clear in x when within 0.5, and clear in y when within 1.
            float distX = Mathf.Abs(playerCollision.transform.position.x - transform.position.x);
            float distY = Mathf.Abs(playerCollision.transform.position.y - transform.position.y);
            bool distClearX = distX < collisionBox.size.x / 2;
            bool distClearY = distY < collisionBox.size.y / 2;

            // playerToRight is true when the player's x is smaller than the NPC's. playerAbove is
            // true when the player's y is smaller than the NPC's.
            bool playerToRight = playerCollision.transform.position.x < transform.position.x;
            bool playerAbove = playerCollision.transform.position.y < transform.position.y;
            
            switch (nextDirection)
            {
                //SOUTH
                case WalkDirection.Up:
                    // The second clause is true only when distClearX is false and distClearY is
                    // true. Example: dx 0.7 and dy 0.3 with a 1 by 2 box returns without blocking.
                    if (playerAbove || (!distClearX && (distClearX || distClearY))) { return; }
                    SetBlockAndDirection(0, 1);
                    break;
                //NORTH
                case WalkDirection.Down:
                    if (!playerAbove || (!distClearX && (distClearX || distClearY))) { return; }
                    SetBlockAndDirection(0, -1);
                    break;
                //EAST
                case WalkDirection.Right:
                    // For horizontal directions the same test uses y. It returns when the player
                    // is outside the half-height band while within the half-width band.
                    if (playerToRight || (!distClearY && (distClearX || distClearY))) { return; }
                    SetBlockAndDirection(1, 0);
                    break;
                //WEST
                case WalkDirection.Left:
                    if (!playerToRight || (!distClearY && (distClearX || distClearY))) { return; }
                    SetBlockAndDirection(-1, 0);
                    break;
                //SOUTHWEST
                case WalkDirection.UpLeft:
                    // Diagonal directions ignore distance. They return only when the player is on
                    // both of the sides these two flags rule out.
                    if (playerAbove && !playerToRight) { return; }
                    SetBlockAndDirection(-1, 1);
                    break;
                //SOUTHEAST
                case WalkDirection.UpRight:
                    if (playerAbove && playerToRight) { return; }
                    SetBlockAndDirection(1, 1);
                    break;
                //NORTHWEST
                case WalkDirection.DownLeft:
                    if (!playerAbove && !playerToRight) { return; }
                    SetBlockAndDirection(-1, -1);
                    break;
                //NORTHEAST
                case WalkDirection.DownRight:
                    if (!playerAbove && playerToRight) { return; }
                    SetBlockAndDirection(1, -1);
                    break;
            }
        }
    }

    public bool IsNPCStationary()
    {
        // While an event controller is attached it takes priority over normal movement for both
        // stationary and direction queries.
        if (npcEventController != null) { return npcEventController.IsNPCWaitingInEvent(); }

        return npcMovement.IsNPCWaiting();
    }

    public WalkDirection GetNPCNextDirection()
    {
        if (npcEventController != null) { return npcEventController.GetEventNextDirection(); }

        return npcMovement.GetNextDirection();
    }
    
    public void StartRunning()
    {
        isRunning = true;
        // Speed is doubled only outside events; during an event only the running flag is set.
        if (npcEventController == null) { npcMovement.DoubleWalkSpeed(); }
    }
}
