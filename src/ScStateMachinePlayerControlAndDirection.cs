/*
 * Animator state behaviour that, on entering its state, can mark the player as in action and turns
 * the player to a fixed facing set in the inspector. On exit it can clear the mark and restore the
 * player's position.
 */
using UnityEngine;

public class ScStateMachinePlayerControlAndDirection : StateMachineBehaviour
{
    public bool onEnter = true;
    public bool onExit = true;

    ScPlayerController playerController;

    public int xFaceDirection;
    public int yFaceDirection;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The player controller is fetched once and then cached for later entries and for exit.
        if (playerController == null) playerController = ScGameManager.Instance.GetPlayerController();

        if (onEnter)
        {
            ScGameManager.Instance.TimeAndControls(true, GameControllers.PlayerInAction);
        }

        // Position is saved on every entry, but restored on exit only when onExit is set.
        playerController.SavePlayerXY();
        playerController.SetAnimFocusToDirection(xFaceDirection, yFaceDirection);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (onExit)
        {
            ScGameManager.Instance.TimeAndControls(false, GameControllers.PlayerInAction);
            playerController.ApplyPlayerXY();
        }
    }
}
