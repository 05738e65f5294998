/*
 * Forwards the logo animation's end event to the splash controller.
 */
using UnityEngine;

public class ScSplashAnimReceiver : MonoBehaviour
{
	[SerializeField] private ScSplashController splashController;

	public void EndSplashSequence()
	{
		splashController.LogoAnimComplete();
	}
}
