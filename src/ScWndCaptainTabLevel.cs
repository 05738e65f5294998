/*
 * Fills the level tab with the captain level header and one bar per tracked stat, filled to the
 * stat's current value with no animation. A stat's icon turns full at or above the per-stat max.
 * The stats, bars and icons are parallel by index, and the bar count drives the loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScWndCaptainTabLevel : ScWindowBhvrTab
{
	[SerializeField] private ScCaptainLevelHeader captnLevelHeader;

    [SerializeField] private PlayerStat[] playerStatsToTally;
    [SerializeField] private ScCounterBar[] barCounters;
    [SerializeField] private Image[] statIcons;

    [SerializeField] private ScFloatVariable maxPointPerStat; 
    [SerializeField] private Sprite emptyStatIcon;
    [SerializeField] private Sprite fullStatIcon;

    #region Captain Level Tab
    public void SetUpCaptainLevel()
    {
        captnLevelHeader.SetUpCaptainLevelHeader(ScPlayerStats.Instance.GetCaptainLevel());
        for (int i = 0; i < barCounters.Length; i++)
        {
            // Uses the full current value, pending points included, unlike the review window's
            // starting value.
            float barAmount = ScPlayerStats.Instance.GetStatValue(playerStatsToTally[i]);
            barCounters[i].SetUpCounterBar(barAmount, maxPointPerStat.floatValue);
            if (barAmount >= maxPointPerStat.floatValue)
            {
                statIcons[i].sprite = fullStatIcon;
            }
            else
            {
                statIcons[i].sprite = emptyStatIcon;
            }
        }
    }
    #endregion

    /// <summary>
    /// This tab always starts selection at its default.
    /// </summary>
    public override ScSelectableUI GetFirstSelectionTab()
    {
        return defaultFirstSelect;
    }
}
