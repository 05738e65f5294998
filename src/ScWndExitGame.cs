using UnityEngine;

/// <summary>
/// Quit window that asks for confirmation through a shared message box.
/// </summary>
public class ScWndExitGame : ScWindowBhvr
{
    [SerializeField]
    string confirmQuitKey;
    bool subscribeOptions; //whether or not listening to the options selected

    bool closeAfterOverlayCloses; //whether or not to close the window after the overlay closes, only the no from the box
    bool returnToMain; //to return to main menu instead of quitting the game


    ScSceneManager sceneManager;

    private void OnDisable()
    {
        // Removes the listener if the window is disabled while the message box is still waiting,
        // so no answer reaches a disabled window.
        if (subscribeOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= WaitForConfirmation;
            subscribeOptions = false;
        }
    }
    private void Start()
    {
        sceneManager = ScGameManager.Instance.GetSceneManager();
    }

    public override void BeforeOpening()
    {
        // Clears the previous answer so that reopening the window does not close it straight away.
        closeAfterOverlayCloses = false;
        returnToMain = false;
        base.BeforeOpening();
    }

    public void ConfirmQuit()
    {
        ScUIManager.Instance.CreateMessageBox(confirmQuitKey);
        ScUIManager.Instance.OptionSelectedListeners += WaitForConfirmation;
        subscribeOptions = true;
    }

    public void WaitForConfirmation(int optionSelected)
    {
        // Unsubscribes on the first answer, so each message box is handled only once.
        ScUIManager.Instance.OptionSelectedListeners -= WaitForConfirmation;
        subscribeOptions = false;
        // Only option 2 leads to a return to the main menu. Any other answer leaves the window
        // open.
        if(optionSelected == 2)
        {
            closeAfterOverlayCloses = true;
            returnToMain = true;
        }
    }

    public override void SetFirstSelection()
    {
        // When option 2 was chosen, focus coming back here closes the window instead. AfterClosing
        // then returns to the main menu.
        if(closeAfterOverlayCloses)
        {
            
            CloseSelf();
        }
        else
        {
            ScInputManager.Instance.SetSelectable(defaultFirstSelect);
        }
        
    }

    public override void AfterClosing()
    {
        base.AfterClosing();
        if(returnToMain)
        {
            sceneManager.ReturnToMainMenu();
        }
        
    }
}
