using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;//interface events for the control panel controls

using UnityEngine.InputSystem;//for the action


public class ScBtnLetterSave : ScBtnLetter
{
    public override void ClickAction()
    {
        // Only the primary submit saves; other submit inputs are ignored.
        if (submitAction == SubmitInput.Primary)
        {
            keyboardLayout.SaveInputField();
        }
    }
}
