/*
 * Base behaviour for a 2D character moved by a Rigidbody2D. Callers set a direction with
 * SetMotion, either directly or through SetAIDirection, and each physics step FixedUpdate picks a
 * speed from the current mode and moves the body that way unless the character is flagged as hit.
 * Speeds are read from float variable assets in Awake, and the speed methods can later scale or
 * reset them. Facing is kept apart from motion in the animator's x and y floats; the focus methods
 * reduce a target position to one of four axis directions and pass it to every attachment. Update
 * calls the subclass hooks PlayerMovement and then RunBlockedTimer each frame.
 */
using UnityEngine;

public abstract class ScCharacter : MonoBehaviour
{

    /// <summary>
    /// Speed assets. Only their floatValue is read: in Awake and by the reset and scale methods
    /// below.
    /// </summary>
    [SerializeField] private ScFloatVariable walkSpeedVar; 
    [SerializeField] private ScFloatVariable runSpeedVar;
    [SerializeField] private ScFloatVariable runSpeedPlanetVar;
    [SerializeField] private ScFloatVariable spaceboardSpeedVar;
    [SerializeField] protected ScCharacterDamageHandler damageHandler;
    [SerializeField] protected Animator anim;
    [SerializeField] private UnityEngine.Rendering.SortingGroup sortGroup;
    [SerializeField] private UnityEngine.Rendering.SortingGroup shadowSortGroup;
    [SerializeField] private GameObject characterLight;
    /// <summary>
    /// Every attachment is told the new facing each time SetAnimFocusToDirection runs, so this
    /// array must be assigned, even if empty.
    /// </summary>
    [SerializeField] protected ScPlayerAttachment[] playerAttachments;

    /// <summary>
    /// Raw direction. When set through SetMotion each component is -1, 0 or 1. Move normalizes it,
    /// so its length never changes the speed.
    /// </summary>
    public Vector2 nextPos;
    public bool isMotion;
    /// <summary>
    /// While true, FixedUpdate skips Move. The damage handler sets it during a knockback so
    /// MovePosition does not cancel the impulse.
    /// </summary>
    public bool isHit=false;

    protected float speed;
    protected Rigidbody2D rb;

    protected bool isWalking;
    protected bool onSpaceboard;
    /// <summary>
    /// Working speeds, which start from the assets and are changed by the speed methods;
    /// FixedUpdate copies one of them into speed.
    /// </summary>
    private float walkSpeed;
    private float runSpeed;
    private float spaceboardSpeed;

    protected Transform thisTransform;

    public Transform GetPlayerTransform()
    {
        return thisTransform;
    }

    public float GetRunSpeed()
    {
        return runSpeed; 
    }

    void Awake()
    {
        thisTransform = transform;
        // Move depends on a Rigidbody2D on this same object.
        rb = thisTransform.GetComponent<Rigidbody2D>();
        walkSpeed = walkSpeedVar.floatValue;
        runSpeed = runSpeedVar.floatValue;
        // The spaceboard asset is optional. Without it spaceboardSpeed stays 0, and a character in
        // spaceboard mode does not move.
        if(spaceboardSpeedVar != null)
        {
            spaceboardSpeed = spaceboardSpeedVar.floatValue;
        }
    }

    protected virtual void OnEnable()
    {

    }

    // Update is called once per frame
    protected virtual void Update()
    {
        PlayerMovement();
        RunBlockedTimer();
    }

    protected virtual void PlayerMovement()
    {

    }

    // Handles blocking the running button after running flersh
    protected virtual void RunBlockedTimer()
    {

    }

    void FixedUpdate()
    {
        // Spaceboard mode wins over walking. Run speed is the default when neither flag is set.
        if(onSpaceboard)
        {
            speed = spaceboardSpeed;
        } else if(isWalking)
        {
            speed = walkSpeed;
        } else
        {
            speed = runSpeed;
        }
        if(!isHit)
        {
            Move(nextPos);
        }
        
    }

    public void InWalkMode(bool walking)
    {
        isWalking = walking;
        // The animator must define bools named isWalking and onSpaceboard, matching the strings
        // used here.
        anim.SetBool("isWalking", walking);
    }

    public void InSpaceboardMode(bool spaceboardOn)
    {
        onSpaceboard = spaceboardOn;
        anim.SetBool("onSpaceboard", spaceboardOn);
    }

    public void NormalWalkSpeed()
    {
        walkSpeed = walkSpeedVar.floatValue;
    }

    public void DoubleWalkSpeed()
    {
        // Walk speed is always rebuilt from the asset's base value, so calls never compound. For
        // example, with a base of 2, calling AlterWalkSpeed(1.5) twice still gives 3.
        walkSpeed = walkSpeedVar.floatValue*2;
    }

    public void AlterWalkSpeed(float amount)
    {
        walkSpeed = walkSpeedVar.floatValue * amount;
    }

    public void AlterRunSpeed(float amount)
    {
        // Unlike walk speed, this multiplies the current run speed, so repeated calls compound.
        // With a base of 4, calling AlterRunSpeed(0.5) twice gives 1; NormalRunSpeed or
        // PlanetRunSpeed then replaces the value.
        runSpeed = runSpeed * amount;
    }

