/*
 * Deletes the keyboard layout's last key, either from a click or from the UI RightClick action.
 * The right-click handler is attached on enable and removed on disable. It is also stopped when
 * the base class adds its extra UI actions and resumed when they are removed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;//for the action
using UnityEngine.UI;
using UnityEngine.EventSystems;//interface events for the control panel controls

public class ScBtnLetterDelete : ScBtnLetter
{
    /// <summary>
    /// True while RightClickWasPerformed is attached, so each attach or detach happens at most once
    /// per cycle.
    /// </summary>
    private bool subscribeRight;

    #region OnDisable & OnEnable
    protected override void OnDisable()
    {
        base.OnDisable();

        if (subscribeRight)
        {
            playerInputActions.UI.RightClick.performed -= RightClickWasPerformed;
            subscribeRight = false;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        StartListeningForRightClick();
    }
    #endregion

    protected override void AddExtraUIActions()
    {
        StopListeningForRightClick();
    }

    protected override void RemoveExtraUIActions()
    {
        StartListeningForRightClick();
    }

    #region LISTEN FOR RIGHT CLICK
    private void StartListeningForRightClick()
    {
        // Nothing is attached while the GameObject is inactive.
        if (!subscribeRight && this.gameObject.activeSelf)
        {
            playerInputActions.UI.RightClick.performed += RightClickWasPerformed;
            subscribeRight = true;
        }
    }

    private void StopListeningForRightClick()
    {
        if (subscribeRight)
        {
            playerInputActions.UI.RightClick.performed -= RightClickWasPerformed;
            subscribeRight = false;
        }
    }
    #endregion


    public override void ClickAction()
    {
        DeleteLastKey();
    }

    public void RightClickWasPerformed(InputAction.CallbackContext context)
    {
        DeleteLastKey();
    }

    public void DeleteLastKey()
    {
        keyboardLayout.DeleteLastKey();
    }

}
