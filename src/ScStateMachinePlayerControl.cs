/*
 * Animator state behaviour that marks the player as in action through the game manager when its
 * state is entered, and clears that mark when the state is exited. Each side can be switched off
 * with its own flag.
 */
using UnityEngine;

public class ScStateMachinePlayerControl : StateMachineBehaviour
{
    public bool onEnter = true;
    public bool onExit = true;

    ScPlayerController playerController;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (onEnter)
        {
            ScGameManager.Instance.TimeAndControls(true, GameControllers.PlayerInAction);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (onExit)
        {
            ScGameManager.Instance.TimeAndControls(false, GameControllers.PlayerInAction);
        }
    }
}
