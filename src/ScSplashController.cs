/*
 * Runs the splash scene. It optionally fades in, then starts the logo animation. When the
 * animation receiver reports the end, it optionally fades out, loads the menu loader scene
 * additively and tells that scene it came from the splash.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScSplashController : MonoBehaviour
{
	[SerializeField] private GameObject splashCam;
	[SerializeField] private CanvasGroup screenCanvasGroup;
	[SerializeField] private Animator animLogo;
	[SerializeField] private bool fadeInScreen;
	[SerializeField] private bool fadeOutScreen;
	[SerializeField] private float fadeDuration;

	void Awake()
	{
		// The starting alpha is set before Start, so the fade in the sequence begins from it.
		if(fadeInScreen)
		{
			screenCanvasGroup.alpha = 1;
		}
		else
		{
			screenCanvasGroup.alpha = 0;
		}
	}

	void Start()
	{
        StartCoroutine(StartSplashSequence());
	}

    private IEnumerator StartSplashSequence()
    {
        if (fadeInScreen)
        {
			yield return StartCoroutine(FadeSplash(0, screenCanvasGroup));
        }

		animLogo.SetTrigger("startLogo");
    }

	private IEnumerator FadeSplash(int alphaValue, CanvasGroup faderCanvas)
	{
		float abortCounter = 0f;

		float fadeSpeed = Mathf.Abs(faderCanvas.alpha - alphaValue) / fadeDuration;

		// The loop stops at the target alpha or after fadeDuration seconds, whichever comes first,
		// and the alpha is then snapped to the target.
		while (!Mathf.Approximately(faderCanvas.alpha, alphaValue) && abortCounter < fadeDuration)
		{
			faderCanvas.alpha = Mathf.MoveTowards(faderCanvas.alpha, alphaValue, fadeSpeed * Time.deltaTime);
			abortCounter += Time.deltaTime;
			yield return null;
		}

        if (faderCanvas.alpha != alphaValue)
        {
            faderCanvas.alpha = alphaValue;
        }
	}

	public void LogoAnimComplete()
	{
		StartCoroutine(FinishSplashSequence());
	}

	private IEnumerator FinishSplashSequence()
	{
		if (fadeOutScreen)
		{
			yield return StartCoroutine(FadeSplash(1, screenCanvasGroup));
		}

        //start additive next scene load
		yield return SceneManager.LoadSceneAsync(SceneName.MenuLoader.ToString(), LoadSceneMode.Additive);

		// This is called after the load completes, so the loader knows to unload this scene
		// itself.
		GameObject.FindObjectOfType<ScMenuLoaderController>().LoadedFromSplash();
		// The splash camera is turned off once the loader scene, with its own camera, has loaded.
		splashCam.SetActive(false);
	}
}
