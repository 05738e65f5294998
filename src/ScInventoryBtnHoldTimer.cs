/*
 * Repeats inventory slot stepping while a bumper is held. Performing either slot action opens a
 * "hot zone" and flags its direction. Each frame, ClickHoldLogic counts held time and, past a
 * short delay, calls the inventory manager at a fixed interval. Releasing either bumper clears all
 * state.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class ScInventoryBtnHoldTimer : MonoBehaviour
{
    [SerializeField] private ScInventoryManager inventoryManager;
    private PlayerInputActions playerInputActions;
    private bool hotZoneActive;
    private int hotZoneBtnIndex;
    private bool increaseHold;
    private bool decreaseHold;
    private float holdCounter;
    private const float HOLD_TIMER = 0.2f;
    private float actionCounter;
    private const float ACTION_TIMER = 0.1f;

    
    private void OnEnable()
    {
        // On the first enable this runs before Start, so the actions are not fetched yet and Start
        // subscribes instead; later re-enables subscribe here.
        if (playerInputActions == null) return;
        playerInputActions.Player.IncreaseInvSlot.performed += BumpersActive;
        playerInputActions.Player.DecreaseInvSlot.performed += BumpersActive;
    }

    private void OnDisable()
    {
        if (playerInputActions == null) return;
        playerInputActions.Player.IncreaseInvSlot.performed -= BumpersActive;
        playerInputActions.Player.DecreaseInvSlot.performed -= BumpersActive;
    }
    void Start()
    {
        playerInputActions = ScInputManager.Instance.GetPlayerInputActions();
        playerInputActions.Player.IncreaseInvSlot.performed += BumpersActive;
        playerInputActions.Player.DecreaseInvSlot.performed += BumpersActive;
        BumpersInactive();
    }

    // Update is called once per frame
    void Update()
    {
        ClickHoldLogic();
    }

    public void ClickHoldLogic()  //when we detect a performed on the bumpers, we go into a hotzone
    {
        if (hotZoneActive)
        {
            // A release of either bumper ends the hot zone, even if the other bumper is still
            // held.
            if (playerInputActions.Player.IncreaseInvSlot.WasReleasedThisFrame() || playerInputActions.Player.DecreaseInvSlot.WasReleasedThisFrame())
            {
                BumpersInactive();
                ResetHold();
            }

            if (increaseHold || decreaseHold)
            {
                holdCounter += Time.deltaTime;

                // Example: after 0.2s of holding, actionCounter starts filling, so the first
                // repeat fires at about 0.3s and then about every 0.1s (0.4s, 0.5s...).
                if (holdCounter >= HOLD_TIMER)  //if the to hold timer is reached, (and we are in the hotzone, AND still holding down the bumper input), we enable the function call
                {
                    actionCounter += Time.deltaTime;
                    if (actionCounter >= ACTION_TIMER) //we also want constant updates to our actioncounter, so that way our double update isn't triggered
                    {
                        actionCounter = 0;
                        // If both flags are set, increase wins and decrease is never sent until a
                        // release resets the flags.
                        if (increaseHold)
                        {
                            inventoryManager.InputActionSelectSlot(playerInputActions.Player.IncreaseInvSlot.name);
                        }
                        else if (decreaseHold)
                        {
                            inventoryManager.InputActionSelectSlot(playerInputActions.Player.DecreaseInvSlot.name);
                        }
                    }

                }
            }     
        }
    }
    
    public void BumpersActive(InputAction.CallbackContext context)
    {
        hotZoneActive = true;
        // Direction is matched by action name strings. An action with any other name opens the hot
        // zone without a direction, so nothing repeats.
        if (context.action.name == "IncreaseInvSlot")
        {
            increaseHold = true;
        }
        else if (context.action.name == "DecreaseInvSlot")
        {
            decreaseHold = true;
        }
    }
    public void BumpersInactive()
    {
        hotZoneActive = false;
        ResetHold();
    }

    public void ResetHold()
    {
        increaseHold = false;
        decreaseHold = false;
        holdCounter = 0f;
        actionCounter = 0f;
    }
}
