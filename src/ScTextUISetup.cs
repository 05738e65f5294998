/*
 * At Start, replaces the assigned UI text field's content with the localized interface text for
 * textKey; an empty key only logs a warning and leaves the text as authored.
 */
using TMPro;
using UnityEngine;

public class ScTextUISetup : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI textField;
    [SerializeField]
    private string textKey = string.Empty;

    private void Start()
    {
        if (textKey == string.Empty)
        {
            Debug.LogWarning(gameObject.name + "is missing a text key for localization support.");
            return;
        }

        textField.text = ScLocalizationManager.Instance.GetUIText(textKey).InterfaceText;
    }
}
