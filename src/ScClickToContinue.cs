/*
 * Advances the linked text typer on a click: while enabled it listens to the shared Click and
 * RightClick input actions, and as a pointer-down target on its required Image it also catches
 * presses those actions did not report.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.InputSystem;

[RequireComponent(typeof(Image))]
public class ScClickToContinue : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] private ScTextTyper textTyper;
    private PlayerInputActions playerInputActions;

    private void OnDisable()
    {
        playerInputActions.UI.Click.performed -= ClickAction;
        playerInputActions.UI.RightClick.performed -= ClickAction;
    }

    private void OnEnable()
    {
        Debug.LogWarning("CLICK TO CONTINUE SCRIPT IS BEING USED");
        // The actions object is fetched from the input manager once and kept, so later enables
        // reuse it.
        if (playerInputActions == null)
        {
            playerInputActions = ScInputManager.Instance.GetPlayerInputActions();
        }

        playerInputActions.UI.Click.performed += ClickAction;
        playerInputActions.UI.RightClick.performed += ClickAction;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Presses the input actions already reported this frame are skipped, so one click advances
        // the text only once.
        if (!playerInputActions.UI.Click.WasPressedThisFrame() && !playerInputActions.UI.RightClick.WasPressedThisFrame())
        {
            Continue();
        }
    }

    public void ClickAction(InputAction.CallbackContext context)
    {
        if(context.action.WasPerformedThisFrame())
        {
            Continue();
        }
    }

    public void Continue()
    {
        textTyper.AdvanceText();
    }
}
