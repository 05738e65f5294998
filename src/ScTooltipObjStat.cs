/*
 * Hover tooltip that appends a chosen player stat as " base/max" to its localized text. For
 * example, text "Energy" with base 5 and max 10 shows "Energy 5/10". As in the base class, nothing
 * happens while the text is empty.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class ScTooltipObjStat : ScTooltipObj
{
    [SerializeField] private PlayerStat statToAppend;

    public override void ActivateTooltip()
    {
        if (tooltipText != string.Empty)
        {
            ScStatBase stat = ScPlayerStats.Instance.GetStat(statToAppend);
            string tooltipWithStats = tooltipText + (" " + stat.baseValue.ToString() + "/" + stat.maxValue.ToString());
            ScMouse.Instance.ActivateTooltipBasic(tooltipWithStats);
            tooltipActive = true;
        }
    }

    public override void DeactivateTooltip()
    {
        if (tooltipText != string.Empty)
        {
            ScStatBase stat = ScPlayerStats.Instance.GetStat(statToAppend);
            // Rebuilds the " base/max" string from the stat's current values and passes it as the
            // text to turn off.
            string tooltipWithStats = tooltipText + (" " + stat.baseValue.ToString() + "/" + stat.maxValue.ToString());
            ScMouse.Instance.DeactivateTooltipBasic(tooltipWithStats);
            tooltipActive = false;
        }
    }
}
