/*
 * Shared motion core for enemies. SetUpEnemyMotion must run before the first Update, because it
 * stores the behaviour, data and player references that subclasses read, and it copies the speed
 * variables into plain floats. Each Update calls the EnemyMovement hook, where a subclass turns
 * the enemy state into a move vector through SetMotion. Each FixedUpdate then picks the speed for
 * the current EnemyMotionSpeed and, unless isHit is set, calls the MoveEnemy hook to move the
 * Rigidbody2D. Wandering runs as a loop: SetNewAIDestination picks a target, the subclass calls
 * AiDestinationReached on arrival, and that call either repaths or returns the enemy to idle with
 * the cooldown active.
 */
using UnityEngine;

public class ScEnemyMotion : MonoBehaviour {

    [SerializeField] protected bool enemyWanders = false;
    [SerializeField] protected Animator anim;
    [SerializeField] private BoxCollider2D dynamicCollider;
    [SerializeField] private BoxCollider2D kinematicCollider;

    [Header("MOTION FIELDS")]
    [SerializeField] private ScFloatVariable walkSpeedVar;
    [SerializeField] private ScFloatVariable runSpeedVar;
    [SerializeField] private ScFloatVariable chargeSpeedVar;
    [Tooltip("The radius range this enemy can walk in one direction.")]
    [SerializeField] private ScFloatRange aiRadius;
    [Tooltip("After completeing one ai path the percentage the enemy will roll for another destination. Will go into cooldown otherwise.")]
    [SerializeField] private float percentRepath;
    [Tooltip("After each ai path the amount to reduce the repath percent so the enemy will eventually stop.")]
    [SerializeField] private float percentRepathDeduction;
    [SerializeField] private ScFloatRange aiCooldownRange;
    [HideInInspector] public Vector2 nextPos;
    [HideInInspector] public bool isMotion;
    /// <summary>
    /// While this is true, FixedUpdate skips MoveEnemy, so this script does not move the enemy.
    /// </summary>
    public bool isHit;

    protected float speed;
    protected ScEnemyBhvr enemyBhvr;
    private ScEnemyData enemyData;
    protected Transform thisTransform;
    protected ScPlayerController playerTarget;
    protected Vector3 targetPosition;
    protected Vector3 targetDirectionNormalized;
    protected Rigidbody2D rb;
    /// <summary>
    /// Working repath chance, lowered on each repath and reset to percentRepath when the enemy goes
    /// idle.
    /// </summary>
    private float continuePathPercent;
    /// <summary>
    /// Starts true with aiCooldown and aiTimer at 0, so on a wandering enemy's first idle frame
    /// aiTimer &gt;= aiCooldown already holds and a destination is picked at once.
    /// </summary>
    protected bool cooldownActive = true;
    /// <summary>
    /// Read by the 360 subclass: while set, the attack state keeps moving along the last target
    /// direction.
    /// </summary>
    protected bool moveToTargetOnAttack;
    protected EnemyMotionSpeed motionSpeed;
    protected bool isWalking;
    protected bool isCharging;
    protected float walkSpeed;
    protected float runSpeed;
    protected float chargeSpeed;
    protected float aiTimer = 0;
    protected float aiCooldown;
    protected float distanceToGo;
    /// <summary>
    /// Distance to the target measured on the previous physics step; 0 means no step has been taken
    /// yet toward the current target, and the subclasses use that to skip their stall test.
    /// </summary>
    protected float previousDistance;

    public bool IsCooldownActive() {
        return cooldownActive;
    }

    public Vector3 GetTargetDirectionNormalized() {
        return targetDirectionNormalized;
    }

    public float GetDistanceToTarget() {
        // Full 3D distance; the target's z comes from the transform in SetUpEnemyMotion, and
        // SetNewTarget only changes x and y.
        return Vector3.Distance(transform.position, targetPosition);
    }

    private void Awake() {
        thisTransform = transform;
        rb = thisTransform.GetComponent<Rigidbody2D>();
    }
    public void SetUpEnemyMotion(ScEnemyBhvr enemyBhvrToSet, ScEnemyData enemyDataToSet, ScPlayerController playerTargetToSet) {
        enemyBhvr = enemyBhvrToSet;
        enemyData = enemyDataToSet;
        playerTarget = playerTargetToSet;

        // A missing variable leaves that speed at 0, so the enemy stands still in that mode.
        if(walkSpeedVar != null) {
            walkSpeed = walkSpeedVar.floatValue;
        }
        if (runSpeedVar != null) {
            runSpeed = runSpeedVar.floatValue;
        }
        if (chargeSpeedVar != null) {
            chargeSpeed = chargeSpeedVar.floatValue;
        }
        // The target starts at the enemy's own position, so distance queries return 0 until a real
        // target is set.
        continuePathPercent = percentRepath;
        targetPosition = transform.position;
        targetDirectionNormalized = targetPosition.normalized;
    }

    protected virtual void OnEnable() { //Fixes an issue where static overlap between two collider masks.
        // Stops the enemy's two colliders from colliding with each other, and is reapplied on
        // every enable.
        Physics2D.IgnoreCollision(dynamicCollider, kinematicCollider, true);
    }
    protected virtual void Update() {
        EnemyMovement();
    }

    protected virtual void EnemyMovement() {

    }

    void FixedUpdate() {

        // Any motion speed other than walk or charge falls back to run speed. Because the speed is
        // picked here, before MoveEnemy, a change made by SetEnemyMotionSpeed takes effect on the
        // next physics step.
        switch (motionSpeed) {
            case EnemyMotionSpeed.walk:
                speed = walkSpeed;
                break;
            case EnemyMotionSpeed.charge:
                speed = chargeSpeed;
                break;
            default:
                speed = runSpeed;
                break;
        }
        if (!isHit) {
            MoveEnemy();
        }
    }

