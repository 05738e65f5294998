/*
 * Shared base for the minigames. Start fetches the player input actions, and each Update polls the
 * primary action, calling the MainClickDetected hook only after a subclass sets startPlaying.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ScMiniGameBase : MonoBehaviour
{
    protected bool startPlaying;
    private PlayerInputActions playerInputActions;



    public abstract void PrepMiniGameBoard(ScMiniGameController controller, ScLoot miniGameLoot);

    public abstract void LaunchMiniGame();

    private void Start()
    {
        playerInputActions = ScInputManager.Instance.GetPlayerInputActions();
    }

    /// <summary>
    /// Subclasses that override Update must call base.Update, or clicks stop arriving.
    /// </summary>
    protected virtual void Update()
    {
        if (startPlaying)
        {
            if (playerInputActions.Player.PrimaryAction.WasPressedThisFrame())
            {
                MainClickDetected();
            }
        }
    }

    protected virtual void MainClickDetected()
    {
        
    }
}
