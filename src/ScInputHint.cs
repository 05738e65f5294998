using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// The gamepad button shown beside a tab or a support button (e.g. the bumpers that switch tabs or store sets).
/// Only shown while a gamepad is in use; follows input changes and rebinding.
/// </summary>
public class ScInputHint : MonoBehaviour
{
    [SerializeField] private GameObject hintObj;
    [SerializeField] private TextMeshProUGUI hintText;
    [SerializeField] private InputActionReference hintAction;
    [SerializeField] private Color colorActive;
    [SerializeField] private Color colorDisabled;

    private bool subscribeInputChange = false;

    private void OnEnable()
    {
        // The flag prevents a second subscription across repeated enables.
        if (!subscribeInputChange)
        {
            ScInputManager.Instance.ActiveInputChangeListeners += InputChangeCheckHints;
            subscribeInputChange = true;
        }
        // Input changes that happened while the hint was disabled were missed, so the current type
        // is applied on enable.
        InputChangeCheckHints(ScInputManager.Instance.GetActiveInputType());
    }

    private void OnDisable()
    {
        if (subscribeInputChange)
        {
            ScInputManager.Instance.ActiveInputChangeListeners -= InputChangeCheckHints;
            subscribeInputChange = false;
        }
    }

    public void InputChangeCheckHints(ActiveInputType inputType)
    {
        bool gamepadHint = inputType != ActiveInputType.keyboardAndMouse;
        hintObj.SetActive(gamepadHint);

        if (gamepadHint)
        {
            // Fetched on each change, so a rebinding shows up the next time the input type is
            // reported.
            hintText.text = ScInputManager.Instance.GetBindingDisplayString(hintAction);
        }
    }

    public void SupportButtonsDisabled(bool disabled)
    {
        // Only the color changes; visibility still follows the input type.
        hintText.color = disabled ? colorDisabled : colorActive;
    }
}