    public void NormalRunSpeed()
    {
        runSpeed = runSpeedVar.floatValue;
    }
    public void PlanetRunSpeed()
    {
        runSpeed = runSpeedPlanetVar.floatValue;
    }

    /// <summary>
    /// Turns a path direction into one step toward nextCoord. An axis component is set only while
    /// the character has not yet reached the target on that axis. Returns xDir + yDir: Right with x
    /// still short gives 1, while UpLeft with both axes pending gives -1 + 1 = 0.
    /// </summary>
    public int SetAIDirection(WalkDirection nextDirection, Vector3 nextCoord)
    {
        int xDir = 0;
        int yDir = 0;

        // An exact position match leaves both components at 0, so SetMotion(0, 0) stops the
        // character.
        if (transform.position != nextCoord)
        {
            switch (nextDirection)
            {
                case WalkDirection.Up:
                    // The four straight cases use <= or >=, so the character still steps when
                    // level with the target. The diagonal cases use strict tests, so once one axis
                    // is reached that component drops to 0 and motion continues on the other axis
                    // alone.
                    if (transform.position.y <= nextCoord.y)
                    {
                        yDir = 1;
                    }
                    break;
                case WalkDirection.Down:
                    if (transform.position.y >= nextCoord.y)
                    {
                        yDir = -1;
                    }
                    break;
                case WalkDirection.Left:
                    if (transform.position.x >= nextCoord.x)
                    {
                        xDir = -1;
                    }
                    break;
                case WalkDirection.Right:
                    if (transform.position.x <= nextCoord.x)
                    {
                        xDir = 1;
                    }
                    break;
                case WalkDirection.UpLeft:
                    if (transform.position.x > nextCoord.x)
                    {
                        xDir = -1;
                    }
                    if (transform.position.y < nextCoord.y)
                    {
                        yDir = 1;
                    }
                    break;
                case WalkDirection.UpRight:
                    if (transform.position.x < nextCoord.x)
                    {
                        xDir = 1;
                    }
                    if (transform.position.y < nextCoord.y)
                    {
                        yDir = 1;
                    }
                    break;
                case WalkDirection.DownLeft:
                    if (transform.position.x > nextCoord.x)
                    {
                        xDir = -1;
                    }
                    if (transform.position.y > nextCoord.y)
                    {
                        yDir = -1;
                    }
                    break;
                case WalkDirection.DownRight:
                    if (transform.position.x < nextCoord.x)
                    {
                        xDir = 1;
                    }
                    if (transform.position.y > nextCoord.y)
                    {
                        yDir = -1;
                    }
                    break;

            }
        }

        // SetMotion also updates the animator and the facing.
        SetMotion(xDir, yDir);
        return xDir+yDir;
    }

    /// <summary>
    /// Hides or shows the character by moving its sprite and shadow sorting groups to named layers,
    /// which must exist in the project's sorting layers. The optional light is switched off while
    /// hidden.
    /// </summary>
    public void  HideCharacter(bool invisible)
    {
        if(invisible)
        {
            sortGroup.sortingLayerName = "Invisible_NS";
            shadowSortGroup.sortingLayerName = "Invisible_NS";
        } else
        {
            sortGroup.sortingLayerName = "Default";
            shadowSortGroup.sortingLayerName = "DefaultShadows_NS";
        }

        if(characterLight != null)
        {
            characterLight.SetActive(!invisible);
        }
    }

    public void SetMotion(int x, int y)
    {
        nextPos.x = x;
        nextPos.y = y;

        // Motion counts as on when any component is nonzero.
        isMotion = Mathf.Abs(nextPos.x) + Mathf.Abs(nextPos.y) > 0;
        anim.SetBool("isMotion", isMotion);

        // Facing changes only while moving, so a stopped character keeps its last facing.
        if(isMotion)
        {
            SetAnimFocusToDirection(x, y);
        }
    }

    /// <summary>
    /// The direction is normalized so diagonals are not faster. (1, 1) becomes about (0.707,
    /// 0.707); at speed 4 with a 0.02 s fixed step, that moves about 0.057 on each axis. Inside
    /// FixedUpdate, Time.deltaTime returns the fixed step.
    /// </summary>
    void Move(Vector2 nextPos)
    {
        Vector3 motion = new Vector3(nextPos.x, nextPos.y, 0);
        motion = motion.normalized;

        // Only x and y change; z is kept from the current position.
        Vector3 nextLocation = new Vector3(thisTransform.position.x + motion.x * Time.deltaTime * speed,
                                    thisTransform.position.y + motion.y * Time.deltaTime * speed,
                                    transform.position.z);

        rb.MovePosition(nextLocation);
    }

    public void SetPosition(Vector3 pos)
    {
        // Places the transform directly and leaves the facing unchanged.
        thisTransform.position = pos;
    }

