using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

/*
 * Classed used for window resizing.
 */
public class ScWindowResize : MonoBehaviour
{
    /// <summary>
    /// Keeps the pixel-perfect camera and every listed canvas in step with the window size, zoom
    /// index and HUD index.
    /// </summary>
    [SerializeField] private PixelPerfectCamera pixelPerfect;
    [SerializeField] private CanvasScaler[] canvasScalers;
    [SerializeField] private ScConfinerUpdater confinerUpdater;

    [SerializeField] private int minWidth;
    [SerializeField] private int minHeight;
    [SerializeField] private int defaultWidth;
    [SerializeField] private int defaultHeight;

    private int screenWidth;
    private int screenHeight;

    private bool listenForFocus;

    /// <summary>
    /// -1 means not loaded yet; Awake replaces these values from the prefs.
    /// </summary>
    private float zoomLevel = -1;
    private float activeZoom = -1;
    private float zoomHudLevel = -1;

    private WindowMode windowMode;
    private FullScreenMode unityFullScreenMode = FullScreenMode.Windowed;
    private WindowMode defaultWindowMode;

    private float zoom0 = 2;    //560x315 max
    private float zoom1 = 2.5f; //448x252 max
    private float zoom2 = 3;    //373x210 max
    private float zoom3 = 3.5f; //320x180 max
    private float zoom4 = 4;    //280x157 max

    /// <summary>
    /// One canvas reference resolution per HUD index. A smaller reference makes the HUD appear
    /// larger on the same screen.
    /// </summary>
    private Vector2 hudResolution0 = new Vector2(800, 450);
    private Vector2 hudResolution1 = new Vector2(720, 405);
    private Vector2 hudResolution2 = new Vector2(640, 360);
    private Vector2 hudResolution3 = new Vector2(560, 315);
    private Vector2 hudResolution4 = new Vector2(480, 270);


    public delegate void WindowResized();
    public event WindowResized WindowResizedListeners;

    private PlayerInputActions playerInputActions;


    /// <summary>
    /// Getter for the main canvas scaler in the game. Grab this and you can use it to set up other
    /// canvases with the canvas script.
    /// </summary>
    public CanvasScaler GetMainCanvasScaler()
    {
        // The first inspector entry is treated as the main scaler. An empty array throws here.
        return canvasScalers[0];
    }


    /// <summary>
    /// Return the minimum screen width for this game.
    /// </summary>
    public int GetMinScreenWidth()
    {
        return minWidth;
    }


    /// <summary>
    /// Return the minimum screen height for this game.
    /// </summary>
    public int GetMinScreenHeight()
    {
        return minHeight;
    }


    /// <summary>
    /// Figure out the informaiton the game needs about window resizing.
    /// </summary>
    private void Awake()
    {
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        int wMode = ScPlayerPrefsManager.GetWindowMode();
        // Only values at or above the member count fall back to 0.
        if (wMode >= System.Enum.GetNames(typeof(WindowMode)).Length)
        {
            wMode = 0;
        }
        SetWindowMode((WindowMode)wMode);
        
        // activeZoom must be set before RecalculatePixelRatio divides by it.
        zoomLevel = ScPlayerPrefsManager.GetZoomLevel();
        SetActiveZoomAmount(zoomLevel);

        zoomHudLevel = ScPlayerPrefsManager.GetZoomHud();
        SetActiveZoomHudLevel(zoomHudLevel);

        RecalcuateUICanvas();
        RecalculatePixelRatio();

        // ScInputManager.Instance must already exist when this Awake runs. The actions are read in
        // Update only while listenForFocus is true.
        playerInputActions = ScInputManager.Instance.GetPlayerInputActions();
    }


    /// <summary>
    /// Process the input keys to allow the player to cycle through resolutions.
    /// </summary>
    private void Update()
    {
        // The size is polled every frame, which also catches the player dragging the window edge.
        if ((screenWidth != Screen.width) || (screenHeight != Screen.height))
        {
            RecalcuateUICanvas();
            RecalculatePixelRatio();
        }

        // While the window is under the minimum size, the first player input snaps it back up.
        if (listenForFocus)
        {
            if ((playerInputActions.Player.PrimaryAction.WasPressedThisFrame())
             || (playerInputActions.Player.SecondaryAction.WasPressedThisFrame())
             || (playerInputActions.Player.Movement.WasPressedThisFrame())
             || (playerInputActions.UI.Click.WasPressedThisFrame())
             || (playerInputActions.UI.RightClick.WasPressedThisFrame())
             || (playerInputActions.UI.Navigate.WasPressedThisFrame()))
            {
                listenForFocus = false;
                SetMinResolution();
            }
        }
    }


    /// <summary>
    /// Return true if this window size is below the minimum window size for this game.
    /// </summary>
    public bool BelowWindowMinSize()
    {
        // This uses the cached size from the last recalculation, not the live Screen values.
        return (screenWidth < minWidth) || (screenHeight < minHeight);
    }


