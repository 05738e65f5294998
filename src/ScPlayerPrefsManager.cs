using UnityEngine;

/// <summary>
/// A static wrapper over PlayerPrefs. Getters read 0 or an empty string for keys that were never
/// written, so Initialize must run before any getter to get the defaults below. Writes reach disk
/// when PlayerPrefs.Save is called or the application quits.
/// </summary>
public class ScPlayerPrefsManager : MonoBehaviour
{

    const string MUSIC_VOL_KEY = "music_volume";
    const string AMBIENT_VOL_KEY = "ambient_volume";
    const string SFX_VOL_KEY = "sfx_volume";
    const string TYPE_VOL_KEY = "type_volume";
    const string FOOTSTEP_VOL_KEY = "footstep_volume";
    const string ZOOM_MASTER_KEY = "zoom_master";
    const string ZOOM_HUD_MASTER_KEY = "zoom_hud";
    const string LANGUAGE_KEY = "language";
    const string WINDOW_MODE_KEY = "window_mode";
    const string REBIND_KEY = "rebind_controls";
    const string LEGAL_BETA_KEY = "beta_key";

    static float musicDefault = 1f;
    static float ambientDefault = 1f;
    static float sfxDefault = 1f;
    /// <summary>
    /// Zoom prefs hold an index from 0 to 4, not a multiplier. ScWindowResize maps index 0 to a 2x
    /// camera zoom.
    /// </summary>
    static float zoomDefault = 0f;
    /// <summary>
    /// HUD index 3 maps to a 560x315 canvas reference resolution in ScWindowResize.
    /// </summary>
    static float zoomHudDefault = 3f;

    /// <summary>
    /// ScWindowResize also falls back to 0 when a stored mode is out of range.
    /// </summary>
    static int windowModeDefault = 0;

    static string rebindDefault = string.Empty;

    static int legalBetaVersion = 0;

    public static bool newUser = false;

    /// <summary>
    /// Setup the player prefs at the beginning of the game for how they should start.
    /// </summary>
    public static void Initialize()
    {
        // Each key is written only when it is missing, so a player's saved choices survive every
        // launch.
        if (!PlayerPrefs.HasKey(MUSIC_VOL_KEY))
        {
            PlayerPrefs.SetFloat(MUSIC_VOL_KEY, musicDefault);
        }

        if (!PlayerPrefs.HasKey(AMBIENT_VOL_KEY))
        {
            PlayerPrefs.SetFloat(AMBIENT_VOL_KEY, ambientDefault);
        }

        if (!PlayerPrefs.HasKey(SFX_VOL_KEY))
        {
            PlayerPrefs.SetFloat(SFX_VOL_KEY, sfxDefault);
        }

        if (!PlayerPrefs.HasKey(FOOTSTEP_VOL_KEY))
        {
            // Footstep and type volume share sfxDefault, so changing it moves all three defaults.
            PlayerPrefs.SetFloat(FOOTSTEP_VOL_KEY, sfxDefault);
        }

        if (!PlayerPrefs.HasKey(TYPE_VOL_KEY))
        {
            PlayerPrefs.SetFloat(TYPE_VOL_KEY, sfxDefault);
        }

        if (!PlayerPrefs.HasKey(ZOOM_MASTER_KEY))
        {
            PlayerPrefs.SetFloat(ZOOM_MASTER_KEY, zoomDefault);
        }

        if (!PlayerPrefs.HasKey(ZOOM_HUD_MASTER_KEY))
        {
            PlayerPrefs.SetFloat(ZOOM_HUD_MASTER_KEY, zoomHudDefault);
        }

        if (!PlayerPrefs.HasKey(WINDOW_MODE_KEY))
        {
            PlayerPrefs.SetInt(WINDOW_MODE_KEY, windowModeDefault);
        }

        // A missing language key is the only first-run signal. newUser is set to true here and
        // nowhere else in this class.
        if (!PlayerPrefs.HasKey(LANGUAGE_KEY))
        {
            newUser = true;

            int setDefaultLanguage = 0;
            
            PlayerPrefs.SetInt(LANGUAGE_KEY, setDefaultLanguage);
        }

        if (!PlayerPrefs.HasKey(REBIND_KEY))
        {
            PlayerPrefs.SetString(REBIND_KEY, rebindDefault);
        }

        if (!PlayerPrefs.HasKey(LEGAL_BETA_KEY))
        {
            PlayerPrefs.SetInt(LEGAL_BETA_KEY, legalBetaVersion);
        }
    }


