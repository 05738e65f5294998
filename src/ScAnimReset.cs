/*
 * Plays an animation from the start.
 */
using UnityEngine;

public class ScAnimReset : MonoBehaviour
{
    [SerializeField] private Animator anim;


    //Sets the animation to the start.
    private void OnEnable()
    {
        anim.Update(0f);
    }
    

    /// <summary>
    /// Sets the gameobejct to inactive. Can only be used for ui animations since we reset the whole thing.
    /// </summary>
    public void TurnSelfOff()
    {
        gameObject.SetActive(false);
    }
}