    /// <summary>
    /// User clicked the button that will reset the window to the designer's desired window size.
    /// Sets the new resoluftion and recalculates the pixel ratio for this resolution.
    /// </summary>
    public void SetNativeResolution()
    {
        // This always requests a windowed window, whatever windowMode is.
        Screen.SetResolution(defaultWidth, defaultHeight, false);
        // Unity applies a resolution change when the frame ends, so this reads the old size.
        // Update recalculates once the new size shows up.
        RecalculatePixelRatio();
    }


    /// <summary>
    /// Return the width this game is designed for.
    /// </summary>
    public int GetDefaultWidth()
    {
        return defaultWidth;
    }


    /// <summary>
    /// Return the height this game is designed for.
    /// </summary>
    public int GetDefaultHeight()
    {
        return defaultHeight;
    }


    /// <summary>
    /// Sets the minimum resolution window size based on our project requirements.
    /// </summary>
    private void SetMinResolution()
    {
        // This is reached only after BelowWindowMinSize was true. Each dimension that is too small
        // is raised to its minimum.
        if (screenWidth < minWidth)
        {
            if (screenHeight < minHeight)
            {
                Screen.SetResolution(minWidth, minHeight, unityFullScreenMode);
            }
            else
            {
                Screen.SetResolution(minWidth, screenHeight, unityFullScreenMode);
            }
        }
        else //Height is smaller                                                         
        {
            Screen.SetResolution(screenWidth, minHeight, unityFullScreenMode);
        }
    }


    /// <summary>
    /// Retrieve the window mode enum for this class.
    /// </summary>
    public WindowMode GetWindowMode()
    {
        return windowMode;
    }


    /// <summary>
    /// A function to help with the settings menu. Is easier to have this function than it is
    /// to just have one number used for each script.
    /// </summary>
    /// <returns>Window mode enum to use as a default.</returns>
    public int GetDefaultWindowMode()
    {
        return (int)defaultWindowMode;
    }


    /// <summary>
    /// Sets the window mode scripting variables for easier use with
    /// unity built in window mode resolutions.
    /// </summary>
    /// <param name="modeToSet">The window mode to set.</param>
    public void SetWindowMode(WindowMode modeToSet)
    {
        windowMode = modeToSet;
        switch (windowMode)
        {
            case WindowMode.WindowedMode:
                unityFullScreenMode = FullScreenMode.Windowed;
                break;
            case WindowMode.FullScreenMode:
                unityFullScreenMode = FullScreenMode.FullScreenWindow;
                break;
            default:
                unityFullScreenMode = FullScreenMode.Windowed;
                Debug.Log("K: A new window mode enum as added but we have not set the unity full " +
                    "screen mode version for this new mode. Deafulting to windowed mode.");
                break;
        }
    }


    /// <summary>
    /// Sets the resolution for this game and recalulates the pixel ratio because this action results
    /// in the window getting resized.
    /// </summary>
    /// <param name="height">Height to resize.</param>
    /// <param name="width">Width to resize.</param>
    public void SetResolution(int height, int width)
    {
        // Callers pass height first; the arguments are swapped here to match Screen.SetResolution.
        Screen.SetResolution(width, height, unityFullScreenMode);
        RecalculatePixelRatio();
    }


    /// <summary>
    /// Recalculates the pixel ratio scale to the new screen dimensions. Should be called every
    /// time we resize the window.
    /// </summary>
    private void RecalculatePixelRatio()
    {
        screenWidth = Screen.width;
        screenHeight = Screen.height;
        // This is recomputed on every recalculation, so growing the window clears the pending
        // snap.
        listenForFocus = BelowWindowMinSize();

        //Calculate the pixel ratio.
        int xPixel = Mathf.FloorToInt(screenWidth / activeZoom);
        int yPixel = Mathf.FloorToInt(screenHeight / activeZoom);

        //A divisible by 2 number is less likely to have weird screen tearing in the freya studio room.
        if (xPixel % 2 != 0)
        {
            xPixel++;
        }

        if (yPixel % 2 != 0)
        {
            yPixel++;
        } 

        //Set the new pixel ratio to the camera, and let the world know the recaulation took place.
        pixelPerfect.refResolutionX = xPixel;
        pixelPerfect.refResolutionY = yPixel;
        // The confiner is updated after the camera reference changes and before listeners are
        // notified.
        RecalculateMapBoundary();
        WindowResizedListeners?.Invoke();
    }


    /// <summary>
    /// Recalulate the camera boundary box, based on the new aspect ratio of the camera.
    /// </summary>
    private void RecalculateMapBoundary()
    {
        confinerUpdater.ResizeUpdate();
    }


    /// <summary>
    /// We calculate the number of pixels the code is working with in the camera, then return the number
    /// of units accordingly.
    /// </summary>
    public float GetCameraXUnits()
    {
        int xPixel = screenWidth;

        if (xPixel % 2 != 0)
        {
            xPixel++;
        }

        // The width is made even before dividing by the zoom. For example, 1920 at zoom 3 gives
        // 640 / 24, about 26.67 units.
        return (xPixel / activeZoom) / 24f;
    }

    
    /// <summary>
    /// We calculate the number of pixels the code is working with in the camera, then return the number
    /// of units accordingly.
    /// </summary>
    public float GetCameraYUnits()
    {
        int yPixel = screenHeight;

        if (yPixel % 2 != 0)
        {
            yPixel++;
        }

        return (yPixel / activeZoom) / 24f;
    }


