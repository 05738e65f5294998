/*
 * Drives the microbe mini-game from the main game's side. PrepMicrobeGame stores the found loot;
 * for a real microbe it starts a coroutine that waits half a second, switches controls and loads
 * the mini-game scene additively, and any other item goes to a short award coroutine instead. The
 * mini-game scene's controller reads the pending loot here and later calls EndMiniGame, which may
 * upgrade the loot, unloads the scene, awards the prize and releases the MiniGame controls. The
 * coroutine handles double as guards so only one start and one end sequence run at a time.
 * SetUpManager must run first, as it caches the managers and texts used throughout.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScMiniGameManager : MonoBehaviour, IManager
{
    public string miniGameSceneName;
    /// <summary>
    /// Scores at or above this value upgrade the loot to its super match and use the super sample
    /// text; with a threshold of 50, a score of 50 upgrades and 49 does not.
    /// </summary>
    [SerializeField] private int superMicrobeThreshold;

    private bool winState;
    /// <summary>
    /// Shared with ScMiniGameController, which reads it on Start and, in debug mode, fills it
    /// through SetMiniGameLoot.
    /// </summary>
    private ScLoot pendingLoot;
    private int finalScore;

    private const string MICROBE_SAMPLE = "item_microbe_sample";
    private ScGeneralText itemMicrobeSample;
    private const string MICROBE_SAMPLE_SUPER = "item_microbe_sample_super";
    private ScGeneralText itemMicrobeSampleSuper;

    private ScPlayerController playerController;
    private ScSceneManager sceneManager;
    private ScTime timeManager;
    private ScMicrobeManager microbeManager;
    /// <summary>
    /// Non-null while the start sequence runs; cleared at the end of StartMiniGameSequence and in
    /// OnDisable.
    /// </summary>
    private Coroutine miniGameStart;
    private Coroutine miniGameEnd;
    private ScMiniGameController miniGameController;

    public ScLoot GetPendingMiniGameLoot()
    {
        return pendingLoot;
    }

    private void OnDisable()
    {
        if (miniGameStart != null)
        {
            StopCoroutine(miniGameStart);
            miniGameStart = null;
        }
    }

    public void SetUpManager()
    {
        playerController = ScGameManager.Instance.GetPlayerController();
        sceneManager = ScGameManager.Instance.GetSceneManager();
        timeManager = ScGameManager.Instance.GetTimeManager();
        microbeManager = ScGameManager.Instance.GetMicrobeManager();

        itemMicrobeSample = ScLocalizationManager.Instance.GetText(MICROBE_SAMPLE);
        itemMicrobeSampleSuper = ScLocalizationManager.Instance.GetText(MICROBE_SAMPLE_SUPER);
    }

    public void SetMiniGameLoot(ScLoot loot)
    {
        pendingLoot = loot;
    }

    public void PrepMicrobeGame(ScLoot microbeFound)
    {
        // Don't attempt a sequence if time is paused
        if (timeManager.IsTimePaused() == false)
        {
            // Loot is stored before branching so both the mini-game and the imposter award read it
            // from pendingLoot; pause is checked again after each coroutine's half-second wait,
            // since time can be paused in between.
            SetMiniGameLoot(microbeFound);

            // Start the mini-game sequence if this is a microbe
            if (microbeFound.GetLootItem().itemType == ItemType.Microbe)
            {
                // A second microbe found while a start sequence is running still replaces the
                // stored loot but starts no new sequence.
                if (miniGameStart == null)
                {
                    miniGameStart = StartCoroutine(StartMiniGameSequence());
                }
            }

            // Otherwise, attempt an award sequence
            else
            {
                // Not stored in a handle, so repeated calls each start their own award and
                // OnDisable does not stop them.
                StartCoroutine(AwardImposterMicrobe());
            }
        }
        else
        {
            Debug.Log("K: The microbe mini-game was attempting to launch " +
                "when time was paused. Aborting mini-game launch");
        }
    }

    public IEnumerator AwardImposterMicrobe()
    {
        ScGameManager.Instance.TimeAndControls(
            true, GameControllers.PlayerInAction);
        yield return new WaitForSeconds(0.5f);
        if (timeManager.IsTimePaused() == false)
        {
            // Shows the loot as a found reward directly; no scene is loaded and no score is
            // involved.
            ScUIManager.Instance.CreateTextBoxForLoot(pendingLoot,
                TrackAction.Found, BoxType.Reward);
            ScGameManager.Instance.TimeAndControls(
                false, GameControllers.PlayerInAction);
        }
        else
        {
            Debug.Log("K: The microbe mini-game was attempting to launch " +
                "when time was paused after the sequence start for " +
                "imposters. Aborting imposter award.");
        }
    }

    public IEnumerator StartMiniGameSequence()
    {
        ScGameManager.Instance.TimeAndControls(true,
            GameControllers.PlayerInAction);
        yield return new WaitForSeconds(0.5f);
        if (timeManager.IsTimePaused() == false)
        {
            // Switches from PlayerInAction to MiniGame controls; EndMiniGameSequence later calls
            // TimeAndControls with false for MiniGame.
            ScGameManager.Instance.TimeAndControls(true, GameControllers.MiniGame);

            // Check if scene is valid, could also be one of the imposters
            if (sceneManager.IsSceneValid(miniGameSceneName))
            {
                // Additive loading keeps the current scene alive underneath, and the coroutine
                // resumes once loading completes.
                yield return SceneManager.LoadSceneAsync(
                    miniGameSceneName, LoadSceneMode.Additive);
            }
            else
            {
                // Runs the normal end path with no prize and a score of 0, so the MiniGame
                // controls are released as if a round had been lost.
                EndMiniGame(false, 0); // Violates DRY but its faster than
                                       // implementing a timer inside the miniGameStart
            }
        }
        else
        {
            Debug.Log("K: The microbe mini-game was attempting to launch " +
                "when time was paused after the sequence start for the " +
                "mini-game. Aborting mini-game launch");
        }
        // Cleared after either branch so the next PrepMicrobeGame can start a new sequence.
        miniGameStart = null;
    }

    public void EndMiniGame(bool awardPrize, int score)
    {
        winState = awardPrize;
        finalScore = score;

        // Check to see if final score will award a better microbe
        if (finalScore >= superMicrobeThreshold)
        // Replace super micro
        {
            // The upgrade happens whatever awardPrize is; AwardPrize checks winState before
            // showing anything.
            pendingLoot = microbeManager.GetSuperLootMatch(pendingLoot);
        }

        // Calls made while an end sequence is running still overwrite winState, finalScore and
        // possibly pendingLoot, but start no second sequence.
        if (miniGameEnd == null)
        {
            miniGameEnd = StartCoroutine(EndMiniGameSequence());
        }
    }

    public IEnumerator EndMiniGameSequence()
    {
        // Check if scene is valid, could also be one of the imposters
        if (sceneManager.IsSceneValid(miniGameSceneName))
        {
            // Only unloads when the scene is valid, matching the load check, so a run that never
            // loaded the scene goes straight to the award.
            yield return SceneManager.UnloadSceneAsync(miniGameSceneName);
        }

        AwardPrize();

        ScGameManager.Instance.TimeAndControls(false, GameControllers.MiniGame);
        miniGameEnd = null;
    }

    public void AwardPrize()
    {
        if (winState)
        {
            ScGeneralText textToUse;

            // Uses the same threshold as EndMiniGame, so the super text appears exactly when the
            // loot was upgraded.
            if (finalScore >= superMicrobeThreshold)
            {
                textToUse = ScUIManager.Instance.ReplaceSmartText(
                    itemMicrobeSampleSuper, "$amount",
                    finalScore.ToString());
            }
            else
            {
                textToUse = ScUIManager.Instance.ReplaceSmartText(
                itemMicrobeSample, "$amount", finalScore.ToString());
            }

            //track the transaction
            bool foundMinSize = ScTrackerManager.Instance.TrackMicrobeSize(
                pendingLoot.GetLootItem(), finalScore);

            // The score serves as the microbe size both in the $amount text and in the tracker
            // call whose result is passed here.
            ScUIManager.Instance.CreateTextBoxForMicrobe(
                pendingLoot, textToUse, foundMinSize);
        }
    }
}
