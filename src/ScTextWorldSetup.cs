/*
 * Works the same way as the UI variant but for a world-space TextMeshPro label: at Start the
 * localized interface text for textKey replaces its text, and an empty key only logs a warning.
 */
using TMPro;
using UnityEngine;

public class ScTextWorldSetup : MonoBehaviour
{
    [SerializeField]
    private TextMeshPro textField;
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
