/*
 * Single-line tooltip. Setup writes the text, hides and repositions the body through
 * SetNewContent, then activates. It only turns off when asked with the exact text it currently
 * shows.
 */
using TMPro;
using UnityEngine;

public class ScTooltipBasic : ScTooltip
{
    [SerializeField] private TextMeshProUGUI tooltipText;

    public void SetUpTooltipBasic(string basicText)
    {
        tooltipText.text = basicText;
        SetNewContent();
        tooltipactive = true;
    }

    public override bool CanTurnOffTooltip(string textToTurnOff)
    {
        if (tooltipText.text == textToTurnOff)
        {
            tooltipactive = false;
            return true;
        }
        return false;
    }
}
