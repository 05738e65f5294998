/*
 * Fills a fixed set of credit text fields from the text entries found for its key.
 */
using TMPro;
using UnityEngine;

public class ScCreditsTextSetter : MonoBehaviour
{
    [SerializeField] private string creditsTextKey = string.Empty;
    [SerializeField] private TextMeshProUGUI[] creditTextFields = null;

    public string GetCreditsKey() { return creditsTextKey; }
    public void SetCreditsText(ScTextSet[] matchingText)
    {
        if (matchingText != null && matchingText.Length > 0)
        {
            for (int i = 0; i < creditTextFields.Length; i++)
            {
                // Fields map to entries by index, so with 3 fields and 2 entries the third field
                // is cleared, and any entries past the field count are ignored.
                if (matchingText.Length > i)
                {
                    SetTextField(creditTextFields[i], matchingText[i].Text);
                }
                else
                {
                    SetTextField(creditTextFields[i], string.Empty);
                }
            }
        }
        else
        {
            // A null or empty set clears every field.
            for (int i = 0; i < creditTextFields.Length; i++)
            {
                SetTextField(creditTextFields[i], string.Empty);
            }
        }
    }
    private void SetTextField(TextMeshProUGUI textField, string text)
    {
        textField.text = text;
    }
}