    public void SetEnemyAlert() {
        anim.SetTrigger("isAlert");
    }
    public void SetEnemyMotionSpeed(EnemyMotionSpeed speedToSet) {
        motionSpeed = speedToSet;
        // The animator's "isWalking" is true only for walk; charge and run both clear it.
        anim.SetBool("isWalking", motionSpeed == EnemyMotionSpeed.walk);
    }

    public void SetEnemyAnimTrigger(string triggerString) {
        anim.SetTrigger(triggerString);
    }

    public void SetNewAIDestination() {
        // Enemies that don't wander ignore the call and keep their current state.
        if (enemyWanders) {
            // The pause for the next idle phase is drawn now, when the wander leg starts.
            aiCooldown = aiCooldownRange.RandomFloat;
            // Each axis gets its own value from aiRadius, added to the enemy's current position.
            SetNewTarget(aiRadius.RandomFloatChanceOfNegative + this.transform.position.x, aiRadius.RandomFloatChanceOfNegative + this.transform.position.y);
            // Clearing the flag stops the subclasses' idle timer while this leg runs.
            cooldownActive = false;
            enemyBhvr.SetEnemyState(EnemyState.wander);
        }
    }
    public void SetNewTarget(float xPos, float yPos) {
        targetPosition.x = xPos;
        targetPosition.y = yPos;
        SetAnimFocusToObjectPosition(targetPosition);
        // The direction is the normalized offset from the enemy to the new target; a target on the
        // enemy itself gives a zero vector.
        SetDirection(targetPosition - transform.position);
        // A reset to 0 marks a fresh leg, so the stall check in MoveEnemy waits for one step
        // before it compares distances.
        previousDistance = 0;
    }
    public void SetDirection(Vector3 position) {
        targetDirectionNormalized = position.normalized;
    }
    public void SetMotion(float x, float y) {
        nextPos.x = x;
        nextPos.y = y;
        // Any nonzero component counts as motion; (0, 0) turns it off, and the subclasses'
        // MoveEnemy then does nothing.
        isMotion = Mathf.Abs(nextPos.x) + Mathf.Abs(nextPos.y) > 0;
        anim.SetBool("isMotion", isMotion);
    }

    public virtual void MoveEnemy() {

    }

    public void AiDestinationReached() {
        // In attack, arrival ends the attack motion instead of rolling for a new wander leg.
        if(enemyBhvr.GetEnemyState() == EnemyState.attack) {
            StopMotionAttack();
        } else if(Random.value <= continuePathPercent) {
            continuePathPercent -= percentRepathDeduction;
            SetNewAIDestination();
        } else {
            // Going idle restores the full chance for the next chain, and setting cooldownActive
            // makes the idle branch count aiTimer again.
            continuePathPercent = percentRepath;
            cooldownActive = true;
            enemyBhvr.SetEnemyState(EnemyState.idle);
        }
    }

    public void SetAnimFocusToObjectPosition(Vector3 position) {
        // The larger gap picks the axis, and a tie goes to the vertical axis. Example: a target
        // offset of (3, -1) gives an x gap of 3 over a y gap of 1 with the target to the right, so
        // the focus is (1, 0).
        bool yNegative = (position.y > thisTransform.position.y);
        bool xNegative = (position.x > thisTransform.position.x);
        float absoluteX = Mathf.Abs(position.x - thisTransform.position.x);
        float absoluteY = Mathf.Abs(position.y - thisTransform.position.y);
        if (absoluteX > absoluteY) {
            if (xNegative) {
                //positive
                SetAnimFocusToDirection(1, 0);

            } else {
                //negative
                SetAnimFocusToDirection(-1, 0);
            }

        } else {
            if (yNegative) {
                //positive
                SetAnimFocusToDirection(0, 1);
                
            } else {
                //negative
                SetAnimFocusToDirection(0, -1);

            }
        }


    }
    public void SetAnimFocusToDirection(int x, int y) {
        anim.SetFloat("x", x);
        anim.SetFloat("y", y);
    }
    public WalkDirection GetEnemyFaceDirection() {
        // Reads back the floats that SetAnimFocusToDirection wrote, with x taking priority. Any x
        // other than ±1 combined with a y other than -1, such as (0, 0) before any focus was set,
        // reports Up.
        float x = anim.GetFloat("x");
        float y = anim.GetFloat("y");
        if (x == -1) {
            return WalkDirection.Left;
        } else if (x == 1) {
            return WalkDirection.Right;
        } else {
            if (y == -1) {
                return WalkDirection.Down;
            } else {
                return WalkDirection.Up;
            }
        }
    }

    public void SetLoopAttack(bool holdAttack) {
        anim.SetBool("holdAttack", holdAttack);
    }

    public void StartMotionAttack() {
        // Charge speed applies from the next FixedUpdate, and the flag lets subclasses keep moving
        // during the attack.
        moveToTargetOnAttack = true;
        SetEnemyMotionSpeed(EnemyMotionSpeed.charge);
    }
    public void StopMotionAttack() {
        // Returns to walk speed and clears the hold-attack animation; AiDestinationReached uses
        // this when an attack leg ends.
        moveToTargetOnAttack = false;
        SetEnemyMotionSpeed(EnemyMotionSpeed.walk);
        SetLoopAttack(false);
    }

    public Vector3 GetNormalizedTarget() {
        return targetDirectionNormalized;
    }


}
