/*
 * The keyboard's shift key. A click or the TabSecondaryRight action moves the layout one page
 * forward, and TabSecondaryLeft moves it back. Both tab handlers are attached on enable and
 * detached on disable.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;//interface events for the control panel controls

using UnityEngine.InputSystem;//for the action

public class ScBtnLetterShift : ScBtnLetter
{
    /// <summary>
    /// True while both tab handlers are attached; the two are always added and removed together, so
    /// one flag covers both.
    /// </summary>
    private bool subscribeTabSecondary;

    #region OnDisable & OnEnable
    protected override void OnDisable()
    {
        base.OnDisable();

        if (subscribeTabSecondary)
        {
            playerInputActions.UI.TabSecondaryRight.performed -= TabSelectableRight;
            playerInputActions.UI.TabSecondaryLeft.performed -= TabSelectableLeft;
            subscribeTabSecondary = false;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if (!subscribeTabSecondary)
        {
            playerInputActions.UI.TabSecondaryRight.performed += TabSelectableRight;
            playerInputActions.UI.TabSecondaryLeft.performed += TabSelectableLeft;
            subscribeTabSecondary = true;
        }
    }
    #endregion

    /// <summary>
    /// A click always pages forward, whatever the submit input.
    /// </summary>
    public override void ClickAction()
    {
        ShiftPageForward();
    }

    public void TabSelectableRight(InputAction.CallbackContext context)
    {
        ShiftPageForward();
    }

    public void TabSelectableLeft(InputAction.CallbackContext context)
    {
        ShiftPageBackwards();
    }

    private void ShiftPageForward()
    {
        keyboardLayout.SwitchKeyboardPageForward();
    }

    private void ShiftPageBackwards()
    {
        keyboardLayout.SwitchKeyboardPageBack();
    }
}
