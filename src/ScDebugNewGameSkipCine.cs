/*
 * Starts a new game without playing the opening cinematic. It activates and completes that
 * cinematic's data directly, closes the main menu, then calls TimeAndControls with IntroFlow.
 */
using UnityEngine;

public class ScDebugNewGameSkipCine : MonoBehaviour
{
    [SerializeField] private ScCinematicData openingCine;
    [SerializeField] private ScMainMenuController mainMenuManager;

    public void NewGameWithoutCines()
    {
        openingCine.ActivateCine();

        openingCine.CineCompleted(ScGameManager.Instance.GetSceneManager());

        Debug.Log("Just a reminder, we are only adding the quests and new cines from the opening cine data. Story opening cine is not being processed.");

        mainMenuManager.CloseMainMenu();

        ScGameManager.Instance.TimeAndControls(false, GameControllers.IntroFlow);
}
}
