/*
 * Plays a looping sound with volume fades. SetUpSoundLoop must run first to configure the source
 * at zero volume. Start then fades the volume up to the sound data's level, and stop fades it down
 * to zero.
 */
using System.Collections;
using UnityEngine;

public class ScSoundLoop : MonoBehaviour
{
    [SerializeField] private ScSoundData sfxToPlay;
    [SerializeField] private AudioSource audioSource;

    public void SetUpSoundLoop()
    {
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        sfxToPlay.SetUpLocalSound(audioSource);
        audioSource.volume = 0;
    }

    public void StartPlayingSFXLoop(float fadeLoopDuration)
    {
        audioSource.Play();
        StartCoroutine(FadeInSFXLoop(fadeLoopDuration));
    }

    public void StopPlayingSFXLoop(float fadeLoopDuration)
    {
        StartCoroutine(FadeOutSFXLoop(fadeLoopDuration));
    }

    private IEnumerator FadeInSFXLoop(float fadeLoopDuration)
    {
        float endVolume = sfxToPlay.volume;
        while (audioSource.volume < endVolume)
        {
            // Each frame adds endVolume times deltaTime over the duration; for example, volume 0.5
            // over 2 s rises 0.25 per second.
            audioSource.volume += (endVolume * Time.deltaTime) / fadeLoopDuration;
            yield return null;
        }
    }

    private IEnumerator FadeOutSFXLoop(float fadeLoopDuration)
    {
        float startVolume = audioSource.volume;
        while (audioSource.volume > 0)
        {
            // The step is based on the volume when the fade began, so the fade takes about
            // fadeLoopDuration from any level.
            audioSource.volume -= (startVolume * Time.deltaTime) / fadeLoopDuration;
            yield return null;
        }
    }
}
