/*
 * Ends the day by changing scene: to a queued end-of-day cinematic if there is one, otherwise to
 * the end-of-day summary scene, with the number of days to advance stored for later. SaveGame
 * passes that count to the game manager's save. If saving fails, AbortSaveForceMainMenu shows an
 * error box and waits for the overlay to close. ErrorMessageClosed then clears the errors and
 * returns to the main menu.
 */
using UnityEngine;

public class ScEndOfDayManager : MonoBehaviour, IManager
{
	[SerializeField] string spawnPoint;
	[SerializeField] SceneName nameOfEODScene = SceneName.SummaryEndOfDay;
	[SerializeField] string jsonSaveErrorKey;
	ScSceneManager sceneManager;
	ScTime time;
	int daysToAdvance;
	bool saving;
	ScPlayerController playerController;
	ScCinematicManager cineManager;
	/// <summary>
	/// Tracks the overlay-closed subscription so it is added once and removed on close or on
	/// disable.
	/// </summary>
	bool subscribeOverlayClose;

	private void OnDisable()
	{
		if (subscribeOverlayClose)
        {
			ScUIManager.Instance.WindowOverlayClosedListeners -= ErrorMessageClosed;
			subscribeOverlayClose = false;
        }
	}

	public void SetUpManager()
    {
		sceneManager = ScGameManager.Instance.GetSceneManager();
		time = ScGameManager.Instance.GetTimeManager();
		playerController = ScGameManager.Instance.GetPlayerController();
		cineManager = ScGameManager.Instance.GetCinematicManager();
	}

    #region End of Day

    public void EndCurrentDay(int advanceDays)
    {
        playerController.SetPlayerMode(PlayerMode.Standard);
		// A queued cinematic takes priority, and in that branch daysToAdvance keeps its previous
		// value.
		string cutScene = cineManager.CheckForEndDayCine();
		if (cutScene != null)
        {
			sceneManager.SetNewScene(cutScene, "Cine");
			if (advanceDays > 1)
            {
				Debug.LogWarning("K: You are trying to advance > 1 day, but an end of day cine is in the queue so only 1 day will advance.");
            }
        } else
        {
			// Only this branch records the requested days, which GetPendingDaysToAdvance and
			// SaveGame read later.
			ScGameManager.Instance.TimeAndControls(true, GameControllers.EndOfDay);
			daysToAdvance = advanceDays;
			sceneManager.SetNewScene(nameOfEODScene.ToString(), spawnPoint);
		}
    }

	public int GetPendingDaysToAdvance()
    {
		return daysToAdvance;
    }

	public void ResetPlayerState()
    {
		playerController.SetPlayerState(PlayerState.General);
		playerController.ResetSpaceboard();
	}

	public void SaveGame()
    {
		ScGameManager.Instance.SaveData(true, daysToAdvance);
	}

	public void AbortSaveForceMainMenu() // Called by end of day cine animation on fadeout
    {
		ScSummaryController scSummaryController = FindObjectOfType<ScSummaryController>();
		if (scSummaryController != null)
        {
			scSummaryController.SaveEncounteredAnErrorAbort();
        }

		ScErrorMessage errorMessage = ScGameManager.Instance.GetErrorOnSave();
		errorMessage.LogAllErrors();

		ScGeneralText scGenText = ScLocalizationManager.Instance.GetText(jsonSaveErrorKey);
		// Replaces the $saveName and $jsonMessage placeholders in the message with the failing
		// save's file name and its last error.
		ScGeneralText scGenTextReplace = ScUIManager.Instance.ReplaceSmartText(scGenText, "$saveName", errorMessage.GetSaveFileName());
		scGenTextReplace = ScUIManager.Instance.ReplaceSmartText(scGenTextReplace, "$jsonMessage", errorMessage.GetLastErrorMessage());
		ScUIManager.Instance.CreateMessageBoxGenTex(scGenTextReplace);
		if (!subscribeOverlayClose)
		{
			ScUIManager.Instance.WindowOverlayClosedListeners += ErrorMessageClosed;
			subscribeOverlayClose = true;
		}
	}

	public void ErrorMessageClosed()
    {
		if (subscribeOverlayClose)
		{
			ScUIManager.Instance.WindowOverlayClosedListeners -= ErrorMessageClosed;
			subscribeOverlayClose = false;
		}

		ScGameManager.Instance.ClearSaveErrorMessages();
		sceneManager.ReturnToMainMenu();
	}
    #endregion End of Day
}
