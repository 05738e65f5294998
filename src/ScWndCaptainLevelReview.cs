/*
 * Animates the captain's stat bars during the summary. Setup starts each bar at the stat's value
 * minus its pending amount and disables continue. After opening, a coroutine waits, then fills
 * each bar that started below the per-stat max up to the current value, updates its icon and
 * pauses. At the end it enables continue and selects it. The window cannot close until that
 * sequence ends, and disabling the object stops the sequence.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScWndCaptainLevelReview : ScWindowBhvr
{
    [SerializeField] private ScCaptainLevelHeader captnLevelHeader;

    /// <summary>
    /// Parallel to barCounters and statIcons by index; barCounters' length drives every loop.
    /// </summary>
    [SerializeField] private PlayerStat[] playerStatsToTally;
    [SerializeField] private ScCounterBar[] barCounters;
    [SerializeField] private Image[] statIcons;

    [SerializeField] private ScFloatVariable maxPointsPerStat; 
    [SerializeField] private Sprite emptyStatIcon;
    [SerializeField] private Sprite fullStatIcon;

    [SerializeField] private ScSelectableUI continueBtn;

    private ScSummaryController summaryController;
    private Coroutine countersCoroutine;

    private void OnDisable()
    {
        StopCounterCoroutine();
    }

    public void SetUpCaptainLevelWindow(ScSummaryController summaryControl, int startingCaptnLv)
    {
        summaryController = summaryControl;
        captnLevelHeader.SetUpCaptainLevelHeader(startingCaptnLv);

        for (int i = 0; i < barCounters.Length; i++)
        {
            // Example: value 8 with 3 pending starts the bar at 5.
            float startCounter = ScPlayerStats.Instance.GetStatValue(playerStatsToTally[i]) - ScPlayerStats.Instance.GetStatPendingValue(playerStatsToTally[i]);
            barCounters[i].SetUpCounterBar(startCounter, maxPointsPerStat.floatValue);
            SetUpStatIcon(i, startCounter);
        }

        // While continue is disabled, CanCloseWindow returns false.
        continueBtn.SetDisabledState(true);
    }

    public override void AfterOpening()
    {
        base.AfterOpening();
        countersCoroutine = StartCoroutine(StartBarCounterSequence());
    }

    public override void SetFirstSelection()
    {
        if (continueBtn.IsSelectable())
        {
            ScInputManager.Instance.SetSelectable(continueBtn);
        }
        else
        {
            ScInputManager.Instance.SetSelectable(defaultFirstSelect);
        }

        base.SetFirstSelection();
    }

    #region Counter Updates
    public IEnumerator StartBarCounterSequence()
    {
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < barCounters.Length; i++)
        {
            float curStatValue = ScPlayerStats.Instance.GetStatValue(playerStatsToTally[i]);
            // A stat that was already at max before the pending points skips both the animation
            // and the pause; with max 10 and a start of 10, it keeps the full icon from setup.
            if (curStatValue - ScPlayerStats.Instance.GetStatPendingValue(playerStatsToTally[i])< maxPointsPerStat.floatValue)
            {
                // Waits until this bar's counter finishes before moving to the next stat.
                yield return barCounters[i].StartCounterAndWait(curStatValue, false);
                SetUpStatIcon(i, curStatValue);
                yield return new WaitForSeconds(0.8f);
            }
        }

        // Reached only when the sequence runs to the end; stopping it early leaves continue
        // disabled.
        continueBtn.SetDisabledState(false);
        SetFirstSelection();
        // Clearing the handle keeps StopCounterCoroutine from acting on a finished coroutine.
        countersCoroutine = null;
    }

    public void StopCounterCoroutine() 
    {
        if (countersCoroutine != null)
        {
            StopCoroutine(countersCoroutine);
            countersCoroutine = null;
        }
    }

    public void SetUpStatIcon(int statIndex, float barAmount)
    {
        // Full at or above the max: 10 of 10 shows the full icon, 9.5 of 10 the empty one.
        if (barAmount >= maxPointsPerStat.floatValue)
        {
            statIcons[statIndex].sprite = fullStatIcon;
        }
        else
        {
            statIcons[statIndex].sprite = emptyStatIcon;
        }
    }
    #endregion

    #region CloseWindow
    public override bool CanCloseWindow()
    {
        return !continueBtn.IsDisabled();
    }

    public override void AfterClosing()
    {
        base.AfterClosing();
        summaryController.CaptainLevelReviewClosed();
    }
    #endregion
}
