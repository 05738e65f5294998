/*
 * Drives the loader scene. It fades the screen in, unloads the splash scene if it came from there,
 * and loads the persistent scene additively. It then preloads save files into the main menu
 * window, fades to black and asks the scene manager for the main menu. The splash flag is read
 * once, at the start of the sequence launched from Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScMenuLoaderController : MonoBehaviour
{
	[SerializeField] private GameObject loaderCam;
	[SerializeField] private CanvasGroup screenCanvasGroup;
	[SerializeField] private bool fadeInFromSplash;
	[SerializeField] private float fadeDuration;

	/// <summary>
	/// Set by LoadPersistantScene; the main sequence polls it because that coroutine is started
	/// without waiting on it.
	/// </summary>
	private bool persistantSceneLoaded = false;
	private bool loadedFromSplash = false;
	private ScSceneManager sceneManager;

	void Start()
	{
		StartCoroutine(LoadPersistentSceneSequence());
	}

	public void LoadedFromSplash()
	{
		loadedFromSplash = true;
	}

	private IEnumerator LoadPersistentSceneSequence()
	{
		//asses if the scene started from the splash and then do a fade if set
		if (!loadedFromSplash)
		{
			// When not opened from the splash, the screen starts fully covered at alpha 1 and
			// fades to 0.
			screenCanvasGroup.alpha = 1;
			yield return StartCoroutine(FadeSplash(0, screenCanvasGroup));
		}
		else
		{
			if (fadeInFromSplash)
			{
				screenCanvasGroup.alpha = 1;
				yield return StartCoroutine(FadeSplash(0, screenCanvasGroup));
			}
			else
			{
				// Without a fade, the cover is hidden at once.
				screenCanvasGroup.alpha = 0;
			}

			//empty out the splash scene
			yield return SceneManager.UnloadSceneAsync(SceneName.MenuSplash.ToString());
		}
		
		//wait until the frame is finished
		yield return new WaitForEndOfFrame();

		//load the persistant
		StartCoroutine(LoadPersistantScene());

		while(!persistantSceneLoaded)
		{
			yield return null;
		}

		//wait until the frame is finished
		yield return new WaitForEndOfFrame();

		yield return PreloadSaveFiles();

		yield return new WaitForSeconds(1f);

		//fade out the loader
		yield return StartCoroutine(FadeSplash(1, screenCanvasGroup));

		//load the main menu
		sceneManager.SetNewScene(SceneName.MenuMain.ToString(), "Offscreen");
	}	

	private IEnumerator FadeSplash(int alphaValue, CanvasGroup faderCanvas)
	{
		float abortCounter = 0f;

		// The speed covers the remaining distance in fadeDuration; for example, alpha 1 to 0 over
		// 0.5 s gives 2 per second.
		float fadeSpeed = Mathf.Abs(faderCanvas.alpha - alphaValue) / fadeDuration;

		// The abort counter ends the loop after fadeDuration seconds even if the target is not yet
		// reached; the snap below then sets it exactly.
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

	private IEnumerator LoadPersistantScene()
	{
		yield return SceneManager.LoadSceneAsync("PersistantScene", LoadSceneMode.Additive);
		loaderCam.SetActive(false);
		ScGameManager.Instance.TimeAndControls(true, GameControllers.IntroFlow);
		ScUIManager.Instance.DisableHUD(true);
		sceneManager = ScGameManager.Instance.GetSceneManager();
		yield return sceneManager.SetStartingSceneAndWait(SceneName.MenuLoader.ToString());
		persistantSceneLoaded = true;
	}

	private IEnumerator PreloadSaveFiles()
	{
		ScWndMainMenu mainMenu = (ScWndMainMenu)ScUIManager.Instance.GetWindowBhvr(Window.mainMenu);
		ScGameManager.Instance.LoadAllSaveFiles();

		while (ScGameManager.Instance.loadingSaveFiles)
		{
			yield return null;
		}

		yield return mainMenu.SetUpSaveFiles();
	}
}
