/*
 * Drives the main settings tab: it loads saved language, volume and zoom values into its controls
 * on reset, applies changes through the audio manager and the window resize script, and writes the
 * values back to player prefs when the component is disabled. Plus and minus buttons move each
 * slider by volumeStep or each zoom level by one, and after an applied change the matching buttons
 * are disabled at the ends of the range. Changing the language takes two steps: ConfirmSetLanguage
 * opens a message box and subscribes for its answer, and the language is stored only if that
 * answer accepts it. Flags track the input manager and UI manager subscriptions so each is added
 * once and removed on disable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.InputSystem.Utilities;

public class ScWndSettingsTabMain : ScWindowBhvrTab
{
    /// <summary>
    /// Only one of these two is expected to be assigned; OpenGraphicsWindow and OpenRebindWindow
    /// use wndSettings when it is set and fall back to the overlay otherwise.
    /// </summary>
    [Header("EITHER WND SETTINGS FOR SETTINGS OVERLAY FOR MAIN MENU")]
    [SerializeField] private ScWndSettings wndSettings;
    [SerializeField] private ScWndSettingsOverlay wndSettingsOverlay;

    [SerializeField] private TextMeshProUGUI languageText;
    /// <summary>
    /// Key passed to the UI manager to build the language confirmation message box.
    /// </summary>
    [SerializeField] private string changeLangageConfirmKey;

    [SerializeField] private ScSelectableUI btnLanguageLeft;
    [SerializeField] private ScSelectableUI btnLanguageRight;
    [SerializeField] private ScSelectableUI btnLanguageSet;

    [SerializeField] private ScSelectableUI btnZoomMinus;
    [SerializeField] private ScSelectableUI btnZoomPlus;
    [SerializeField] private ScSelectableUI btnZoomHudMinus;
    [SerializeField] private ScSelectableUI btnZoomHudPlus;

    [SerializeField] private ScSelectableUI btnMusicMinus;
    [SerializeField] private ScSelectableUI btnMusicPlus;
    [SerializeField] private Slider musicVolume;

    [SerializeField] private ScSelectableUI btnAmbienceMinus;
    [SerializeField] private ScSelectableUI btnAmbiencePlus;
    [SerializeField] private Slider ambientVolume;

    /// <summary>
    /// Amount each plus or minus press, or each hold tick, adds to or removes from a volume
    /// slider's value.
    /// </summary>
    [SerializeField] private float volumeStep;

    [SerializeField] private ScSelectableUI btnSFXMinus;
    [SerializeField] private ScSelectableUI btnSFXPlus;
    [SerializeField] private Slider sfxVolume;
    [SerializeField] private ScSoundData playTestSound;

    [SerializeField] private ScSelectableUI btnTypingMinus;
    [SerializeField] private ScSelectableUI btnTypingPlus;
    [SerializeField] private Slider typingVolume;
    [SerializeField] private ScSoundData playTypeSound;

    [SerializeField] private ScSelectableUI btnFootstepMinus;
    [SerializeField] private ScSelectableUI btnFootstepPlus;
    [SerializeField] private Slider footstepVolume;
    [SerializeField] private ScSoundData playFootstepSound;

    [SerializeField] private ScSelectableUI btnGraphics;
    [SerializeField] private ScSelectableUI btnRebind;

    [SerializeField] private ScWindowResize windowResizeScript;
    [SerializeField] private ScScrollSmart scrollSmart;

    private ScAudioManager audioManager;

    /// <summary>
    /// The Increase and Decrease methods keep zoom levels in the range 0 to 4; the plus button is
    /// disabled at 4 and the minus button at 0.
    /// </summary>
    private float zoomLevel;
    private float zoomHudLevel;

    private int langaugeCount;
    /// <summary>
    /// Index into the Language enum; IncreaseLanguage and DecreaseLanguage wrap it within 0 to
    /// langaugeCount - 1, and UpdateLanguageText casts it to the enum for display.
    /// </summary>
    private int languageLevel = 0;
    private Language languageEnum;


    /// <summary>
    /// Set when a language change is accepted so the owning window can read it through
    /// CloseAfterOverlay; cleared on each ResetTabWindow.
    /// </summary>
    private bool closeAfterOverlayCloses = false;
    /// <summary>
    /// These flags record live event subscriptions, so OnDisable removes only handlers that were
    /// actually added and ResetTabWindow never adds FreezeSliders twice.
    /// </summary>
    private bool subscribeOptions = false;
    private bool subscribeInputChanges = false;

    public bool CloseAfterOverlay()
    {
        return closeAfterOverlayCloses;
    }

    /// <summary>
    /// Removes a pending language confirmation handler and the input-change handler, then persists
    /// the current slider and zoom values, so disabling the tab is what saves these settings.
    /// </summary>
    private void OnDisable()
    {
        if(subscribeOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= WaitConfirmChangeLanguage;
            subscribeOptions = false;
        }

        if(subscribeInputChanges)
        {
            ScInputManager.Instance.ActiveInputChangeListeners -= FreezeSliders;
            subscribeInputChanges = false;
        }

        SaveSettingChanges();
    }

    public override void SetUpTabWindow()
    {
        base.SetUpTabWindow();

        langaugeCount = System.Enum.GetNames(typeof(Language)).Length;  
        langaugeCount = 1;

        // Cached for the Change*Volume methods, which call it on every applied change.
        audioManager = ScGameManager.Instance.GetAudioManager();
    }

    public void ResetScrollSmart()
    {
        scrollSmart.ResetScrollPosition();
    }

    /// <summary>
    /// Reloads every control from player prefs, which discards edits made during an earlier opening
    /// that were never saved; lastSelection is cleared so focus starts at the default selectable
    /// again.
    /// </summary>
    public override void ResetTabWindow()
    {
        closeAfterOverlayCloses = false;
        lastSelection = null;

        if(subscribeInputChanges == false)
        {
            ScInputManager.Instance.ActiveInputChangeListeners += FreezeSliders;
            subscribeInputChanges = true;
        }
        
        // Applied at once because the listener only reports later changes of input type.
        FreezeSliders(ScInputManager.Instance.GetActiveInputType());

        languageLevel = ScPlayerPrefsManager.GetLanguage();
        UpdateLanguageText();

        musicVolume.value = ScPlayerPrefsManager.GetMusicVolume();
        ambientVolume.value = ScPlayerPrefsManager.GetAmbientVolume();
        sfxVolume.value = ScPlayerPrefsManager.GetSfxVolume();
        typingVolume.value = ScPlayerPrefsManager.GetTypeVolume();
        footstepVolume.value = ScPlayerPrefsManager.GetFootstepVolume();

        zoomLevel = ScPlayerPrefsManager.GetZoomLevel();
        zoomHudLevel = ScPlayerPrefsManager.GetZoomHud();

        // Must run after the slider and zoom values above are loaded, since the button states are
        // compared against those values.
        RefreshButtonStates();
    }

    /// <summary>
    /// Returns the button that opened the graphics or rebind tab when one was recorded, so focus
    /// comes back to it on return; otherwise returns the default first selectable.
    /// </summary>
    public override ScSelectableUI GetFirstSelectionTab()
    {
        ScSelectableUI selectable = defaultFirstSelect;

        if(lastSelection != null)
        {
            selectable = lastSelection;
        }

        return selectable;
    }

    /// <summary>
    /// Sliders can be dragged only with keyboard and mouse or with touch; for any other input type
    /// they are made non-interactable, and volume then changes through the plus and minus buttons.
    /// </summary>
    public void FreezeSliders(ActiveInputType activeInput)
    {
        if(activeInput == ActiveInputType.keyboardAndMouse || activeInput == ActiveInputType.touch)
        {
            musicVolume.interactable = true;
            ambientVolume.interactable = true;
            sfxVolume.interactable = true;
            footstepVolume.interactable = true;
            typingVolume.interactable = true;
        }
        else
        {
            musicVolume.interactable = false;
            ambientVolume.interactable = false;
            sfxVolume.interactable = false;
            footstepVolume.interactable = false;
            typingVolume.interactable = false;
        }
    }

    /// <summary>
    /// Volumes go straight to player prefs, while the zoom levels are saved through the window
    /// resize script.
    /// </summary>
    public void SaveSettingChanges()
    {
        ScPlayerPrefsManager.SetMusicVolume(musicVolume.value);
        ScPlayerPrefsManager.SetAmbientVolume(ambientVolume.value);
        ScPlayerPrefsManager.SetSfxVolume(sfxVolume.value);
        ScPlayerPrefsManager.SetTypeVolume(typingVolume.value);
        ScPlayerPrefsManager.SetFootstepVolume(footstepVolume.value);

        windowResizeScript.SaveZoomLevel(zoomLevel);
        windowResizeScript.SaveZoomHudLevel(zoomHudLevel);
    }

    /// <summary>
    /// Pushes every current value to the audio manager and the window resize script and recomputes
    /// each plus and minus state; RestoreDefaults uses it after setting values directly.
    /// </summary>
    private void UpdateAllSettings()
    {
        ChangeMusicVolume();
        ChangeAmbienceVolume();
        ChangeSFXVolume();
        ChangeFootstepVolume();
        ChangeTypingVolume();

        ChangeZoom();
        ChangeZoomHud();
    }

    /// <summary>
    /// Called with a button index while that button is held; indices 0 to 9 are the minus and plus
    /// pairs for music, ambience, SFX, typing and footsteps in that order, and any other index does
    /// nothing. Each case checks the button's disabled state first, so holding stops acting once
    /// the end of the range has disabled that button.
    /// </summary>
    public override void HoldBtn(int index)
    {
        switch (index)
        {
            case 0:
                if(btnMusicMinus.IsDisabled() == false)
                {
                    DecreaseMusicVolume();
                }
                break;
            case 1:
                if (btnMusicPlus.IsDisabled() == false)
                {
                    IncreaseMusicVolume();
                }
                break;
            case 2:
                if (btnAmbienceMinus.IsDisabled() == false)
                {
                    DecreaseAmbienceVolume();
                }
                break;
            case 3:
                if (btnAmbiencePlus.IsDisabled() == false)
                {
                    IncreaseAmbientVolume();
                }
                break;
            case 4:
                if (btnSFXMinus.IsDisabled() == false)
                {
                    DecreaseSFXVolume();
                }
                break;
            case 5:
                if(btnSFXPlus.IsDisabled() == false)
                {
                    IncreaseSFXVolume();
                }
                break;
            case 6:
                if (btnTypingMinus.IsDisabled() == false)
                {
                    DecreaseTypingVolume();
                }
                break;
            case 7:
                if (btnTypingPlus.IsDisabled() == false)
                {
                    IncreaseTypingVolume();
                }
                break;
            case 8:
                if (btnFootstepMinus.IsDisabled() == false)
                {
                    DecreaseFootstepVolume();
                }
                break;
            case 9:
                if (btnFootstepPlus.IsDisabled() == false)
                {
                    IncreaseFootstepVolume();
                }
                break;
        }
    }

    /// <summary>
    /// Cycles forward and wraps to the first language; with langaugeCount 3, level 2 becomes 3,
    /// reaches the bound and resets to 0. Only the displayed text changes until a confirmation is
    /// accepted.
    /// </summary>
    public void IncreaseLanguage()
    {
        languageLevel++;

        if (languageLevel >= langaugeCount)
        {
            languageLevel = 0;
        }

        UpdateLanguageText();
    }

    /// <summary>
    /// Cycles backward; from level 0 it becomes -1 and wraps to langaugeCount - 1.
    /// </summary>
    public void DecreaseLanguage()
    {
        languageLevel--;

        if (languageLevel < 0)
        {
            languageLevel = langaugeCount - 1;
        }

        UpdateLanguageText();
    }

    private void UpdateLanguageText()
    {
        languageEnum = (Language)languageLevel;
        languageText.text = languageEnum.ToString();
    }

    /// <summary>
    /// The handler is added after the message box is created; WaitConfirmChangeLanguage removes it
    /// on the first answer, and OnDisable removes it if no answer arrives.
    /// </summary>
    public void ConfirmSetLanguage()
    {
        ScUIManager.Instance.CreateMessageBox(changeLangageConfirmKey);
        ScUIManager.Instance.OptionSelectedListeners += WaitConfirmChangeLanguage;
        subscribeOptions = true;
    }

    /// <summary>
    /// Removes itself before it reads the answer, so the first option chosen, whatever it is, ends
    /// the wait.
    /// </summary>
    public void WaitConfirmChangeLanguage(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -= WaitConfirmChangeLanguage;
        subscribeOptions = false;

        // Only option 2 stores the language, marks the window to close after the overlay and
        // returns to the main menu; any other option leaves the saved language unchanged.
        if (optionSelected == 2)
        {
            ScPlayerPrefsManager.SetLanguage((Language)languageLevel);
            closeAfterOverlayCloses = true;
            ScGameManager.Instance.GetSceneManager().ReturnToMainMenu();
        }
    }

    /// <summary>
    /// Moves only the slider; this method does not call the audio manager itself.
    /// </summary>
    public void IncreaseMusicVolume()
    {
        musicVolume.value += volumeStep;
    }

    public void DecreaseMusicVolume()
    {
        musicVolume.value -= volumeStep;
    }

    /// <summary>
    /// Sends 20 times the natural log of the slider value to the audio manager: 1 gives 0 and 0.5
    /// gives about -13.9. The plus button is disabled only at exactly 1 and the minus button only
    /// at exactly 0.001f; any value between them enables both.
    /// </summary>
    public void ChangeMusicVolume()
    {
        audioManager.SetMusicVolume(Mathf.Log(musicVolume.value) * 20);

        SetButtonState(btnMusicPlus, musicVolume.value == 1);
        SetButtonState(btnMusicMinus, musicVolume.value == 0.001f);    
    }

    public void IncreaseAmbientVolume()
    {
        ambientVolume.value += volumeStep;
    }

    public void DecreaseAmbienceVolume()
    {
        ambientVolume.value -= volumeStep;
    }

    /// <summary>
    /// Same conversion and button rules as ChangeMusicVolume, for the ambience slider.
    /// </summary>
    public void ChangeAmbienceVolume()
    {
        audioManager.SetAmbienceVolume(Mathf.Log(ambientVolume.value) * 20);

        SetButtonState(btnAmbiencePlus, ambientVolume.value == 1);
        SetButtonState(btnAmbienceMinus, ambientVolume.value == 0.001f);
    }

    /// <summary>
    /// Plays the test sound after each step so the new SFX level can be heard.
    /// </summary>
    public void IncreaseSFXVolume()
    {
        sfxVolume.value += volumeStep;
        TestSFXVolume();
    }

    public void DecreaseSFXVolume()
    {
        sfxVolume.value -= volumeStep;
        TestSFXVolume();
    }

    /// <summary>
    /// Same conversion and button rules as ChangeMusicVolume, for the SFX slider.
    /// </summary>
    public void ChangeSFXVolume()
    {
        audioManager.SetSFXVolume(Mathf.Log(sfxVolume.value) * 20);

        SetButtonState(btnSFXPlus, sfxVolume.value == 1);
        SetButtonState(btnSFXMinus, sfxVolume.value == 0.001f);
    }

    public void TestSFXVolume()
    {
        playTestSound.PlaySound();
    }

    /// <summary>
    /// Plays the typing sample after each step.
    /// </summary>
    public void IncreaseTypingVolume()
    {
        typingVolume.value += volumeStep;
        TestTypeVolume();
    }

    public void DecreaseTypingVolume()
    {
        typingVolume.value -= volumeStep;
        TestTypeVolume();
    }

    /// <summary>
    /// Same conversion and button rules as ChangeMusicVolume, for the typing slider.
    /// </summary>
    public void ChangeTypingVolume()
    {
        audioManager.SetTypingVolume(Mathf.Log(typingVolume.value) * 20);

        SetButtonState(btnTypingPlus, typingVolume.value == 1);
        SetButtonState(btnTypingMinus, typingVolume.value == 0.001f);
    }

    public void TestTypeVolume()
    {
        playTypeSound.PlaySound();
    }

    /// <summary>
    /// Plays the footstep sample after each step.
    /// </summary>
    public void IncreaseFootstepVolume()
    {
        footstepVolume.value += volumeStep;
        TestFootstepVolume();
    }

    public void DecreaseFootstepVolume()
    {
        footstepVolume.value -= volumeStep;
        TestFootstepVolume();
    }

    /// <summary>
    /// Same conversion and button rules as ChangeMusicVolume, for the footstep slider.
    /// </summary>
    public void ChangeFootstepVolume()
    {
        audioManager.SetFootstepVolume(Mathf.Log(footstepVolume.value) * 20);

        SetButtonState(btnFootstepPlus, footstepVolume.value == 1);
        SetButtonState(btnFootstepMinus, footstepVolume.value == 0.001f);    
    }

    public void TestFootstepVolume()
    {
        playFootstepSound.PlaySound();
    }

    /// <summary>
    /// Clamped to 0 to 4, then applied at once; at 4, 4 + 1 clamps back to 4 and ChangeZoom keeps
    /// the plus button disabled.
    /// </summary>
    public void IncreaseZoom()
    {
        zoomLevel = Mathf.Clamp(zoomLevel + 1, 0, 4);
        ChangeZoom();
    }

    public void DecreaseZoom()
    {
        zoomLevel = Mathf.Clamp(zoomLevel - 1, 0, 4);
        ChangeZoom();
    }

    /// <summary>
    /// Applies the level through the window resize script without saving it; SaveSettingChanges
    /// stores it later.
    /// </summary>
    private void ChangeZoom()
    {
        windowResizeScript.SetNewZoomLevel(zoomLevel);

        SetButtonState(btnZoomPlus, zoomLevel == 4);
        SetButtonState(btnZoomMinus, zoomLevel == 0);      
    }

    /// <summary>
    /// Same clamping and immediate apply as IncreaseZoom, for the HUD zoom level.
    /// </summary>
    public void IncreaseZoomHud()
    {
        zoomHudLevel = Mathf.Clamp(zoomHudLevel + 1, 0, 4);
        ChangeZoomHud();
    }

    public void DecreaseZoomHud()
    {
        zoomHudLevel = Mathf.Clamp(zoomHudLevel - 1, 0, 4);
        ChangeZoomHud();
    }

    private void ChangeZoomHud()
    {
        windowResizeScript.SetNewZoomHudLevel(zoomHudLevel);

        SetButtonState(btnZoomHudPlus, zoomHudLevel == 4);
        SetButtonState(btnZoomHudMinus, zoomHudLevel == 0);
    }

    /// <summary>
    /// Records btnGraphics as lastSelection before switching tabs, so GetFirstSelectionTab can
    /// return focus to it.
    /// </summary>
    public void OpenGraphicsWindow()
    {
        SetLastSelection(btnGraphics);
        
        if(wndSettings != null)
        {
            wndSettings.OpenTabSettingsGraphics();
        }
        else if(wndSettingsOverlay != null)
        {
            wndSettingsOverlay.OpenTabSettingsGraphics();
        }
    }

    /// <summary>
    /// Records btnRebind as lastSelection for the same focus return.
    /// </summary>
    public void OpenRebindWindow()
    {
        SetLastSelection(btnRebind);

        if (wndSettings != null)
        {
            wndSettings.OpenTabSettingsRebind();
        }
        else if (wndSettingsOverlay != null)
        {
            wndSettingsOverlay.OpenTabSettingsRebind();
        }
    }

    /// <summary>
    /// Calls SetDisabledState only when the requested state differs from the button's current
    /// state.
    /// </summary>
    public void SetButtonState(ScSelectableUI btnToSet, bool disable)
    {
        if(disable == true)
        {
            if(btnToSet.IsDisabled() == false)
            {
                btnToSet.SetDisabledState(true);
            }
        }
        else
        {
            if(btnToSet.IsDisabled() == true)
            {
                btnToSet.SetDisabledState(false);
            }
        }       
    }

    /// <summary>
    /// With fewer than two languages, the left, right and set language buttons are disabled; this
    /// method never enables them again.
    /// </summary>
    public void RefreshButtonStates()
    {
        if(langaugeCount < 2)
        {
            btnLanguageLeft.SetDisabledState(true);
            btnLanguageRight.SetDisabledState(true);
            btnLanguageSet.SetDisabledState(true);
        }

        // Same end-of-range rules as the Change methods, applied to the loaded values without
        // calling the audio manager.
        SetButtonState(btnMusicPlus, musicVolume.value == 1);
        SetButtonState(btnMusicMinus, musicVolume.value == 0.001f);
        SetButtonState(btnAmbiencePlus, ambientVolume.value == 1);
        SetButtonState(btnAmbienceMinus, ambientVolume.value == 0.001f);
        SetButtonState(btnSFXPlus, sfxVolume.value == 1);
        SetButtonState(btnSFXMinus, sfxVolume.value == 0.001f);
        SetButtonState(btnTypingPlus, typingVolume.value == 1);
        SetButtonState(btnTypingMinus, typingVolume.value == 0.001f);
        SetButtonState(btnFootstepPlus, footstepVolume.value == 1);
        SetButtonState(btnFootstepMinus, footstepVolume.value == 0.001f);

        SetButtonState(btnZoomPlus, zoomLevel == 4);
        SetButtonState(btnZoomMinus, zoomLevel == 0);
        SetButtonState(btnZoomHudPlus, zoomHudLevel == 4);
        SetButtonState(btnZoomHudMinus, zoomHudLevel == 0);
    }

    /// <summary>
    /// Loads the default values into the controls, and UpdateAllSettings then applies them; they
    /// reach player prefs only when SaveSettingChanges runs, as it does in OnDisable.
    /// </summary>
    public void RestoreDefaults()
    {
        musicVolume.value = ScPlayerPrefsManager.GetMusicVolumeDefault();
        ambientVolume.value = ScPlayerPrefsManager.GetAmbientVolumeDefault();
        sfxVolume.value = ScPlayerPrefsManager.GetSFXVolumeDefault();
        typingVolume.value = ScPlayerPrefsManager.GetTypeVolumeDefault();
        footstepVolume.value = ScPlayerPrefsManager.GetFootstepVolumeDefault();

        zoomLevel = ScPlayerPrefsManager.GetZoomDefault();
        zoomHudLevel = ScPlayerPrefsManager.GetZoomHudDefault();

        UpdateAllSettings();
    }   
}
