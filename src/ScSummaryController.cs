/*
 * Runs the end-of-day summary as a chain of event callbacks. Curtain up opens the summary window.
 * When that window closes, the next day starts, or, if a new quarter begins, quarterly stats are
 * processed and an intro text shows. That text leads to either a captain evaluation or a series of
 * level-up pop-ups followed by a level review. Closing those windows leads to StartNewDay, which
 * saves, shows the saving widget and hands control to ScGameManager.StartNewDay once both finish.
 * The subscribe flags record which events are attached so OnDisable removes only those.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScSummaryController : MonoBehaviour
{
    // Localization defines
    [SerializeField] private string inProgressKey;
    [SerializeField] private string completeKey;
    [SerializeField] private string captnReviewIntroKey;
    [SerializeField] private string captnEvalIntroKey;
    /// <summary>
    /// Captain level, read before quarterly stats are processed, at which the evaluation window
    /// replaces the level-up sequence.
    /// </summary>
    [SerializeField] private int captnLvlToStartEvals;

    private bool startNewQtr = false;

    /// <summary>
    /// Counts up toward endingCaptnLv as each level-up pop-up is shown.
    /// </summary>
    private int startingCaptnLv = 0;
    private int endingCaptnLv = 0;
    private bool useCaptnEval = false;

    ScWidgetSaver widgetSaver;
    ScSceneManager sceneManager;
    ScCalendar calendar;
    ScEndOfDayManager eodManager;

    private bool subscribeCurtainUp = false;
    private bool subscribeWindowIsClosed = false;
    private bool subscribeText = false;

    Coroutine savingGame;

    private void OnDisable()
    {
        // Flag checks let the object be disabled at any stage of the chain without removing
        // handlers that were never attached or were already removed.
        if (subscribeCurtainUp)
        {
            sceneManager.AfterCurtainUpListeners -= StartEndOfDay;
            subscribeCurtainUp = false;
        }

        if (subscribeWindowIsClosed)
        {
            ScUIManager.Instance.WindowIsClosedListeners -= EODSummaryWindowClosed;
            subscribeWindowIsClosed = false;
        }

        if (subscribeText)
        {
            ScUIManager.Instance.TextCompletedListeners -= CaptainReviewIntroTextComplete;
            subscribeText = false;
        }
    }
    private void Start()
    {
        eodManager = ScGameManager.Instance.GetEndOfDayManager();
        calendar = ScGameManager.Instance.GetCalendarManager();

        int totalPendingDayChange = eodManager.GetPendingDaysToAdvance();
        // Looks ahead by the pending day advance; when the x component of that future date is 1,
        // this end of day starts a new quarter.
        int nextQuarter = calendar.GetFutureDate(totalPendingDayChange, true).x;

        startNewQtr = nextQuarter == 1;

        useCaptnEval = false;

        sceneManager = ScGameManager.Instance.GetSceneManager();
        sceneManager.AfterCurtainUpListeners += StartEndOfDay;
        subscribeCurtainUp = true;

        // Player state is reset in Start, before the curtain rises and the summary opens.
        eodManager.ResetPlayerState();

        widgetSaver = ScUIManager.Instance.GetWidgetSaver();
    }

    public void StartEndOfDay()
    {
        // Unsubscribes on the first call so the summary opens once even if the curtain event fires
        // again.
        sceneManager.AfterCurtainUpListeners -= StartEndOfDay;
        subscribeCurtainUp = false;

        ScUIManager.Instance.OpenEODSummary(this);
        ScUIManager.Instance.WindowIsClosedListeners += EODSummaryWindowClosed;
        subscribeWindowIsClosed = true;
    }
    public void EODSummaryWindowClosed()
    {
        ScUIManager.Instance.WindowIsClosedListeners -= EODSummaryWindowClosed;
        subscribeWindowIsClosed = false;

        if (startNewQtr)
        {
            // if we're going to advance quarters, we need to handle PendingStats
            startingCaptnLv = ScPlayerStats.Instance.GetCaptainLevel();
            ScPlayerStats.Instance.ProcessStatQuarterlyQueue();
            endingCaptnLv = ScPlayerStats.Instance.GetCaptainLevel();
            // Uses the level before processing, so a player who reaches the threshold during this
            // quarter still takes the review path this time.
            useCaptnEval = startingCaptnLv >= captnLvlToStartEvals;

            
            if (useCaptnEval)
            {
                ScUIManager.Instance.CreateTextBox(captnEvalIntroKey);
            }
            else
            {
                ScUIManager.Instance.CreateTextBox(captnReviewIntroKey);
            }

            ScUIManager.Instance.TextCompletedListeners += CaptainReviewIntroTextComplete;
            subscribeText = true;
        }
        else
        {
            StartNewDay();
        }
    }

    // start date advancement sequence
    public void CaptainReviewIntroTextComplete()
    {
        ScUIManager.Instance.TextCompletedListeners -= CaptainReviewIntroTextComplete;
        subscribeText = false;

        if (useCaptnEval)
        {
            StartCoroutine(OpenCaptnEval());
        }
        else
        {
            CheckForNextLevelUpWindow();
        }
    }

    public void CaptainLevelUpWindowClosed()
    {
        CheckForNextLevelUpWindow();
    }

    public void CheckForNextLevelUpWindow()
    {
        // Each pop-up is given this controller, and CaptainLevelUpWindowClosed re-enters this
        // check until startingCaptnLv reaches endingCaptnLv; with no level gained, the review
        // opens at once.
        if (startingCaptnLv != endingCaptnLv)
        {
            startingCaptnLv += 1;
            // Tracking runs once per level gained, not once per quarter.
            ScTrackerManager.Instance.TrackCaptainLevelUp();
            StartCoroutine(OpenCaptnLevelPopUp());
        }
        else
        {
            StartCoroutine(OpenCaptnLevelReview());
        }
    }

    public IEnumerator OpenCaptnLevelPopUp()
    {
        // Waiting for the end of the frame opens the window after the current callback, such as a
        // closing window's event, has returned.
        yield return new WaitForEndOfFrame();
        ScUIManager.Instance.OpenCaptainLevelPopUp(startingCaptnLv, this);

        yield break;
    }

    public IEnumerator OpenCaptnLevelReview()
    {
        yield return new WaitForEndOfFrame();
        ScUIManager.Instance.OpenCaptainLevelReviewWindow(this, startingCaptnLv);
        yield break;
    }

    public IEnumerator OpenCaptnEval()
    {
        yield return new WaitForEndOfFrame();
        // The eval path shows one evaluation at the starting level and does not walk through the
        // level-up pop-ups.
        ScCaptainEvalData captnEval = ScPlayerStats.Instance.GetCaptainEvalNext();
        ScUIManager.Instance.OpenCaptainEvalWindow(this, captnEval, startingCaptnLv);
        yield break;
    }

    public void CaptainLevelReviewClosed()
    {
        ScPlayerStats.Instance.ClearPendingStatsList();
        StartNewDay();
    }

    public void CaptainEvalClosed()
    {
        // these windows may been up then next, so we clear at the end no matter what
        ScPlayerStats.Instance.ClearPendingStatsList();
        // Moves on to the next evaluation entry once this one has been shown.
        ScPlayerStats.Instance.AdvanceCaptainEval();
        StartNewDay();
    }

    public void StartNewDay()
    {
        // SaveGame starts the save; the coroutine below waits for it through WaitForSaving before
        // the day changes.
        eodManager.SaveGame();

        ScUIManager.Instance.OpenWidgetSaver(inProgressKey, completeKey);

        // start new day after text
        savingGame = StartCoroutine(StartGameSavingText());

    }

    IEnumerator StartGameSavingText()
    {
        yield return ScGameManager.Instance.WaitForSaving();

        yield return widgetSaver.StatusComplete();

        // Cleared before the new day starts so a later abort call finds nothing to stop.
        savingGame = null;

        ScGameManager.Instance.StartNewDay();
    }

    public void SaveEncounteredAnErrorAbort()
    {
        // Stopping the coroutine keeps ScGameManager.StartNewDay from running after a failed save.
        if (savingGame != null)
            StopCoroutine(savingGame);
    }
}