    /// <summary>
    /// Sets a new zoom level, and recalulates the ratio.
    /// </summary>
    public void SetNewZoomLevel(float newZoomLevel)
    {
        // The float index is compared exactly. An unchanged index skips the recalculation.
        if (zoomLevel != newZoomLevel)
        {
            SetActiveZoomAmount(newZoomLevel);
            RecalculatePixelRatio();
        }
    }


    /// <summary>
    /// Code to save the zoom level and make sure it can be loaded when reopening the game in the future.
    /// </summary>
    public void SaveZoomLevel(float saveZoom)
    {
        // Only a level already applied through SetNewZoomLevel is written to the prefs.
        if (zoomLevel != saveZoom)
        {
            Debug.LogWarning("We are saving a zoom level that the screen has not calculated yet.");
            return;
        }

        ScPlayerPrefsManager.SetZoomMaster(zoomLevel);
    }


    /// <summary>
    /// Setter class for the zoom level.
    /// </summary>
    /// <param name="zoomLevelToSet">Zoom level to set.</param>
    private void SetActiveZoomAmount(float zoomLevelToSet)
    {
        zoomLevel = zoomLevelToSet;
        // Only exact values 0 to 4 change activeZoom. Any other value is still recorded in
        // zoomLevel but leaves the previous multiplier in place.
        switch (zoomLevelToSet)
        {
            case 0:
                activeZoom = zoom0;
                break;
            case 1:
                activeZoom = zoom1;
                break;
            case 2:
                activeZoom = zoom2;
                break;
            case 3:
                activeZoom = zoom3;
                break;
            case 4:
                activeZoom = zoom4;
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Load the zoom settings from player prefs and update the current window.
    /// </summary>
    public void RevertToPreferZoom()
    {
        SetNewZoomLevel(ScPlayerPrefsManager.GetZoomLevel());
    }


    /// <summary>
    /// Sets a new zoom level, and recalulates the ratio.
    /// </summary>
    public void SetNewZoomHudLevel(float newZoomLevel)
    {
        // Changing the HUD level only swaps the canvas reference resolution. It neither
        // recalculates the camera nor notifies listeners.
        if (zoomHudLevel != newZoomLevel)
        {
            SetActiveZoomHudLevel(newZoomLevel);
        }
    }


    /// <summary>
    /// Code to save the zoom level and make sure it can be loaded when reopening the game in the future.
    /// </summary>
    public void SaveZoomHudLevel(float saveHudZoom)
    {
        if (zoomHudLevel != saveHudZoom)
        {
            Debug.LogWarning("We are saving a zoom HUD level that the screen has not calculated yet.");
            return;
        }

        ScPlayerPrefsManager.SetZoomHud(zoomHudLevel);
    }


    /// <summary>
    /// Setter class for the zoom level.
    /// </summary>
    /// <param name="newHudZoom">Zoom level to set.</param>
    public void SetActiveZoomHudLevel(float newHudZoom)
    {
        zoomHudLevel = newHudZoom;
        switch (zoomHudLevel)
        {
            case 0:
                SetCanvasScalerRefResolution(hudResolution0);
                break;
            case 1:
                SetCanvasScalerRefResolution(hudResolution1);
                break;
            case 2:
                SetCanvasScalerRefResolution(hudResolution2);
                break;
            case 3:
                SetCanvasScalerRefResolution(hudResolution3);
                break;
            case 4:
                SetCanvasScalerRefResolution(hudResolution4);
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Updates the UI canvas to handle resizing text.
    /// </summary>
    private void RecalcuateUICanvas()
    {
        SetCanvasScalerWidthHeight();
    }


    /// <summary>
    /// Sets the reference resolution for all the canvases in the scene.
    /// </summary>
    /// <param name="hudResolution">The new resolution.</param>
    private void SetCanvasScalerRefResolution(Vector2 hudResolution)
    {
        for (int i = 0; i < canvasScalers.Length; i++)
        {
            canvasScalers[i].referenceResolution = hudResolution;
        }
    }


    /// <summary>
    /// Changed the width or height values for all canvases in the scene.
    /// </summary>
    private void SetCanvasScalerWidthHeight()
    {
        for (int i = 0; i < canvasScalers.Length; i++)
        {
            // matchWidthOrHeight 0 matches width and 1 matches height. Portrait windows follow
            // width; landscape and square windows follow height.
            if (Screen.height > Screen.width)
            {
                canvasScalers[i].matchWidthOrHeight = 0;
            }
            else//width is greater or it is the same
            {
                canvasScalers[i].matchWidthOrHeight = 1;
            }
        }
    }

}
