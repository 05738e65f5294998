/*
 * Plays a sound each time the object is enabled, through the sound data's shared source or a local
 * AudioSource created in Awake, and stops looping sounds on disable.
 */
using UnityEngine;

public class ScSoundOnAwake : MonoBehaviour
{
    [SerializeField] private ScSoundData sfxToPlay;
    private AudioSource audioSource;

    void Awake()
    {
        if (!sfxToPlay.HasSharedSource())
        {
            audioSource = gameObject.AddComponent<AudioSource>();
            sfxToPlay.SetUpLocalSound(audioSource);
        }
    }

    private void OnEnable()
    {        
        if (sfxToPlay.HasSharedSource())
        {
            sfxToPlay.PlaySound();
        }
        else
        {
            audioSource.Play();
        }       
    }

    private void OnDisable()
    {
        // One-shot sounds are left to finish; only loops are stopped.
        if (sfxToPlay.loop)
        {
            if (sfxToPlay.HasSharedSource())
            {
                sfxToPlay.StopSound();
            }
            else
            {
                audioSource.Stop();
            }           
        }
    }
}
