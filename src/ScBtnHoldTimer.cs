using UnityEngine;

/// <summary>
/// Calls HoldBtn on a window for the hovered button, repeatedly, while click is held.
/// </summary>
public class ScBtnHoldTimer : MonoBehaviour
{
    [Header("Btn Hold Timer: Choose One Window Type")]
    [SerializeField]
    private ScWindowBhvr wndBhvrHoldBtns;
    [SerializeField]
    private ScWindowBhvrTab wndTabHoldBtns;
    [SerializeField]
    private ScWindowBhvrOverlay wndOverlayHoldBtns;
    private PlayerInputActions playerInputActions;

    private bool hotZoneActive;
    private int hotZoneBtnIndex;

    private bool leftHold;
    private float holdCounter;//while this is held down, ignore right click
    private const float HOLD_TIMER = 0.3f;//after the hold is performed, wait this long until executing the hold action
    private float actionCounter;
    private const float ACTION_TIMER = 0.1f;//after the hold is performed, and this wait is over, execute hold action

    // Start is called before the first frame update
    void Start()
    {
        playerInputActions = ScInputManager.Instance.GetPlayerInputActions();
        HotZoneInactive();//resets all the vars in the hold timer class
    }

    // Update is called once per frame
    void Update()
    {
        ClickHoldLogic();
    }

    public void ClickHoldLogic()
    {
        // Nothing builds up while no button is hovered, and HotZoneInactive clears the counters.
        if (hotZoneActive)
        {
            //set the left hold bool to true, this ignores right click until one of two things happen
            if (playerInputActions.UI.Click.WasPressedThisFrame())
            {
                leftHold = true;
            }

            //releasing the hold resets everything
            if (playerInputActions.UI.Click.WasReleasedThisFrame())
            {
                // Release is checked after press, so a press and release in the same frame leave
                // no hold.
                ResetHold();
            }

            //HOLD TIMER - wait this amt of time to throw the hold action
            if (leftHold)
            {
                holdCounter += Time.deltaTime;

                //ACTION TIMER = keep looping this if its held down for little btn holds
                if (holdCounter >= HOLD_TIMER)
                {
                    actionCounter += Time.deltaTime;

                    if (actionCounter >= ACTION_TIMER)
                    {
                        // This resets to zero rather than subtracting, so leftover frame time is
                        // dropped and slow frames repeat less often.
                        actionCounter = 0;

                        //get window
                        if (wndBhvrHoldBtns != null)
                        {
                            wndBhvrHoldBtns.HoldBtn(hotZoneBtnIndex);
                        } 
                        else if (wndTabHoldBtns != null)
                        {
                            wndTabHoldBtns.HoldBtn(hotZoneBtnIndex);
                        }
                        else if (wndOverlayHoldBtns != null)
                        {
                            wndOverlayHoldBtns.HoldBtn(hotZoneBtnIndex);
                        }
                    }
                }
            }
        }
    }

    public void HotZoneActive(int buttonIndex)
    {
        // Counters are not reset, so moving straight to another button carries a running hold over
        // to it.
        hotZoneBtnIndex = buttonIndex;
        hotZoneActive = true;
    }

    public void HotZoneInactive()
    {
        hotZoneActive = false;
        ResetHold();
    }

    public void ResetHold()
    {
        leftHold = false;
        holdCounter = 0;
        actionCounter = 0;
    }
}
