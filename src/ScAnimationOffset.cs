using UnityEngine;

/// <summary>
/// When NPCs and other things are destroyed, they are usually replaced later in the game. We want this to feel like they
/// have been off doing something else, so we do not want everyone in the music room (for example) to be standing in lock
/// step (8music room is full of party animals). Attached to random NPC scripts, this should make it possible to stagger 
/// NPC animations accordingly.
/// </summary>
public class ScAnimationOffset : MonoBehaviour
{
    [SerializeField] private Animator animator;


    /// <summary>
    /// Update the looping variable animation based on length of the clip.
    /// </summary>
    private void Start()
    {
        //length is seconds of the animation
        //0 to 1 is the range for when the animation loops.
        animator.SetFloat("offsetLooping", Random.Range(0f, 1f));
    }
}