    /// <summary>
    /// Reset the prefs to all the default values.
    /// </summary>
    public static void ResetSettings()
    {
        // Language, rebind controls and the legal version are left as they are by a reset.
        PlayerPrefs.SetFloat(MUSIC_VOL_KEY, musicDefault);
        PlayerPrefs.SetFloat(AMBIENT_VOL_KEY, ambientDefault);
        PlayerPrefs.SetFloat(SFX_VOL_KEY, sfxDefault);
        PlayerPrefs.SetFloat(TYPE_VOL_KEY, sfxDefault);
        PlayerPrefs.SetFloat(FOOTSTEP_VOL_KEY, sfxDefault);
        PlayerPrefs.SetFloat(ZOOM_MASTER_KEY, zoomDefault);
        PlayerPrefs.SetFloat(ZOOM_HUD_MASTER_KEY, zoomHudDefault);
        PlayerPrefs.SetFloat(WINDOW_MODE_KEY, windowModeDefault);
    }

    /// <summary>
    /// Setter for music volume.
    /// </summary>
    /// <param name="musicVolume">Music volume to set.</param>
    public static void SetMusicVolume(float musicVolume)
    {
        PlayerPrefs.SetFloat(MUSIC_VOL_KEY, musicVolume);
    }


    /// <summary>
    /// Getter for music volume.
    /// </summary>
    /// <returns>Music volume to get.</returns>
    public static float GetMusicVolume()
    {
        // This reads 0, not musicDefault, if Initialize has not run yet.
        return PlayerPrefs.GetFloat(MUSIC_VOL_KEY);
    }


    /// <summary>
    /// A function to help with the settings menu. Is easier to have this function than it is
    /// to just have one number used for each script.
    /// </summary>
    /// <returns>Music volume to use.</returns>
    public static float GetMusicVolumeDefault()
    {
        return musicDefault;
    }


    /// <summary>
    /// Setter for ambient volume.
    /// </summary>
    /// <param name="ambientVolume">Music volume to set.</param>
    public static void SetAmbientVolume(float ambientVolume)
    {
        PlayerPrefs.SetFloat(AMBIENT_VOL_KEY, ambientVolume);
    }


    /// <summary>
    /// Getter for ambient volume.
    /// </summary>
    /// <returns>Ambient volume to get.</returns>
    public static float GetAmbientVolume()
    {
        return PlayerPrefs.GetFloat(AMBIENT_VOL_KEY);
    }


    /// <summary>
    /// A function to help with the settings menu. Is easier to have this function than it is
    /// to just have one number used for each script.
    /// </summary>
    /// <returns>Ambient volume to use.</returns>
    public static float GetAmbientVolumeDefault()
    {
        return ambientDefault;
    }


    /// <summary>
    /// Setter for SFX.
    /// </summary>
    /// <param name="sfxVolume">SFX volume to set.</param>
    public static void SetSfxVolume(float sfxVolume)
    {
        PlayerPrefs.SetFloat(SFX_VOL_KEY, sfxVolume);
    }


    /// <summary>
    /// Getter for SFX.
    /// </summary>
    /// <returns>SFX to get.</returns>
    public static float GetSfxVolume()
    {
        return PlayerPrefs.GetFloat(SFX_VOL_KEY);
    }


    /// <summary>
    /// A function to help with the settings menu. Is easier to have this function than it is
    /// to just have one number used for each script.
    /// </summary>
    /// <returns>SFX volume to use.</returns>
    public static float GetSFXVolumeDefault()
    {
        return sfxDefault;
    }


    /// <summary>
    /// Setter for type volume.
    /// </summary>
    /// <param name="typeVol">SFX volume to set.</param>
    public static void SetTypeVolume(float typeVol)
    {
        PlayerPrefs.SetFloat(TYPE_VOL_KEY, typeVol);
    }


    /// <summary>
    /// Getter for type volume.
    /// </summary>
    /// <returns>SFX to get.</returns>
    public static float GetTypeVolume()
    {
        return PlayerPrefs.GetFloat(TYPE_VOL_KEY);
    }


    /// <summary>
    /// A function to help with the settings menu. Is easier to have this function than it is
    /// to just have one number used for each script.
    /// </summary>
    /// <returns>Type volume to use.</returns>
    public static float GetTypeVolumeDefault()
    {
        return sfxDefault;
    }


    /// <summary>
    /// Setter for footstep volume.
    /// </summary>
    /// <param name="footstepVol">Volume to set.</param>
    public static void SetFootstepVolume(float footstepVol)
    {
        PlayerPrefs.SetFloat(FOOTSTEP_VOL_KEY, footstepVol);
    }


    /// <summary>
    /// Getter for footstep volume.
    /// </summary>
    /// <returns>Footstep volume to get.</returns>
    public static float GetFootstepVolume()
    {
        return PlayerPrefs.GetFloat(FOOTSTEP_VOL_KEY);
    }


