/*
 * Door opened by interaction rather than by entering a zone. It records its name, checks the
 * target scene, and plays an open sound and animation only when an animator is set.
 */
using UnityEngine;

public class ScDoorStandardClick : ScDoor
{
    [Header("DOOR STANDARD CLICK TRANSITION")]
    [Header("This game obj name must match in destination scene.")]

    [SerializeField]
    private SceneName scene;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private ScSoundData sfxDoorOpen;

    public override void InteractPrimary()
    {
        doorName = gameObject.name;

        if (CanDoorOpen(scene.ToString()))
        {
            if (anim != null)
            {
                sfxDoorOpen.PlaySound();
                anim.SetBool("doorOpen", true);
            }
            UseDoor();
        }
    }
}
