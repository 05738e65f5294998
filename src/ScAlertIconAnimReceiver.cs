/*
 * Plays the optional bubble sound when PlayBubbleSFX is called, and does nothing when no sound
 * asset is assigned.
 */
using UnityEngine;

public class ScAlertIconAnimReceiver : MonoBehaviour
{
    //OPTIONAL SFX
    [Header("OPTIONAL SFX")]
    [SerializeField]
    private ScSoundData sfxBubble;

    public void PlayBubbleSFX()
    {
        if (sfxBubble != null)
        {
            sfxBubble.PlaySound();
        }
    }
}
