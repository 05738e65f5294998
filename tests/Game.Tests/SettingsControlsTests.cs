/*
 * Boots the game, starts a new game and drives the settings window, the rebinding tab, the pause
 * overlay and the exit window. It does this through pressed input actions and host calls by name,
 * then checks the player prefs they write and what a later boot reads back. Field walks a type and
 * its base types to read a field by name. InRoom brings a new game into RoomYourRoom with loading
 * finished, and Press sends one press and release of an action and waits a second. Tests that boot
 * again reuse the first run's data folder.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    // Settings, rebinding, and pause and exit to the main menu, from the host's start with its input.
    public class SettingsControlsTests
    {
        static T Field<T>(object owner, string name)
        {
            // GetField on the derived type alone does not return private fields declared on a base
            // class, so each type up the chain is searched with DeclaredOnly; the first match
            // wins, and a name found nowhere throws MissingFieldException.
            for (System.Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (field != null) return (T)field.GetValue(owner);
            }
            throw new System.MissingFieldException(owner.GetType().Name, name);
        }

        static bool Loading() => ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading);

        // a new game, in RoomYourRoom with the player in control
        static GameRun InRoom()
        {
            var run = new GameRun();
            run.Call("ScWndMainMenu.StartNewGame");
            // The 60-second limit covers the new game's scene load; the extra second lets the
            // player take control.
            Assert.True(run.game.WaitUntil(() => SceneManager.GetActiveScene().name == "RoomYourRoom" && !Loading(), 60f));
            run.Wait(1f);
            return run;
        }

        static void Press(GameRun run, string action)
        {
            // Press and release in turn make one whole button press; the wait lets the game react
            // to it in its frames.
            run.game.Execute("press " + action);
            run.game.Execute("release " + action);
            run.Wait(1f);
        }

        static float MusicMixer()
        {
            // The mixer's exposed musicVol value is read from the audio manager's masterMixer
            // field.
            Field<AudioMixer>(ScGameManager.Instance.GetAudioManager(), "masterMixer").GetFloat("musicVol", out float value);
            return value;
        }

        static ScWindowBhvr Window() => ScUIManager.Instance.currentWnd;

        // ---- settings ----

        [Fact]
        public void SettingsChangedInTheWindowAreKeptAndAppliedAtTheNextStart()
        {
            var run = InRoom();
            Press(run, "HotKeys/BtnSettings");
            Assert.IsType<ScWndSettings>(Window());

            // Two decreases from full volume give 0.8 (1 - 2 × 0.1); ChangeMusicVolume then passes
            // the slider's value to the mixer.
            run.Call("ScWndSettingsTabMain.DecreaseMusicVolume");
            run.Call("ScWndSettingsTabMain.DecreaseMusicVolume");
            run.Call("ScWndSettingsTabMain.ChangeMusicVolume"); // the slider's value-changed call
            // Mathf.Log with one argument is the natural logarithm: ln(0.8) × 20 ≈ -4.46, compared
            // to three decimal places.
            Assert.Equal(Mathf.Log(0.8f) * 20, MusicMixer(), 3);
            run.Call("ScWndSettingsTabMain.IncreaseZoom");
            run.Call("ScWndSettingsTabMain.DecreaseZoomHud");
            run.Call("ScWndSettings.OpenTabSettingsGraphics");
            // IncreaseWindowMode only moves the choice; ConfirmSetWindowMode asks, and option 2
            // applies it as FullScreenWindow on the screen.
            run.Call("ScWndSettingsTabGraphics.IncreaseWindowMode");
            run.Call("ScWndSettingsTabGraphics.ConfirmSetWindowMode");
            run.Wait(1f);
            run.Call("ScTextTyper.ChooseOption", "2"); // yes
            Assert.Equal(WindowMode.FullScreenMode, run.Get<ScWindowResize>().GetWindowMode());
            Assert.Equal(FullScreenMode.FullScreenWindow, Screen.fullScreenMode);

            run.Call("ScUIManager.CloseWindow"); // BeforeClosing saves the tabs
            run.Wait(2f);
            Assert.Null(Window());
            Assert.Equal(0.8f, PlayerPrefs.GetFloat("music_volume"), 3);
            Assert.Equal(1f, PlayerPrefs.GetFloat("zoom_master"));
            Assert.Equal(2f, PlayerPrefs.GetFloat("zoom_hud"));
            Assert.Equal((int)WindowMode.FullScreenMode, PlayerPrefs.GetInt("window_mode"));

            // A second boot on the same data folder reads back the music volume, window mode and
            // zoom written above.
            var next = new GameRun(dataDir: run.dataDir);
            Assert.Equal(Mathf.Log(0.8f) * 20, MusicMixer(), 3); // ScAudioManager.Start
            Assert.Equal(WindowMode.FullScreenMode, next.Get<ScWindowResize>().GetWindowMode()); // ScWindowResize.Awake at boot
            Assert.Equal(1f, Field<float>(next.Get<ScWindowResize>(), "zoomLevel"));
            next.Call("ScWndMainMenu.OpenSettingsOverlay");
            next.Wait(1f);
            // The overlay's main tab and its slider are reached through two fields, and the slider
            // shows the saved 0.8.
            Assert.Equal(0.8f, Field<UnityEngine.UI.Slider>(Field<ScWndSettingsTabMain>(next.Get<ScWndSettingsOverlay>(), "tabMain"), "musicVolume").value, 3);
        }

        [Fact]
        public void VolumesAndZoomStopAtTheirEndsAndARefusedWindowModeIsNotApplied()
        {
            var run = InRoom();
            Press(run, "HotKeys/BtnSettings");
            var tab = run.Get<ScWndSettingsTabMain>();
            // Music is already at 1, so increasing leaves it there and the plus button is
            // disabled; zoom is at 0 and the minus button is disabled.
            run.Call("ScWndSettingsTabMain.IncreaseMusicVolume"); // already at 1
            run.Call("ScWndSettingsTabMain.ChangeMusicVolume");
            Assert.Equal(1f, Field<UnityEngine.UI.Slider>(tab, "musicVolume").value);
            Assert.True(Field<ScSelectableUI>(tab, "btnMusicPlus").IsDisabled());
            run.Call("ScWndSettingsTabMain.DecreaseZoom"); // already at 0
            Assert.Equal(0f, Field<float>(tab, "zoomLevel"));
            Assert.True(Field<ScSelectableUI>(tab, "btnZoomMinus").IsDisabled());
            // Six HUD zoom increases stop at 4, the upper end.
            for (int i = 0; i < 6; i++) run.Call("ScWndSettingsTabMain.IncreaseZoomHud");
            Assert.Equal(4f, Field<float>(tab, "zoomHudLevel"));

            run.Call("ScWndSettings.OpenTabSettingsGraphics");
            run.Call("ScWndSettingsTabGraphics.IncreaseWindowMode");
            run.Call("ScWndSettingsTabGraphics.ConfirmSetWindowMode");
            run.Wait(1f);
            // Option 1 refuses, so the mode stays WindowedMode although IncreaseWindowMode moved
            // the choice.
            run.Call("ScTextTyper.ChooseOption", "1"); // no
            Assert.Equal(WindowMode.WindowedMode, run.Get<ScWindowResize>().GetWindowMode());
        }

        [Fact]
        public void ConfirmingTheLanguageFromTheMainMenuOverlaySavesItAndReboots()
        {
            var run = new GameRun();
            run.Call("ScWndMainMenu.OpenSettingsOverlay");
            run.Wait(1f);
            var overlayTab = Field<ScWndSettingsTabMain>(run.Get<ScWndSettingsOverlay>(), "tabMain");
            Assert.True(overlayTab.gameObject.activeInHierarchy);
            // the overlay's graphics button opens its graphics tab
            overlayTab.OpenGraphicsWindow();
            Assert.True(Field<ScWndSettingsTabGraphics>(run.Get<ScWndSettingsOverlay>(), "tabGraphics").gameObject.activeSelf);
            run.Get<ScWndSettingsOverlay>().OpenTabSettingsMain();

            // ConfirmSetLanguage asks; option 2 confirms and saves language 0, after which
            // MenuMain unloads and the game boots back to the main menu.
            overlayTab.ConfirmSetLanguage();
            run.Wait(1f);
            run.Call("ScTextTyper.ChooseOption", "2");
            Assert.Equal(0, PlayerPrefs.GetInt("language"));
            Assert.True(overlayTab.CloseAfterOverlay());
            Assert.True(run.game.WaitUntil(() => !SceneManager.GetSceneByName("MenuMain").isLoaded, 10f), "the game did not reboot");
            Assert.True(run.game.WaitUntil(run.game.MainMenuReady, 60f));
        }

        // ---- rebinding ----

        static ScWndSettingsRebindBox OpenRebindTab(GameRun run)
        {
            // The first rebind box is found by its object name, and it must hold the map hot key,
            // which the rebinding tests change.
            Press(run, "HotKeys/BtnSettings");
            run.Call("ScWndSettingsTabMain.OpenRebindWindow");
            var box = (ScWndSettingsRebindBox)GameHost.Game.FindNamed("ScWndSettingsRebindBox[RebindBox0]", out _);
            Assert.Equal("HotKeys/BtnMap", Field<InputActionReference>(box, "inputActionRef").name);
            return box;
        }

        [Fact]
        public void ARebindingIsSavedAndTheReboundHotKeyWorksAtOnce()
        {
            var run = InRoom();
            ScWndSettingsRebindBox box = OpenRebindTab(run);
            Assert.Equal("M", Field<TMPro.TextMeshProUGUI>(box, "actionText").text);

            // StartRebind waits for a key; the host's key command gives it N, and the label and
            // the rebind_controls pref both show the change at once.
            run.Call("ScWndSettingsRebindBox[RebindBox0].StartRebind");
            Assert.Null(run.game.Execute("key <Keyboard>/n"));
            Assert.Equal("N", Field<TMPro.TextMeshProUGUI>(box, "actionText").text);
            Assert.Contains("<Keyboard>/n", PlayerPrefs.GetString("rebind_controls"));
            run.Wait(1f);
            run.Call("ScUIManager.CloseWindow");
            run.Wait(2f);

            // After the settings window closes, the map action is enabled again and opens the map
            // window, so the new binding works without a restart.
            InputAction map = ScInputManager.Instance.GetPlayerInputActions().HotKeys.BtnMap;
            Assert.True(map.enabled);
            Press(run, "HotKeys/BtnMap");
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(global::Window.map), Window());
        }

        [Fact]
        public void AKeyThatAnotherActionUsesIsRefusedAndDefaultsComeBack()
        {
            var run = InRoom();
            ScWndSettingsRebindBox box = OpenRebindTab(run);
            InputAction map = ScInputManager.Instance.GetPlayerInputActions().HotKeys.BtnMap;
            int index = map.GetBindingIndex("Keyboard&Mouse");

            // 1 picks the first hot-bar slot (Player map): the binding goes back to M and the rebinding waits for another key
            run.Call("ScWndSettingsRebindBox[RebindBox0].StartRebind");
            Assert.True(InputSystem.CompletePendingRebind("<Keyboard>/1"));
            Assert.Equal("<Keyboard>/m", map.bindings[index].effectivePath);
            Assert.NotNull(InputSystem.pendingRebind);
            // The overlay text says why the key was refused; J, which nothing else uses, then
            // completes the rebind.
            Assert.Equal("That key is already used.", Field<TMPro.TextMeshProUGUI>(run.Get<ScWndSettingsTabRebind>(), "overlayText").text);
            Assert.True(InputSystem.CompletePendingRebind("<Keyboard>/j"));
            Assert.Equal("<Keyboard>/j", map.bindings[index].effectivePath);

            run.Wait(1f);
            // SetBindingToDefault restores M for this box alone; RestoreDefaults on the tab then
            // clears a second J override and removes it from the saved pref.
            run.Call("ScWndSettingsRebindBox[RebindBox0].SetBindingToDefault");
            Assert.Equal("<Keyboard>/m", map.bindings[index].effectivePath);
            run.Call("ScWndSettingsRebindBox[RebindBox0].StartRebind");
            Assert.True(InputSystem.CompletePendingRebind("<Keyboard>/j"));
            run.Wait(1f);
            run.Call("ScWndSettingsTabRebind.RestoreDefaults");
            Assert.Equal("<Keyboard>/m", map.bindings[index].effectivePath);
            Assert.DoesNotContain("<Keyboard>/j", PlayerPrefs.GetString("rebind_controls"));

            // the cancel key (the UI's cancel binding, ScWndSettingsTabRebind.GetKeyboardCancelBinding) ends a rebinding unchanged
            run.Call("ScWndSettingsRebindBox[RebindBox0].StartRebind");
            Assert.True(InputSystem.CompletePendingRebind("<Keyboard>/backspace"));
            // With no pending rebind left, the cancel key ended the operation instead of binding
            // backspace.
            Assert.Null(InputSystem.pendingRebind);
            Assert.Equal("<Keyboard>/m", map.bindings[index].effectivePath);
        }

        // ---- pause and exit ----

        [Fact]
        public void ALostGamepadPausesTheGameUntilResumed()
        {
            var run = InRoom();
            Assert.Null(run.Call("ScInputManager.GetGamepadDevice")); // no gamepad: device lost
            // The wait lets the pause overlay open for the lost device.
            run.Wait(1f);
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(global::Window.pause), Window());
            Assert.True(ScUIManager.Instance.IsPauseOpenAlready());
            Assert.Equal("Gamepad disconnected.", Field<TMPro.TextMeshProUGUI>(run.Get<ScOverlayPause>(), "pauseMemo").text);
            // Pausing sets the time scale to 0 and pauses audio; the game clock is then checked to
            // be unchanged across five seconds.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(AudioListener.pause);
            float clock = ScGameManager.Instance.GetTimeManager().GetTime();
            run.Wait(5f);
            Assert.Equal(clock, ScGameManager.Instance.GetTimeManager().GetTime());

            run.Call("ScUIManager.OpenPauseOverlay", "pause_device_lost_mouse"); // one pause at a time
            Assert.Equal("Gamepad disconnected.", Field<TMPro.TextMeshProUGUI>(run.Get<ScOverlayPause>(), "pauseMemo").text);

            // ResumeGame sets the time scale back to 1, resumes audio, clears the pause flag and
            // leaves no window open.
            run.Call("ScOverlayPause.ResumeGame");
            run.Wait(1f);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(AudioListener.pause);
            Assert.False(ScUIManager.Instance.IsPauseOpenAlready());
            Assert.Null(Window());
        }

        [Fact]
        public void ExitConfirmedReturnsToTheMainMenuWithoutSavingAndARefusalStays()
        {
            var run = InRoom();
            // A refusal keeps the exit window and the room; a confirmation unloads the room and
            // loads the main menu without writing a save.
            Press(run, "HotKeys/BtnExit");
            Assert.IsType<ScWndExitGame>(Window());
            run.Call("ScWndExitGame.ConfirmQuit");
            run.Wait(1f);
            run.Call("ScTextTyper.ChooseOption", "1"); // no
            run.Wait(2f);
            Assert.IsType<ScWndExitGame>(Window());
            Assert.Equal("RoomYourRoom", SceneManager.GetActiveScene().name);

            run.Call("ScWndExitGame.ConfirmQuit");
            run.Wait(1f);
            run.Call("ScTextTyper.ChooseOption", "2"); // yes
            Assert.True(run.game.WaitUntil(() => !SceneManager.GetSceneByName("RoomYourRoom").isLoaded, 10f));
            Assert.True(run.game.WaitUntil(run.game.MainMenuReady, 60f));
            // GetFiles throws if the Saves folder does not exist, so this also requires the
            // folder; the check is that it holds no .json file.
            Assert.Empty(System.IO.Directory.GetFiles(System.IO.Path.Combine(run.dataDir, "Saves"), "*.json"));
        }
    }
}
