/*
 * Moves an animal sprite either toward a set target point or steadily in a set direction, and
 * keeps its Animator facing and motion flags in step. Other code drives it by calling SetMotion,
 * SetNewTarget, InWalkMode and SetDirection. Update runs the AnimalMovement hook each frame.
 * FixedUpdate first picks walk or run speed and then steps the Rigidbody2D, using MoveInDirection
 * while beingPushed is set and MoveToTargetDestination otherwise. Arrival or a stall is reported
 * through the AiDestinationReached hook, which is meant to be overridden.
 */
using UnityEngine;

public class ScAnimal : ScInteractable
{
    [SerializeField] protected ScEnemyDamageHandler damageHandler;
    [SerializeField] protected Animator anim;
    [SerializeField] private BoxCollider2D dynamicCollider;
    [SerializeField] private BoxCollider2D kinematicCollider;

    [HideInInspector] public Vector2 nextPos;
    [HideInInspector] public bool isMotion = false;

    public bool beingPushed;
    protected float speed;


    protected Vector3 targetPosition = new Vector3(0.0f, 0.0f, 0.0f);
    protected Vector3 targetDirectionNormalized = new Vector3(0.0f, 0.0f, 0.0f);

    protected ScPlayerController playerTarget;

    protected Rigidbody2D rb;

    protected bool isWalking = false;
    protected float walkSpeed;
    protected float runSpeed;

    /// <summary>
    /// Cached in Awake, because the movement code reads the position several times per physics
    /// step.
    /// </summary>
    protected Transform thisTransform;
    protected Transform sortTransform;

    protected ScObjectSpawner objSpawner;
    float distanceToGo;
    /// <summary>
    /// Distance to the target at the last step that moved. Zero means no step has been taken since
    /// the last arrival, which turns off the "distance grew" check.
    /// </summary>
    float previousDistance;

    #region Setup
    void Awake()
    {
        thisTransform = transform;
        rb = thisTransform.GetComponent<Rigidbody2D>();
    }

    public virtual void SetUpAnimal(ScAnimalSave animalSave, ScObjectSpawner objectSpawner)
    {
        // The target starts at the animal's own position. Nothing moves until SetMotion sets
        // isMotion.
        targetPosition = transform.position;
        targetDirectionNormalized = targetPosition.normalized;
    }

    protected virtual void OnEnable()
    {
        // ignore collisions between all the animal colliders whenever an animal wakes up - this is disabled during the cinematic intro
        if (ScGameManager.Instance != null && ScGameManager.Instance.GetGameControllerStat(GameControllers.CinematicPlaying))
        {
            dynamicCollider.enabled = false;
            kinematicCollider.enabled = false;
        }
        else
        {
            Physics2D.IgnoreCollision(dynamicCollider, kinematicCollider);
        }
    }
    #endregion

    #region Update Methods
    protected virtual void Update()
    {
        AnimalMovement();
    }

    protected virtual void AnimalMovement()
    {

    }

    private void FixedUpdate()
    {
        if (isWalking)
        {
            // Speed is chosen again on every physics step, so a call to InWalkMode takes effect on
            // the next step.
            speed = walkSpeed;
        }
        else
        {
            speed = runSpeed;
        }

        if (beingPushed)
        {
            MoveInDirection();
        }
        else
        {
            MoveToTargetDestination();
        }
    }
    #endregion

    #region Motion
    public void InWalkMode(bool walking)
    {
        isWalking = walking;
        anim.SetBool("isWalking", walking);
    }

    public void SetNewTarget(float xPos, float yPos)
    {
        targetPosition.x = xPos;
        targetPosition.y = yPos;

        SetAnimFocusToObjectPosition(targetPosition);
        // The direction is fixed here from the position at this moment. Steps follow this vector
        // and do not steer again if the animal is knocked aside.
        SetDirection(targetPosition - gameObject.transform.position);
    }

    public void SetDirection(Vector3 position)
    {
        targetDirectionNormalized = position.normalized;
    }

    public void SetMotion(float x, float y)
    {
        nextPos.x = x;
        nextPos.y = y;

        // Any nonzero component counts as motion. For example, (0, -1) gives true, and (0, 0)
        // stops both movement paths.
        isMotion = (Mathf.Abs(nextPos.x) + Mathf.Abs(nextPos.y) > 0);

        anim.SetBool("isMotion", isMotion);
    }

    void MoveToTargetDestination()
    {
        if (isMotion)
        {
            // Time.deltaTime returns the fixed timestep inside FixedUpdate. For example, speed 2
            // at 0.02 s gives a step of 0.04 units.
            float distanceToMove = speed * Time.deltaTime;
            distanceToGo = Vector3.Distance(thisTransform.position, targetPosition);

            // On the first step after arrival previousDistance is 0, so this value equals the
            // whole remaining distance and does not count as a stall.
            float distanceMovedThisFrameActual = Mathf.Abs(previousDistance - distanceToGo); // subtracting gone - current to account for that

            // if this is our final move, just place them at the destination below - if we're primed to be super close (rounding error means they wil always be higher) then maneuver to our spot
            if (distanceToGo < distanceToMove)
            {
                previousDistance = 0.0f;
                AiDestinationReached();
            }
            else if (distanceMovedThisFrameActual < distanceToMove * .09 || previousDistance != 0 && previousDistance < distanceToGo)
            {
                previousDistance = 0.0f;
                AiDestinationReached();
            }
            else
            {
                // Steps a full speed-scaled amount along the stored direction. Z is kept, so the
                // sort depth is not changed.
                Vector3 pos = new Vector3(thisTransform.position.x + targetDirectionNormalized.x * Time.deltaTime * speed, thisTransform.position.y + targetDirectionNormalized.y * Time.deltaTime * speed, transform.position.z);

                rb.MovePosition(pos);

                previousDistance = distanceToGo;
            }
        }
    }

    public void MoveInDirection()
    {
        if (isMotion)
        {
            Vector3 pos = new Vector3(thisTransform.position.x + targetDirectionNormalized.x * Time.deltaTime * speed, thisTransform.position.y + targetDirectionNormalized.y * Time.deltaTime * speed, transform.position.z);
            rb.MovePosition(pos);
        }
    }

    public virtual void AiDestinationReached()
    {

    }
    #endregion

    #region Utilities
    public void SetAnimFocusToObjectPosition(Vector3 position)
    {
        bool isAbove = position.y > thisTransform.position.y;
        bool isRight = position.x > thisTransform.position.x;
        float difX = Mathf.Abs(position.x - thisTransform.position.x);
        float difY = Mathf.Abs(position.y - thisTransform.position.y);

        // Ties go to the vertical branch. For example, a target offset of (3, 1) faces right, and
        // (2, 2) faces up.
        if (difX > difY)
        {
            if (isRight)
            {
                SetAnimFocusToDirection(1, 0);
            }
            else
            {
                SetAnimFocusToDirection(-1, 0);
            }
        }
        else
        {
            if (isAbove)
            {
                SetAnimFocusToDirection(0, 1);
            }
            else
            {
                SetAnimFocusToDirection(0, -1);
            }
        }
    }

    public void SetAnimFocusToDirection(int x, int y)
    {
        // The Animator gets a unit direction: (1,0), (-1,0), (0,1) or (0,-1) when called from
        // SetAnimFocusToObjectPosition.
        anim.SetFloat("x", x);
        anim.SetFloat("y", y);
    }
    #endregion

}
