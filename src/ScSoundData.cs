/*
 * Stores clip, mixer group, volume (0 to 1), pitch (0 to 2) and loop settings for one sound and
 * copies them onto AudioSources. SetUpSharedSound binds a shared source, which the audio manager
 * does for each asset in its shared SFX list at setup; PlaySound, IsPlaying and StopSound then act
 * on that source. SetUpLocalSound copies the same settings but keeps no reference.
 */
using UnityEngine;
using UnityEngine.Audio;

[CreateAssetMenu(menuName = "STA/Sound/Create New Sound")]
public class ScSoundData : ScriptableObject
{
    public AudioClip audioClip;
    public AudioMixerGroup audioMixerGroup;
    [Range(0, 1)] public float volume;
    [Range(0, 2)] public float pitch;
    public bool loop;

    /// <summary>
    /// As a field on the asset, this binding is shared by every user of the same asset.
    /// </summary>
    private AudioSource sharedAudioSource;

    public bool HasSharedSource()
    {
        return sharedAudioSource != null;
    }

    public void SetUpSharedSound(AudioSource sourceForClip)
    {
        sharedAudioSource = sourceForClip;
        sharedAudioSource.clip = audioClip;
        sharedAudioSource.volume = volume;
        sharedAudioSource.pitch = pitch;
        sharedAudioSource.loop = loop;
        sharedAudioSource.outputAudioMixerGroup = audioMixerGroup;
        sharedAudioSource.playOnAwake = false;
    }

    public void SetUpLocalSound(AudioSource localSource)
    {
        localSource.clip = audioClip;
        localSource.volume = volume;
        localSource.pitch = pitch;
        localSource.loop = loop;
        localSource.outputAudioMixerGroup = audioMixerGroup;
        localSource.playOnAwake = false;
    }

    /// <summary>
    /// Without a bound shared source this only logs a warning.
    /// </summary>
    public void PlaySound()
    {
        if (sharedAudioSource == null)
        {
            Debug.LogWarning("You are requesting a sound that has not been either added to the Audio Manager array for pre-setup or set up on the local source at Start.");
        }
        else
        {
            sharedAudioSource.Play();
        }
    }

    public bool IsPlaying()
    {
        return sharedAudioSource.isPlaying;
    }

    public void StopSound()
    {
        sharedAudioSource.Stop();
    }
}
