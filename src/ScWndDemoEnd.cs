/*
 * Presents the demo-ending window, with buttons that open external store and community pages. Its
 * return and quit buttons only set a flag and close the window, and AfterClosing then carries out
 * the chosen action.
 */
using UnityEngine;

public class ScWndDemoEnd : ScWindowBhvr
{
    /// <summary>
    /// Set by the buttons and read in AfterClosing, so the action runs only once the window has
    /// finished closing.
    /// </summary>
    private bool returnToMain;
    private bool quitGame;

    public override void BeforeOpening()
    {
        base.BeforeOpening();
    }

    public override void SetFirstSelection()
    {
        ScInputManager.Instance.SetSelectable(defaultFirstSelect);
    }

    public void WishlistOnSteam()
    {
        ScGameManager.Instance.GetSteamIntegration().OpenSteamStorePage();
    }

    public void JoinDiscord()
    {
        ScGameManager.Instance.GetSteamIntegration().OpenDiscordInvite();
    }

    public void ReturnToMainMenu()
    {
        returnToMain = true;
        CloseSelf();
    }

    public void QuitGame()
    {
        quitGame = true;
        CloseSelf();
    }

    /// <summary>
    /// returnToMain is checked first, so it wins if both flags are set.
    /// </summary>
    public override void AfterClosing() 
    {
        base.AfterClosing();
        if(returnToMain)
        {
            ScSceneManager sceneMngr = ScGameManager.Instance.GetSceneManager();
            // Both TimeAndControls calls are made before ReturnToMainMenu.
            ScGameManager.Instance.TimeAndControls(true, GameControllers.IntroFlow);
            ScGameManager.Instance.TimeAndControls(false, GameControllers.EndOfDay);
            sceneMngr.ReturnToMainMenu();
        }
        else if(quitGame)
        {
            ScGameManager.Instance.QuitApplication();
        }
    }
}
