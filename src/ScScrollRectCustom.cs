using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;

#region More Info

//   OnScroll() - 
//   PointerEventData is sent from the input system, usually from a mouse movement delta.
//   Its delta is too fast, so only take the up or down direction to apply the scroll sensitivity
//   we have set up.

#endregion More Info

//Custom ui scroll rect that uses the mousewheel or pointer drag to 'scroll'
//through a ui panel that contains many ui elements.
//Mouse wheel input is enabled when the rect is being hovered over with the pointer
//or the controller/keyboard cursors are sitting on an element in the panel.
public class ScScrollRectCustom : ScrollRect, IPointerEnterHandler, IPointerExitHandler  //ScrollRect is enabling dragging a click and scrollbar to be functional.
{
    /// <summary>
    /// When true, Update ignores all input unless the pointer is over the rect. This includes
    /// joystick scrolling and click tracking.
    /// </summary>
    [SerializeField] private bool onlyScrollWhenSelected;

    private PointerEventData pointerData;
    private bool isMouseOver;
    private bool swallowMouseWheelScrolls;
    private bool allowDrag;
    private bool dragActive;
    private bool dragHasStarted;
    private bool addLeftJoystick;
    private bool activeScroller;
    private PlayerInputActions playerInputActions;
    private bool subscribeInputChange;

    protected override void OnDisable()
    {
        if(subscribeInputChange)
        {
            ScInputManager.Instance.ActiveInputChangeListeners -= SetInputControlDetails;
            subscribeInputChange = false;
        }
        base.OnDisable();
    }

    protected override void Start()
    {
        base.Start();
        // Start repeats the input setup because in OnEnable, which runs first, ScInputManager may
        // not exist yet.
        SetAdditionalScrollControls();
        SetPlayerInputActions();
        SetInputControlListener();
    }

    public void ScrollerIsActive(bool activeScrollRect)
    {
        activeScroller = activeScrollRect;
    }

    protected void SetAdditionalScrollControls()
    {
        ScScrollSmart scrollSmart = GetComponent<ScScrollSmart>();
        if (scrollSmart != null)
        {
            addLeftJoystick = scrollSmart.DoLeftControlsFreeScroll();
        }
    }

    protected override void OnEnable()
    {
        SetPlayerInputActions();
        //This can only be setup once the player input manager is active.
        if(playerInputActions != null)
        {
            SetInputControlListener();
        }
        base.OnEnable();
    }

    private void SetPlayerInputActions()
    {
        if(playerInputActions == null && ScInputManager.Instance != null)
        {
            playerInputActions = ScInputManager.Instance.GetPlayerInputActions();
        }
    }

    private void SetInputControlListener()
    {
        if(ScInputManager.Instance != null)
        {
            // Both OnEnable and Start call this, and the flag prevents a double subscription.
            if(!subscribeInputChange)
            {
                ScInputManager.Instance.ActiveInputChangeListeners += SetInputControlDetails;
                subscribeInputChange = true;
            }
            SetInputControlDetails(ScInputManager.Instance.GetActiveInputType());
        }
    }

    private void Update()
    {
        //Lock out inputs if we are not set up for scroll input.
        if(onlyScrollWhenSelected && !isMouseOver)
        {
            return;
        }

        if(playerInputActions == null)
        {
            return;
        }

        //Mouse wheel input using both pointer hovering and controller cursor selecting
        if (playerInputActions.UI.ScrollWheel.WasPerformedThisFrame())
        {
            // The wheel takes priority; the joystick is read only in frames with no wheel input.
            float delta = playerInputActions.UI.ScrollWheel.ReadValue<Vector2>().y;
            ScrollTriggered(delta);
        }
        //Left joystick on controller that is locked into using Y axis input. This is defined as free scroll
        // that does not require being attached to a selectable in the grid.
        else if(addLeftJoystick)
        {
            if(playerInputActions.UI.Navigate.WasPerformedThisFrame())
            {
                float delta = playerInputActions.UI.Navigate.ReadValue<Vector2>().y;
                ScrollTriggered(delta);
            }
        }

        //Click and drag to move through long rows of elements
        if(playerInputActions.UI.Click.WasPressedThisFrame())
        {
            // Tracks the press state regardless of hover. OnBeginDrag and OnDrag require it.
            dragActive = true;
        }
        else if(playerInputActions.UI.Click.WasReleasedThisFrame())
        {
            dragActive = false;
        }
    }

    private void ScrollTriggered(float delta)
    {
        // activeScroller starts false, so nothing scrolls until ScrollerIsActive(true) is called.
        if(activeScroller)
        {
            //This makes use of the custom OnScroll override. By supplying the correct PointerEventData
            //we can make this work for any input type.
            pointerData = new PointerEventData(EventSystem.current);
            pointerData.scrollDelta = new Vector2(0f, delta);
            // Opens the OnScroll guard for this call only. Once it is set back to true,
            // event-system wheel events that arrive while the wheel is moving are dropped, so the
            // wheel is not applied twice. Before the first call, the field is false and those
            // events pass through.
            swallowMouseWheelScrolls = false;

            OnScroll(pointerData);
            swallowMouseWheelScrolls = true;
        }
    }

    public override void OnScroll(PointerEventData data)
    {
        //If both mouse wheel and custom input, swallow custom to stop the controls from conflicting.
        //ScrollDelta can not be changed, its a struct. So the manual input has to match the precice
        //values used when the mouse wheel is pressed if we did not have this.
        if (!IsMouseWheelScrolling() || !swallowMouseWheelScrolls)
        {
            // Reduces any delta to a single step. For example, a wheel value of 120 becomes 1 and
            // a stick value of -0.3 becomes -1. Values within Epsilon of zero pass through
            // unchanged.
            if (data.scrollDelta.y < -Mathf.Epsilon)
            {
                data.scrollDelta = new Vector2(0f, -1f);
            }
            else if(data.scrollDelta.y > Mathf.Epsilon)
            {
                data.scrollDelta = new Vector2(0f, 1f);
            }
            base.OnScroll(data);
        }
    }

    private bool IsMouseWheelScrolling()
    {
        // Any nonzero y on the scroll action this frame counts as wheel scrolling.
        return (playerInputActions.UI.ScrollWheel.ReadValue<Vector2>().y != 0) ? true : false;
    }

    //Turns off input if device is not using something with a precision cursor.
    public void SetInputControlDetails(ActiveInputType activeInput)
    {
        // Any other input type turns dragging off.
        if (activeInput == ActiveInputType.keyboardAndMouse || activeInput == ActiveInputType.touch)
        {
            allowDrag = true;
        }
        else
        {
            allowDrag = false;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isMouseOver = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isMouseOver = false;
    }

    //Custom OnDrag input for the ScrollRect class. 

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // dragHasStarted makes OnDrag and OnEndDrag forward only after the base drag has begun, so
        // ScrollRect gets matching begin and end calls.
        if (allowDrag && dragActive)
        {
            base.OnBeginDrag(eventData);
            dragHasStarted = true;
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (dragHasStarted)
        {
            base.OnEndDrag(eventData);
            dragHasStarted = false;
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (allowDrag && dragActive && dragHasStarted)
        {
            base.OnDrag(eventData);
        }
    }
}