    public void SetPosition(ScDoor spawnMarker)
    {
        // Faces the marker's direction first, then places the character at the spawn point with z
        // forced to 0.
        SetAnimFocusToDirection(spawnMarker.GetXFacing(), spawnMarker.GetYFacing());
        Vector3 nextLocation = spawnMarker.GetSpawnPosition();
        nextLocation.z = 0;
        thisTransform.position = nextLocation;
    }

    public virtual void NPCColliding(ScNPCController npcController)
    {

    }

    public void SetAnimFocusToObject(GameObject objToFocusOn, bool keyMouseCheck)
    {
        //if keyMouse check is true, only applies the anim changes when using keyboard and mouse input
        if(keyMouseCheck)
        {
            // When keyMouseCheck is true and another input type is active, the call does nothing.
            if(ScInputManager.Instance.GetActiveInputType() == ActiveInputType.keyboardAndMouse)
            {
                SetAnimFocusToObjectPosition(objToFocusOn.transform.position);
            }
        } else
        {
            SetAnimFocusToObjectPosition(objToFocusOn.transform.position);
        }
    }

    public void SetAnimFocusToObjectLimited(GameObject objToFocusOn, bool keyMouseCheck, WalkDirection excludeDirection)
    {
        //if keyMouse check is true, only applies the anim changes when using keyboard and mouse input
        if (keyMouseCheck)
        {
            if (ScInputManager.Instance.GetActiveInputType() == ActiveInputType.keyboardAndMouse)
            {
                SetAnimFocusExcludeDirection(objToFocusOn.transform.position, excludeDirection);
            }
        }
        else
        {
            SetAnimFocusExcludeDirection(objToFocusOn.transform.position, excludeDirection);
        }
    }

    public void SetAnimFocusToActiveMouse()
    {
        if (ScInputManager.Instance.GetActiveInputType() == ActiveInputType.keyboardAndMouse)
        {
            // The screen mouse position is converted through the main camera, and only its x and y
            // decide the facing.
            SetAnimFocusToObjectPosition(Camera.main.ScreenToWorldPoint(ScMouse.Instance.GetMousePosition()));
        }
    }

    /// <summary>
    /// Faces along the axis with the larger distance. A tie, including the character's own
    /// position, picks the vertical axis, and a difference of 0 counts as down because the test is
    /// &gt; 0. For example, an offset of (3, -1) faces right (1, 0), and (2, 2) faces up (0, 1).
    /// </summary>
    public void SetAnimFocusToObjectPosition(Vector3 position)
    {
        float yFocus = position.y;
        float xFocus = position.x;
        bool yDiff = yFocus -thisTransform.position.y > 0;
        bool xDiff = xFocus - thisTransform.position.x > 0;
        float xDistance = Mathf.Abs(xFocus - thisTransform.position.x);
        float yDistance = Mathf.Abs(yFocus - thisTransform.position.y);

        if (xDistance > yDistance)
        {
            if (xDiff)
            {
                SetAnimFocusToDirection(1,0);
            } else
            {
                SetAnimFocusToDirection(-1,0);
            }

        } else
        {
            if (yDiff)
            {
                SetAnimFocusToDirection(0,1);
            } else
            {
                SetAnimFocusToDirection(0, -1);
            }
        }
    }

    /// <summary>
    /// Picks the axis the same way, but if the result is excludeDirection it faces along the other
    /// axis instead. A zero offset counts as -1. For example, an offset of (3, -1) with Right
    /// excluded faces down (0, -1).
    /// </summary>
    private void SetAnimFocusExcludeDirection(Vector3 position, WalkDirection excludeDirection)
    {
        int yDir = -1;
        if(position.y - thisTransform.position.y > 0)
        {
            yDir = 1;
        }
        int xDir = -1;
        if (position.x - thisTransform.position.x > 0)
        {
            xDir = 1;
        }
        float xDistance = Mathf.Abs(position.x - thisTransform.position.x);
        float yDistance = Mathf.Abs(position.y - thisTransform.position.y);

        if (xDistance > yDistance)
        {
            if(xDir == 1 && excludeDirection == WalkDirection.Right)
            {
                SetAnimFocusToDirection(0, yDir);
            } else if (xDir == -1 && excludeDirection == WalkDirection.Left)
            {
                SetAnimFocusToDirection(0, yDir);
            } else
            {
                SetAnimFocusToDirection(xDir, 0);
            }

        }
        else
        {
            if (yDir == 1 && excludeDirection == WalkDirection.Up)
            {
                SetAnimFocusToDirection(xDir, 0);
            } else if (yDir == -1 && excludeDirection == WalkDirection.Down)
            {
                SetAnimFocusToDirection(xDir, 0);
            } else
            {
                SetAnimFocusToDirection(0, yDir);
            }

        }
    }

    /// <summary>
    /// Writes both animator floats, then gives every attachment the same direction with false as
    /// the third argument.
    /// </summary>
    public void SetAnimFocusToDirection(int x, int y)
    {
        anim.SetFloat("x", x);
        anim.SetFloat("y", y);

        for(int i=0; i<playerAttachments.Length; i++)
        {
            playerAttachments[i].AttachmentDirection(x, y, false);
        }
    }
}
