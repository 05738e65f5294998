/*
 * Plays a sound described by ScSoundData in one of two ways. It either uses an AudioSource on this
 * object, set up from the data on first play, or it hands playback to the data object itself. The
 * serialized useLocalSource flag picks the path for playing, checking and stopping alike.
 */
using UnityEngine;

[System.Serializable]
public class ScSound
{
    [SerializeField] public ScSoundData soundData;
    [SerializeField] private bool useLocalSource;
    [SerializeField] private AudioSource localSource;

    /// <summary>
    /// Set after the first local play copies the data's settings onto localSource. It is never
    /// reset, so later changes to soundData are not reapplied.
    /// </summary>
    private bool audioSetUp;

    public void SetUpAudio()
    {
        localSource.clip = soundData.audioClip;
        localSource.volume = soundData.volume;
        localSource.pitch = soundData.pitch;
        localSource.loop = soundData.loop;
        localSource.outputAudioMixerGroup = soundData.audioMixerGroup;
        localSource.playOnAwake = false;
    }

    public void PlaySound()
    {
        // With no soundData, it only logs and nothing plays, because both paths read soundData.
        if (soundData != null)
        {
            if (useLocalSource)
            {
                PlayLocal();
            }
            else
            {
                PlayShared();
            }
        }
        else
        {
            Debug.Log("sound data is null");
        }
    }

    public void PlayLocal()
    {
        if (localSource == null)
        {
            Debug.LogWarning("You are requesting a local audio source sfx that does not have a reference to a local audio source component. The obj is using this sound: " + soundData.name);
            return;
        }

        // Setup is deferred to the first play so that a source that is never played is never
        // configured.
        if (!audioSetUp)
        {
            SetUpAudio();
            audioSetUp = true;
        }
        localSource.Play();
    }

    public void PlayShared()
    {
        soundData.PlaySound();
    }

    public bool SoundIsPlaying()
    {
        // This uses the same flag as PlaySound, so it reports on whichever path played the sound.
        if (useLocalSource)
        {
            return localSource.isPlaying;
        }
        else
        {
            return soundData.IsPlaying();
        }
    }

    public void StopSound()
    {
        if (useLocalSource)
        {
            localSource.Stop();
        }
        else
        {
            soundData.StopSound();
        }
    }
}
