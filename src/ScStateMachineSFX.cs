/*
 * Animator state behaviour that starts an optional sound when its state is entered and stops it
 * when the state is exited. With no sound assigned, both steps do nothing.
 */
using UnityEngine;

public class ScStateMachineSFX : StateMachineBehaviour
{
    [SerializeField] ScSoundData loopSFX;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (loopSFX != null)
        {
            loopSFX.PlaySound();
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (loopSFX != null)
        {
            loopSFX.StopSound();
        }
    }
}
