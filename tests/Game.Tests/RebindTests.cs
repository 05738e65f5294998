/*
 * Rebinds the keyboard binding of the map hot key the way the settings window does and saves the
 * overrides to player prefs. It then boots a second run on the same data folder and checks that
 * the override is loaded there. SetUpInput waits up to 30 seconds for ScInputManager and its input
 * actions, because these runs are started without waiting for the main menu.
 */
using UnityEngine.InputSystem;
using Xunit;

namespace GameTests
{
    // Settings > controls: a key rebound as ScWndSettingsRebindBox does it, saved as ScWndSettingsTabRebind.SaveSettingChanges
    // saves it, is loaded back by ScInputManager.SetUpManager on the next start of the game.
    public class RebindTests
    {
        static PlayerInputActions SetUpInput(GameRun run)
        {
            Assert.True(run.game.WaitUntil(() => ScInputManager.Instance != null && ScInputManager.Instance.GetPlayerInputActions() != null, 30f),
                "ScInputManager was not set up");
            return ScInputManager.Instance.GetPlayerInputActions();
        }

        [Fact]
        public void KeyboardRebindIsSavedAndAppliedOnTheNextStart()
        {
            var first = new GameRun(toMainMenu: false);
            PlayerInputActions actions = SetUpInput(first);
            InputAction map = actions.HotKeys.BtnMap;
            // GetBindingIndex with a group name finds the binding in the Keyboard&Mouse group; the
            // same index is then used on the reloaded actions.
            int keyboardIndex = map.GetBindingIndex("Keyboard&Mouse");
            Assert.Equal("<Keyboard>/m", map.bindings[keyboardIndex].effectivePath);
            // The UI cancel key's effective path becomes the key that cancels the rebinding.
            string cancel = actions.UI.Cancel.bindings[actions.UI.Cancel.GetBindingIndex("Keyboard&Mouse")].effectivePath;

            // ScWndSettingsRebindBox.StartRebind / RebindKeyboardWithMouse
            map.Disable();
            // completed is set only by OnComplete; a cancel fails the test at once through
            // OnCancel.
            bool completed = false;
            var operation = map.PerformInteractiveRebinding(keyboardIndex)
                .WithControlsExcluding("<Gamepad>")
                .OnMatchWaitForAnother(0.1f)
                .WithCancelingThrough(cancel)
                .OnCancel(op => Assert.Fail("the rebind was canceled"))
                .OnComplete(op => completed = true)
                .Start();
            Assert.False(InputSystem.CompletePendingRebind("<Gamepad>/buttonNorth"), "a gamepad button must be excluded");
            Assert.True(InputSystem.CompletePendingRebind("<Keyboard>/n"));
            Assert.True(completed);
            // Disposing the finished operation releases it before the overrides are saved.
            operation.Dispose(); // RebindComplete
            // ScWndSettingsTabRebind.SaveSettingChanges
            ScPlayerPrefsManager.SetRebindControls(ScInputManager.Instance.GetPlayerInputActions().SaveBindingOverridesAsJson());
            // The overrides are saved as JSON first and the input asset is updated afterwards, as
            // the settings tab does it.
            ScInputManager.Instance.UpdateInputAssetSO();

            // Reusing the first run's data folder lets the second boot find what the first saved.
            var second = new GameRun(toMainMenu: false, dataDir: first.dataDir);
            PlayerInputActions reloaded = SetUpInput(second);
            Assert.NotSame(actions, reloaded);
            InputBinding binding = reloaded.HotKeys.BtnMap.bindings[keyboardIndex];
            // path keeps the default M while effectivePath shows the override N; the gamepad
            // binding was never rebound and keeps its default select.
            Assert.Equal("<Keyboard>/m", binding.path);
            Assert.Equal("<Keyboard>/n", binding.effectivePath);
            Assert.Equal("<Gamepad>/select", reloaded.HotKeys.BtnMap.bindings[reloaded.HotKeys.BtnMap.GetBindingIndex("Gamepad")].effectivePath);
        }
    }
}
