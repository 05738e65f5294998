/*
 * Checks two UI behaviours from a fresh game: queued notifications follow the room's own one in
 * order and the widget hides when all are shown, and each music volume press updates the slider
 * and the audio mixer at once, stopping at a floor.
 */
using System.Collections.Generic;
using Xunit;

namespace GameTests
{
    // Windows and texts laid out as the scenes would, from the host's start with its input.
    public class WindowsTextTests
    {
        [Fact]
        public void QueuedNotificationsShowOneAfterTheOtherAndCloseByThemselves()
        {
            var run = new GameRun();
            run.Call("ScWndMainMenu.StartNewGame");
            Assert.True(run.game.WaitUntil(() => Day.In("RoomYourRoom"), 60f));
            var widget = run.Get<ScWidgetNotification>();
            var text = Day.Field<TMPro.TextMeshProUGUI>(Day.Field<ScTextTyper>(widget, "notifyTyper"), "textUI");
            ScNotificationManager.Instance.AddNotification("night_mode", null, true);
            ScNotificationManager.Instance.AddNotification("midnight_warning", null, true);
            var shown = new List<string>();
            Assert.True(run.game.WaitUntil(() =>
            {
                // A line counts when the widget is visible and its text differs from the last
                // recorded one, so a text shown over many frames is recorded once.
                if (widget.gameObject.activeSelf && (shown.Count == 0 || shown[^1] != text.text)) shown.Add(text.text);
                // Done when three lines are in and the widget has hidden; on timeout the recorded
                // lines form the failure message.
                return shown.Count == 3 && !widget.gameObject.activeSelf;
            }, 15f), string.Join(" | ", shown));
            // the room's own "A new day begins." (on the ship at 6:00), then the two queued ones
            Assert.Equal(new[] { "A new day begins.", "Night has fallen.", "It's almost midnight. Time for bed." }, shown);
        }

        [Fact]
        public void AVolumeButtonChangesTheMixerAtOnceDownToItsMinimum()
        {
            var run = Day.Start();
            Day.Press(run, "HotKeys/BtnSettings");
            run.Wait(1f);
            var tab = run.Get<ScWndSettingsTabMain>();
            var mixer = Day.Field<UnityEngine.Audio.AudioMixer>(ScGameManager.Instance.GetAudioManager(), "masterMixer");
            run.Call("ScWndSettingsTabMain.DecreaseMusicVolume"); // the slider's change calls ChangeMusicVolume
            Assert.True(mixer.GetFloat("musicVol", out float volume));
            // The mixer value is 20 times the natural log of the slider value, 0.9 after one
            // press, compared to three decimals.
            Assert.Equal(UnityEngine.Mathf.Log(0.9f) * 20, volume, 3);
            // Ten more presses run past the minimum: the slider stays at 0.001, the mixer follows
            // it, and the minus button is disabled.
            for (int i = 0; i < 10; i++) run.Call("ScWndSettingsTabMain.DecreaseMusicVolume");
            Assert.Equal(0.001f, Day.Field<UnityEngine.UI.Slider>(tab, "musicVolume").value);
            Assert.True(mixer.GetFloat("musicVol", out volume));
            Assert.Equal(UnityEngine.Mathf.Log(0.001f) * 20, volume, 3);
            Assert.True(Day.Field<ScSelectableUI>(tab, "btnMusicMinus").IsDisabled());
        }
    }
}
