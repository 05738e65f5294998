/*
 * Wraps two local audio sources for a shuttle's engine. At Start each sound asset sets up its
 * source, and the public methods play the start sound or start and stop the loop.
 */
using UnityEngine;

public class ScShuttleCraft : MonoBehaviour
{
	// Sound effects
	[SerializeField] private ScSoundData sfxEngineStart = null;
	[SerializeField] private AudioSource localEngineStart = null;
	[SerializeField] private ScSoundData sfxEngineLoop = null;
	[SerializeField] private AudioSource localEngineLoop = null;

	private void Start()
	{
		SetUpLocalSFX();
	}

	public void SetUpLocalSFX()
	{
		sfxEngineStart.SetUpLocalSound(localEngineStart);
		sfxEngineLoop.SetUpLocalSound(localEngineLoop);
	}

	public void PlaySFXEngineStart()
	{
		localEngineStart.Play();
	}

	public void StartSFXEngineLoop()
	{
		localEngineLoop.Play();
	}

	public void StopSFXEngineLoop()
	{
		localEngineLoop.Stop();
	}
}