    /// <summary>
    /// A function to help with the settings menu. Is easier to have this function than it is
    /// to just have one number used for each script.
    /// </summary>
    /// <returns>Footstep volume to use.</returns>
    public static float GetFootstepVolumeDefault()
    {
        return sfxDefault;
    }


    /// <summary>
    /// Setter for zoom.
    /// </summary>
    /// <param name="zoomMaster">zoom level to set.</param>
    public static void SetZoomMaster(float zoomMaster)
    {
        PlayerPrefs.SetFloat(ZOOM_MASTER_KEY, zoomMaster);
    }


    /// <summary>
    /// Getter for zoom level.
    /// </summary>
    /// <returns>Zoom level to get.</returns>
    public static float GetZoomLevel()
    {
        return PlayerPrefs.GetFloat(ZOOM_MASTER_KEY);
    }


    /// <summary>
    /// A function to help with the settings menu. Is easier to have this function than it is
    /// to just have one number used for each script.
    /// </summary>
    /// <returns>Zoom level to use.</returns>
    public static float GetZoomDefault()
    {
        return zoomDefault;
    }


    /// <summary>
    /// Setter for zoomHud.
    /// </summary>
    /// <param name="zoomHud">ZoomHud level to set.</param>
    public static void SetZoomHud(float zoomHud)
    {
        PlayerPrefs.SetFloat(ZOOM_HUD_MASTER_KEY, zoomHud);
    }


    /// <summary>
    /// Getter for ZoomHud level.
    /// </summary>
    /// <returns>ZoomHud level to get.</returns>
    public static float GetZoomHud()
    {
        return PlayerPrefs.GetFloat(ZOOM_HUD_MASTER_KEY);
    }


    /// <summary>
    /// A function to help with the settings menu. Is easier to have this function than it is
    /// to just have one number used for each script.
    /// </summary>
    /// <returns>ZoomHud level to use.</returns>
    public static float GetZoomHudDefault()
    {
        return zoomHudDefault;
    }


    /// <summary>
    /// Setter for the language.
    /// </summary>
    /// <param name="languageToSet">Language to set.</param>
    public static void SetLanguage(Language languageToSet)
    {
        PlayerPrefs.SetInt(LANGUAGE_KEY, (int)languageToSet);
    }


    /// <summary>
    /// Getter for the language.
    /// </summary>
    /// <returns>Language as an int.</returns>
    public static int GetLanguage()
    {
        // Returned as an int, so callers cast it back to Language themselves.
        return PlayerPrefs.GetInt(LANGUAGE_KEY);
    }


    /// <summary>
    /// Setter for the window mode.
    /// </summary>
    /// <param name="windowModeToSet">Window mode to set.</param>
    public static void SetWindowMode(WindowMode windowModeToSet)
    {
        PlayerPrefs.SetInt(WINDOW_MODE_KEY, (int)windowModeToSet);
    }


    /// <summary>
    /// Getter fot the window mode.
    /// </summary>
    /// <returns>Window Mode</returns>
    public static int GetWindowMode()
    {
        // The stored int is not range-checked here. ScWindowResize.Awake replaces values at or
        // above the WindowMode member count with 0.
        int mode = PlayerPrefs.GetInt(WINDOW_MODE_KEY);
        return mode;
    }


    /// <summary>
    /// A json string of the rebind controls.
    /// </summary>
    /// <param name="rebindJson"></param>
    public static void SetRebindControls(string rebindJson)
    {
        PlayerPrefs.SetString(REBIND_KEY, rebindJson);
    }


    /// <summary>
    /// Retrieve the json string of the rebind controls.
    /// </summary>
    public static string GetRebindControls()
    {
        // An empty string is what Initialize stores when nothing has been rebound.
        string rebindControlsJson = PlayerPrefs.GetString(REBIND_KEY);
        return rebindControlsJson;
    }


    /// <summary>
    /// Setter for the legal version the player has agreed to.
    /// </summary>
    /// <param name="betaVerAgree">Int of the legal version to set.</param>
    public static void SetLegalBetaVersion(int betaVerAgree)
    {
        PlayerPrefs.SetInt(LEGAL_BETA_KEY, betaVerAgree);
    }


    /// <summary>
    /// Getter for the legal version the player has agreed to this instance of the game.
    /// </summary>
    /// <returns>Int representing the latest version of the legal the player has agreed to.</returns>
    public static int GetLegalBetaVersion()
    {
        // Initialize stores 0 until SetLegalBetaVersion records an agreement.
        int betaVerAgree = PlayerPrefs.GetInt(LEGAL_BETA_KEY);
        return betaVerAgree;
    }
}
