/*
 * Tooltip with a text line plus an optional input hint, shown in either a hot key box or an icon
 * box. It turns off only when the request matches its current body text.
 */
using TMPro;
using UnityEngine;

public class ScTooltipBasicKey : ScTooltip
{
    [SerializeField] private TextMeshProUGUI tooltipText;
    [SerializeField] private GameObject inputBoxText;
    [SerializeField] private TextMeshProUGUI hotKeyText;
    [SerializeField] private GameObject inputBoxIcon;
    [SerializeField] private TextMeshProUGUI iconText;

    public void SetUpTooltipBasicKey(string basicText, string inputText)
    {
        tooltipText.text = basicText;

        // An empty input hides both boxes. A string containing "sprite" goes to the icon box's
        // text, and anything else becomes plain hot key text, so at most one box is active.
        if(inputText == string.Empty)
        {
            inputBoxIcon.SetActive(false);
            inputBoxText.SetActive(false);
        }
        else if(inputText.Contains("sprite"))
        {
            iconText.text = inputText;
            inputBoxIcon.SetActive(true);
            inputBoxText.SetActive(false);
        }
        else
        {
            hotKeyText.text = inputText;
            inputBoxIcon.SetActive(false);
            inputBoxText.SetActive(true);
        }

        // SetNewContent leaves the body at alpha 0; the next Update repositions it and then sets
        // alpha back to 1.
        SetNewContent();
        tooltipactive = true;
    }

    public override bool CanTurnOffTooltip(string textToTurnOff)
    {
        if(tooltipText.text == textToTurnOff)
        {
            tooltipactive = false;
            return true;
        }
        return false;
    }
}
