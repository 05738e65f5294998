using UnityEngine;
using UnityEngine.UI;
/*
 * Copy and paste this script on any canvas scaler for a canvas that
 * needs to resize just like everything else when we resize the game.
 * We need to do this for any new canvas we make. Make sure to set this
 * canvas scaler and what it needs to match.
 */
public class ScCanvasRescale : MonoBehaviour
{
    [SerializeField] private CanvasScaler canvasScalerToMatch;

    private ScWindowResize windowResizeScript;
    private CanvasScaler mainCanvas;
    /// <summary>
    /// NaN never equals anything, so the first update always copies the match value.
    /// </summary>
    private float lastMatchCount = float.NaN;


    //We have to update every frame because otherwise, it won't recalculate properly.
    private void Update()
    {
        // Update keeps retrying every frame until ScGameManager exists. Until then nothing is
        // copied.
        if ((windowResizeScript == null) && !SetUpWindowResizer())
        {
            return;//We don't have the game manager yet.
        }

        //Look through all the settings on the main canvas scaler and change this scaler accordingly.
        UpdateCanvasScaler();
    }


    /// <summary>
    /// Returns true if the window scripts is set up correctly.
    /// </summary>
    public bool SetUpWindowResizer()
    {
        if (ScGameManager.Instance != null)
        {
            windowResizeScript = ScGameManager.Instance.GetWindowResize();
            mainCanvas = windowResizeScript.GetMainCanvasScaler();
            return true;
        }
        return false;
    }


    /// <summary>
    /// Replication the settings on the main canvas scaler.
    /// </summary>
    public void UpdateCanvasScaler()
    {
        // The match value is copied only when it changes, tracked in lastMatchCount.
        if (mainCanvas.matchWidthOrHeight != lastMatchCount)
        {
            canvasScalerToMatch.matchWidthOrHeight = mainCanvas.matchWidthOrHeight;
            lastMatchCount = canvasScalerToMatch.matchWidthOrHeight;
        }

        // The reference resolution is compared and copied directly each frame.
        if (canvasScalerToMatch.referenceResolution != mainCanvas.referenceResolution)
        {
            Vector2 matchingReference = new Vector2(mainCanvas.referenceResolution.x, mainCanvas.referenceResolution.y);
            canvasScalerToMatch.referenceResolution = matchingReference;
        }
    }
}
