/*
 * Shows one control tip for a single input action, visible only when the active layout is one that
 * its keyboard or gamepad flag allows. Turning it on fills in the binding's display string and a
 * localized tip whose smart names are replaced for that action; turning it off just deactivates
 * the box.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ScWndSettingsCtrlTipBox : ScSelectableUI
{
    [SerializeField] private bool keyboardControl;
    [SerializeField] private bool gamepadControl;
    [SerializeField] private InputActionReference inputActionRef;
    [SerializeField] private TextMeshProUGUI controlText;
    [SerializeField] private Transform contentParent;
    [SerializeField] private string keyTip;
    [SerializeField] private TextMeshProUGUI tipText;

    public Transform GetContentParent()
    {
        return contentParent;
    }

    public void RefreshControl(ActiveLayoutType layoutType)
    {
        // Example: a gamepad layout on a box with only keyboardControl set falls through to
        // TurnOffControlTip.
        if(layoutType == ActiveLayoutType.keyboardAndMouse && keyboardControl)
        {
            TurnOnControlTip();
        }
        else if(layoutType == ActiveLayoutType.gamepad && gamepadControl)
        {
            TurnOnControlTip();
        }
        else
        {
            TurnOffControlTip();
        }
    }

    private void TurnOnControlTip()
    {
        controlText.text = ScInputManager.Instance.GetBindingDisplayString(inputActionRef);
        string tip = ScLocalizationManager.Instance.GetUIText(keyTip).InterfaceText;
        string smartUIReplacedText = ScUIManager.Instance.ReplaceUISmartNames(tip, inputActionRef);

        tipText.text = smartUIReplacedText;
        this.gameObject.SetActive(true);
    }

    private void TurnOffControlTip()
    {
        this.gameObject.SetActive(false);
    }
}
