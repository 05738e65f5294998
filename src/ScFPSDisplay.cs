using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// A simple FPS Counter which allows to monitor a game's and pixel art's performance.
/// Attach this script to any active object in a scene to display the FPS at the top of the game.
/// -Shows current FPS
/// -Show refrence resoltion, Zoom factor and Pixel Ratio
/// -Show updates every 10% (gameClock=(0.9f*gameClock)+(0.1*new frame rate);)
/// </summary>
public class ScFPSDisplay : MonoBehaviour
{
    [SerializeField] private PixelPerfectCamera pixelCam;

    private float deltaTime = 0.0f;

    void Update()
    {
        //use unscaled time for pausing the game in dialogue
        //so fps will still tell if frame rate is good or should be adjusted.
        deltaTime += (Time.unscaledDeltaTime - deltaTime)* 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;
        int pRatio = pixelCam.pixelRatio;
            int rX = pixelCam.refResolutionX;
            int rY = pixelCam.refResolutionY;



        GUIStyle style = new GUIStyle();

        // The label height and font size are 2% of the screen height using integer division. For
        // example, 1080 gives 21.
        Rect rect = new Rect(0, 0, w, h * 2 / 100); 
        style.alignment = TextAnchor.MiddleCenter;
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color (0.9f, 1.0f, 0.0f, 1.0f);
        float msec = deltaTime * 1000.0f;
        // Before the first Update, deltaTime is 0 and this gives float infinity rather than
        // throwing.
        float fps = 1.0f / deltaTime;
        // Camera.main must exist, or reading orthographicSize throws.
        string text = string.Format("{0:0.0} ms ({1:0.} fps) {2}x{3} ratio: {4}:1 zoom: {5}x{6} ortho: {7:0.0}", msec, fps, w, h, pRatio, rX, rY, Camera.main.orthographicSize);
        GUI.Label(rect, text, style);
    }
}
