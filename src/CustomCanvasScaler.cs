using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Replaces the screen-size scaling so the size comes from the canvas camera or target display, not
/// only from Screen.
/// </summary>
public class CustomCanvasScaler : CanvasScaler
{
	private Canvas m_RootCanvas;

	
	private const float kLogBase = 2;

	
	protected override void OnEnable()
	{
		// Must be set before base.OnEnable, which may run a scaling pass that reads it.
		m_RootCanvas = GetComponent<Canvas>();
		base.OnEnable();
	}

	protected override void HandleScaleWithScreenSize()
	{
		Vector2 screenSize;
		if (m_RootCanvas.worldCamera != null)
		{
			screenSize = new Vector2(m_RootCanvas.worldCamera.pixelWidth, m_RootCanvas.worldCamera.pixelHeight);
		}
		else
		{
			screenSize = new Vector2(Screen.width, Screen.height);
		}

		//use the rendering size of the target display, needed for multi-screen support
		int targetDisplay = m_RootCanvas.targetDisplay;
		// Display 0 and out-of-range indices keep the camera or Screen size.
		if (targetDisplay > 0 && targetDisplay < Display.displays.Length)
		{
			var display = Display.displays[m_RootCanvas.targetDisplay];
			screenSize = new Vector2(display.renderingWidth, display.renderingHeight);
		}
		
		// We take the log of the relative width and height before taking the average.
		// Then we transform it back in the original space.
		// the reason to transform in and out of logarithmic space is to have better behavior.
		// If one axis has twice resolution and the other has half, it should even out if widthOrHeight value is at 0.5.
		// In normal space the average would be (0.5 + 2) / 2 = 1.25
		// In logarithmic space the average is (-1 + 1) / 2 = 0
		float scaleFactor = 0;
		switch (m_ScreenMatchMode)
		{
			case ScreenMatchMode.MatchWidthOrHeight:
			{
					var logWidth = Mathf.Log(screenSize.x / m_ReferenceResolution.x, kLogBase);
					var logHeight = Mathf.Log(screenSize.y / m_ReferenceResolution.y, kLogBase);
					var logWeightedAverage = Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight);
					// Example: width ratio 2 and height ratio 0.5 at match 0.5 give logs 1 and -1,
					// average 0, scale factor 1.
					scaleFactor = Mathf.Pow(kLogBase, logWeightedAverage);
					break;
			}
			case ScreenMatchMode.Shrink:
				// Example: 2560x1080 against a 1920x1080 reference gives ratios 1.33 and 1, so
				// Shrink gives 1 and Grow gives 1.33.
				scaleFactor = Mathf.Min(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
				break;
			case ScreenMatchMode.Grow:
				scaleFactor = Mathf.Max(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
				break;
		}

		SetScaleFactor(scaleFactor);
		SetReferencePixelsPerUnit(m_ReferencePixelsPerUnit);
	}
}
