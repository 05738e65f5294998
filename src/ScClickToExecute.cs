/*
 * Invokes a configurable event on a click: Update polls the shared Click and RightClick actions
 * every frame, and pointer-down on the required Image covers presses those actions missed.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.InputSystem;

[RequireComponent(typeof(Image))]
public class ScClickToExecute : MonoBehaviour, IPointerDownHandler
{
    public UnityEvent execute;
    private PlayerInputActions playerInputActions;

    private void OnEnable()
    {
        Debug.LogWarning("CLICK TO EXECUTE SCRIPT IS BEING USED");
        // Cached on first enable; Update reads it every frame afterwards.
        if (playerInputActions == null)
        {
            playerInputActions = ScInputManager.Instance.GetPlayerInputActions();
        }
    }

    void Update()
    {
        if(playerInputActions.UI.Click.WasPressedThisFrame())
        {
            Continue();
        }
        else if(playerInputActions.UI.RightClick.WasPressedThisFrame())
        {
            Continue();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Update already fired the event for a Click or RightClick press this frame, so this guard
        // keeps one press from firing it twice.
        if (!playerInputActions.UI.Click.WasPressedThisFrame() && !playerInputActions.UI.RightClick.WasPressedThisFrame())
        {
            Continue();
        }
    }

    public void Continue()
    {
        if (execute != null)
        {
            execute.Invoke();
        }
    }
}
