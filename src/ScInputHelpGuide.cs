using TMPro;
using UnityEngine;

/// <summary>
/// The input help on the HUD: what the primary/secondary input does on the object under the cursor,
/// and the placement guide while a buildable is being placed (one for keyboard and mouse, one for gamepad).
/// </summary>
public class ScInputHelpGuide : MonoBehaviour
{
    [SerializeField] private GameObject helpTextObj;
    [SerializeField] private TextMeshProUGUI helpText;
    [SerializeField] private RectTransform helpTextTransform;
    [SerializeField] private Vector2 helpTextDefaultPos;
    [SerializeField] private Vector2 helpTextSupportPos;     // moved aside while the placement guide is up

    [SerializeField] private GameObject placeGuideKeyboard;
    [SerializeField] private GameObject placeGuideGamepad;

    private bool keyboardLayout;
    private bool placeGuideOn;

    public void RefreshInputHelpGuides(ActiveInputType inputType)
    {
        keyboardLayout = inputType == ActiveInputType.keyboardAndMouse;
        // Reapplies the stored place guide state, so the matching one of the two guides shows
        // after the input type changes.
        UpdateHelpTextPlace(placeGuideOn);
    }

    public void UpdateHelpText(string newHelpText, bool moveSupportText)
    {
        helpText.text = newHelpText;
        // An empty string hides the help text object.
        helpTextObj.SetActive(newHelpText != string.Empty);

        if (moveSupportText)
        {
            helpTextTransform.anchoredPosition = helpTextSupportPos;
        }
        else
        {
            helpTextTransform.anchoredPosition = helpTextDefaultPos;
        }
    }

    public void UpdateHelpTextPlace(bool placeTextOn)
    {
        placeGuideOn = placeTextOn;
        // At most one guide is active: the one for the current layout, and neither when
        // placeTextOn is false.
        placeGuideKeyboard.SetActive(placeGuideOn && keyboardLayout);
        placeGuideGamepad.SetActive(placeGuideOn && !keyboardLayout);
    }
}
