/*
 * Base for doors that load another scene. A subclass calls CanDoorOpen with a target scene, which
 * checks the scene lock, the named door lock, an optional friendship requirement and an optional
 * timed lock; it stores the scene only if all pass. UseDoor then either loads at once or shows a
 * confirmation box and waits for option 2 through the UI manager's option listener. StartSceneLoad
 * hands the stored scene and doorName to the scene manager, so CanDoorOpen must have passed and
 * doorName be set first. Start must also have run, because the checks use the cached scene
 * manager.
 */
using UnityEngine;

public abstract class ScDoor : ScInteractable
{
    [Header("DOOR BASICS")]
    [SerializeField] private Transform spawnPoint = null;

    /// <summary>
    /// Key passed to the scene manager's IsDoorLocked; a non-null result means the door is locked.
    /// </summary>
    [SerializeField] public string lockDoorName = null;
    [Tooltip("-1 left, 1 right")]
    [Range(-1, 1)] [SerializeField] private int xFacing = 0;
    [Tooltip("-1 down, 1 up")]
    [Range(-1, 1)] [SerializeField] private int yFacing = 0;

    [Header("OPTIONAL")]
    [SerializeField] private int updateFloorNumberOnEnter = 0;
    [SerializeField] private ScInformationObjTimed timeLocked = null;
    [SerializeField] private ScDoorFriendshipRestrict friendRestrict = null;
    [SerializeField] private ScEventData[] lockForEvents = null;

    [SerializeField] private bool confirmationBeforeUsing = false;
    [SerializeField] protected string confirmationKey = null;

    /// <summary>
    /// Set only when CanDoorOpen passes; StartSceneLoad reads it.
    /// </summary>
    protected string sceneToLoad;
    /// <summary>
    /// Subclasses set this before loading; it is passed to SetNewScene together with the scene.
    /// </summary>
    protected string doorName;
    protected ScSceneManager sceneManager;
    protected bool subscribeToOptions;

    /// <summary>
    /// NPC id given to the text box lookup for lock messages.
    /// </summary>
    private const string CPU_ID_REF = "npc_0";

    /// <summary>
    /// Read once in Start, so it does not follow the cinematic flag if that changes later.
    /// </summary>
    protected bool inCine;

    // For Explore Maps
    public int GetXFacing()
    {
        return xFacing;
    }
    // For Explore Maps
    public int GetYFacing()
    {
        return yFacing;
    }

    public virtual Vector3 GetSpawnPosition()
    {
        return spawnPoint.position;
    }

    public int GetFloorNumber()
    {
        return updateFloorNumberOnEnter;
    }

    protected virtual void OnDisable()
    {
        if (subscribeToOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= UseDoorConfirmation;
            subscribeToOptions = false;
        }
    }

    protected virtual void Start()
    {
        sceneManager = ScGameManager.Instance.GetSceneManager();
        inCine = ScGameManager.Instance.GetGameControllerStat(GameControllers.CinematicPlaying);
    }

    public override void InteractPrimary()
    {
        // Set up for child classes
    }

    public virtual void ObjectEnterDoorZone(GameObject collision)
    {
        // Set up for child classes
    }

    public virtual void ObjectExitDoorZone(GameObject collision)
    {
        // Set up for child classes
    }

    /// <summary>
    /// Checks run in order and stop at the first failure. E.g. a locked scene returns false before
    /// the door lock is checked, so at most one lock message is shown. A failing timed lock returns
    /// false with no message from this method.
    /// </summary>
    public virtual bool CanDoorOpen(string scene)
    {
        // Door Lock status
        ScGeneralText lockStatus = sceneManager.IsSceneLocked(scene);

        if (lockStatus != null)
        {
            ScUIManager.Instance.CreateTextBoxWithNPCLookup(lockStatus, CPU_ID_REF);
            return false;
        }

        if (!IsDoorUnlocked()) // Door Lock status
        {
            return false;
        }

        // Friend statu
        if (friendRestrict != null && !friendRestrict.PassFriendRequirement())
        {
            return false;
        }

        // Locked times
        if (timeLocked != null)
        {
            if (timeLocked.IsActive())
            {
                return false;
            }
        }

        sceneToLoad = scene;
        return true;
    }

    public virtual bool IsDoorUnlocked()
    {
        // Door Locked status
        ScGeneralText lockStatus = sceneManager.IsDoorLocked(lockDoorName);

        if (lockStatus != null)
        {
            ScUIManager.Instance.CreateTextBoxWithNPCLookup(lockStatus, CPU_ID_REF);
            return false;
        }

        return true;
    }

    protected virtual void UseDoor()
    {
        // With confirmation on, loading waits for the player's answer in UseDoorConfirmation.
        if (confirmationBeforeUsing)
        {
            ScUIManager.Instance.CreateTextBox(confirmationKey);
            ScUIManager.Instance.OptionSelectedListeners += UseDoorConfirmation;
            subscribeToOptions = true;
        }
        else
        {
            StartSceneLoad();
        }
    }

    protected virtual void UseDoorConfirmation(int optionSelected)
    {
        // Removed on any answer, so later text-box choices don't trigger this door.
        ScUIManager.Instance.OptionSelectedListeners -= UseDoorConfirmation;
        subscribeToOptions = false;

        if (optionSelected == 2)
        {
            StartSceneLoad();
        }
    }

    protected void StartSceneLoad()
    {
        sceneManager.SetNewScene(sceneToLoad, doorName);
    }
}
