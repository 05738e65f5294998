using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    // Notifications and unlock pop-ups, music and ambience, debug tools in a Dev build and the demo build's day cap,
    // from the host's start with its input.
    public class NotifySoundDebugDemoTests
    {
        /// <summary>
        /// Looks the field up on the object's type, then on each base type in turn. DeclaredOnly
        /// limits each lookup to one type, and a base class's private fields are not found from a
        /// derived type. Throws MissingFieldException when no type in the chain declares the field;
        /// a wrong T throws at the cast.
        /// </summary>
        static T Field<T>(object owner, string name)
        {
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (field != null) return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        static bool Loading() => ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading);
        /// <summary>
        /// A scene counts as reached only once its name matches and the game no longer reports
        /// loading.
        /// </summary>
        static bool InScene(string scene) => SceneManager.GetActiveScene().name == scene && !Loading();

        /// <summary>
        /// GAME_BUILD picks the build: "Dev", "Demo", or unset for Production. It is cleared in
        /// finally, even when the start fails, so no later test inherits it.
        /// </summary>
        static GameRun InRoom(string build = null)
        {
            Environment.SetEnvironmentVariable("GAME_BUILD", build);
            try
            {
                var run = new GameRun();
                run.Call("ScWndMainMenu.StartNewGame");
                Assert.True(run.game.WaitUntil(() => InScene("RoomYourRoom"), 60f));
                run.Wait(1f);
                return run;
            }
            finally { Environment.SetEnvironmentVariable("GAME_BUILD", null); }
        }

        // the end of the day as the guide's input plays it: summary, closed, next day loaded
        static void EndDay(GameRun run, string nextScene = "RoomYourRoom")
        {
            Assert.True(ClickThroughTexts(run, null), "a window stays open");
            // The argument is the number of days to advance, given as text: "1" goes to the next
            // day.
            run.Call("ScEndOfDayManager.EndCurrentDay", "1");
            Assert.True(run.game.WaitUntil(() => ScUIManager.Instance.currentWnd is ScWndEndOfDaySummary, 30f));
            run.Call("ScUIManager.CloseWindow");
            Assert.True(run.game.WaitUntil(() => InScene(nextScene), 60f), "the next day did not start in " + nextScene);
            run.Wait(1f);
        }

        // the player clicks through the text boxes that come (the day's announcements...) until the wanted one shows, or none is left
        static bool ClickThroughTexts(GameRun run, string wanted, float seconds = 30f) => run.game.WaitUntil(() =>
        {
            if (wanted == null && Window() == null) return true;
            if (!(Window() is ScWndText)) return false;
            if (wanted != null && Text(run) == wanted) return true;
            run.Call("ScBtnSelectAnywhere.ClickAction");
            run.Wait(0.5f);
            return false;
        }, seconds);

        static string Text(GameRun run) => Field<TMPro.TextMeshProUGUI>(run.Get<ScTextTyper>(), "textUI").text;
        static ScWindowBhvr Window() => ScUIManager.Instance.currentWnd;
        static float Credits() => ScPlayerStats.Instance.GetStatValue(PlayerStat.Credits);

        // ---- notifications ----

        [Fact]
        public void SmartNotificationsPlayInTheirSceneOrAfterTheirDaysAndAreThenRemoved()
        {
            var run = InRoom();
            List<ScNotificationSave> smart = ScNotificationManager.Instance.GetNotificationsSave();
            // notify_room plays at once in RoomYourRoom and leaves the saved list as it plays.
            run.Call("ScNotificationManager.AddSmartNotification", "notify_room"); // RoomYourRoom, at once
            run.Wait(2f);
            Assert.IsType<ScWndText>(Window());
            Assert.Equal("Welcome back to your room, captain.", Text(run));
            Assert.Empty(smart);
            run.Call("ScBtnSelectAnywhere.ClickAction");
            Assert.True(run.game.WaitUntil(() => Window() == null, 10f));

            run.Call("ScNotificationManager.AddSmartNotification", "notify_checkin"); // a day later
            // Not due yet: playing the next notification shows nothing, and it stays saved.
            run.Call("ScNotificationManager.PlayNextNotification");
            run.Wait(2f);
            Assert.Null(Window());
            Assert.Single(smart);

            run.Call("ScEndOfDayManager.EndCurrentDay", "1");
            Assert.True(run.game.WaitUntil(() => Window() is ScWndEndOfDaySummary, 30f));
            run.Call("ScUIManager.CloseWindow");
            Assert.True(run.game.WaitUntil(() => InScene("RoomYourRoom"), 60f));
            Assert.True(ClickThroughTexts(run, "Captain, the ship's systems are running smoothly."));
            Assert.Empty(ScNotificationManager.Instance.GetNotificationsSave());
        }

        [Fact]
        public void AnUnlockPopUpGiftCreditsAndTheOverflowWindowComeWhenTheClockRuns()
        {
            var run = InRoom();
            float credits = Credits();
            // The gift is not paid now. The 50 credits arrive only when the next notification
            // plays.
            run.Call("ScNotificationManager.AddCreditsWhenTimeStarts", "50");
            Assert.Equal(credits, Credits());
            run.Call("ScLocationManager.UnlockLocation", "location_1"); // queues its unlock pop-up
            Assert.Null(Window());

            run.Call("ScNotificationManager.PlayNextNotification");
            run.Wait(1f);
            Assert.IsType<ScWndUnlockPopUp>(Window());
            Assert.Equal("Grey Planet", Field<TMPro.TextMeshProUGUI>(Window(), "titleText").text);
            Assert.Equal(credits + 50, Credits());
            run.Call("ScUIManager.CloseWindow");
            Assert.True(run.game.WaitUntil(() => Window() == null, 5f), "the pop-up came back");

            run.Call("ScNotificationManager.InventoryOverflowActivate");
            run.Call("ScNotificationManager.PlayNextNotification");
            run.Wait(1f);
            Assert.Same(ScUIManager.Instance.GetWindowBhvr(global::Window.inventoryOverflow), Window());
        }

        // ---- music and ambience ----

        static ScAudioManager Audio() => ScGameManager.Instance.GetAudioManager();

        [Fact]
        public void MusicFollowsTheSceneTheDayOfTheWeekAndTheHour()
        {
            var run = InRoom();
            // Music comes from the scene's pool, indexed by the day of the week. A new game starts
            // on Sunday, giving music_room_a; Monday gives music_room_b.
            Assert.Equal(DayOfWeek.Sunday, ScGameManager.Instance.GetCalendarManager().GetDayOfWeek());
            Assert.Equal("music_room_a", Field<ScMusicData>(Audio(), "currentMusic").name); // RoomYourRoom's pool, Sunday's index
            Assert.Equal("ambience_room_day", Field<ScSoundData>(Audio(), "currentAmbience").name);
            AudioSource music = Field<AudioSource>(Audio(), "musicSource");
            Assert.True(music.isPlaying);
            // Precision 1 compares after rounding to one decimal, so roughly 0.75 to 0.85 passes.
            Assert.Equal(0.8f, music.volume, 1);

            EndDay(run);
            Assert.Equal(DayOfWeek.Monday, ScGameManager.Instance.GetCalendarManager().GetDayOfWeek());
            Assert.Equal("music_room_b", Field<ScMusicData>(Audio(), "currentMusic").name);
            Assert.Equal("ambience_room_day", Field<ScSoundData>(Audio(), "currentAmbience").name);
            Assert.True(ClickThroughTexts(run, null));

            // The clock counts minutes from midnight: 1080 / 60 = 18, which is 6 pm.
            run.Call("ScTime.SetClock", "1080"); // 6 pm
            // Leaves time for the music to fade out.
            run.Wait(4f);
            Assert.Null(Field<ScMusicData>(Audio(), "currentMusic"));
            Assert.True(music.volume <= 0.001f); // faded out
            Assert.Equal("ambience_room_night", Field<ScSoundData>(Audio(), "currentAmbience").name);
            Assert.True(ScGameManager.Instance.GetAmbienceController().IsAmbienceNight());
        }

        [Fact]
        public void AMenuSceneWithoutTracksFallsBackToTheDefaults()
        {
            var run = new GameRun();
            run.Wait(3f);
            Assert.Equal("music_default", Field<ScMusicData>(Audio(), "currentMusic").name);
            Assert.Equal("ambience_default", Field<ScSoundData>(Audio(), "currentAmbience").name);
        }

        // ---- debug tools ----

        [Fact]
        public void ADevBuildShowsTheToolsWhoseButtonsEditTheGame()
        {
            var run = InRoom("Dev");
            var tools = run.Get<ScDebugGameFunctions>();
            Assert.True(Field<GameObject>(tools, "toolsPanel").activeSelf);
            Assert.True(Field<GameObject>(tools, "fpsBtnOn").activeSelf);
            run.Call("ScDebugGameFunctions.RevealFPSDetails"); // the overlay, from the frame time
            run.Wait(0.5f);
            // Frame time to one decimal, then the whole rate, e.g. "16.7 ms (60 fps) ".
            Assert.Matches(@"^\d+\.\d ms \(\d+ fps\) ", GUI.labelText);
            float credits = Credits();
            run.Call("ScDebugGameFunctions.AddTenGs");
            Assert.Equal(credits + 10000, Credits());
            run.Call("ScDebugGameFunctions.OpenOrCloseCreditsWindow"); // its button opens the credits window
            Assert.True(Field<GameObject>(tools, "creditsWindow").activeSelf);
            Assert.Null(run.game.Execute("type 250"));                 // the one input field showing
            run.Call("ScDebugGameFunctions.AdjustCredits");
            // 10000 from AddTenGs plus the 250 typed: 10250 over the starting balance.
            Assert.Equal(credits + 10250, Credits());

            run.Call("ScDebugGameFunctions.SaveAndAdvanceDay");
            Assert.True(run.game.WaitUntil(() => Window() is ScWndEndOfDaySummary, 30f));
            run.Call("ScUIManager.CloseWindow");
            Assert.True(run.game.WaitUntil(() => InScene("RoomYourRoom") && ScGameManager.Instance.GetCalendarManager().GetDate() == 2, 60f));
        }

        // The main menu's debug canvas starts a dev game without its cines; in the room its ambience loop fades in;
        // held buttons repeat (the hot-bar bumper, a volume button); the scroll bindings' pair is swapped in the rebind tab
        [Fact]
        public void ADevNewGameSkipsTheCinesAndHeldButtonsRepeat()
        {
            // Set only around the construction, and cleared in finally so later tests run as
            // Production. The Dev debug canvas checked below still shows after the variable is
            // cleared.
            Environment.SetEnvironmentVariable("GAME_BUILD", "Dev");
            GameRun run;
            try { run = new GameRun(); }
            finally { Environment.SetEnvironmentVariable("GAME_BUILD", null); }
            var loaded = new List<string>();
            Action<Scene, LoadSceneMode> record = (scene, mode) => loaded.Add(scene.name);
            // sceneLoaded is a static event. The handler is removed once the room loads, so later
            // loads and later tests add nothing to this list.
            SceneManager.sceneLoaded += record;
            Assert.True(Field<CanvasGroup>(run.Get<ScMainMenuController>(), "debugCanvas").gameObject.activeSelf);
            run.Call("ScDebugNewGameSkipCine.NewGameWithoutCines");
            Assert.True(run.game.WaitUntil(() => InScene("RoomYourRoom"), 60f));
            SceneManager.sceneLoaded -= record;
            Assert.DoesNotContain("Cine_Intro", loaded);
            Assert.False(ScGameManager.Instance.GetCinematicManager().IsCineAlreadyInList("Cine_Intro")); // (the cines that it queues are queued)
            run.Wait(1f);
            AudioSource hum = Field<AudioSource>(run.Get<ScSoundLoop>(), "audioSource");
            Assert.True(hum.isPlaying);
            // Rounded to one decimal, as with the music volume.
            Assert.Equal(0.4f, hum.volume, 1);

            run.game.Execute("press Player/IncreaseInvSlot");
            run.Wait(1f);
            run.game.Execute("release Player/IncreaseInvSlot");
            Assert.InRange(ScPlayerEquippedManager.Instance.GetSelectedSlotNumber(), 5, 9); // one, then one each tenth of a second

            run.game.Execute("press HotKeys/BtnSettings");
            run.game.Execute("release HotKeys/BtnSettings");
            run.Wait(1f);
            run.Call("ScBtnHoldTimer[VolumeHoldTimer].HotZoneActive", "0"); // the mouse over the music's minus, held
            run.game.Execute("press UI/Click");
            run.Wait(1f);
            run.game.Execute("release UI/Click");
            Assert.InRange(Field<UnityEngine.UI.Slider>(run.Get<ScWndSettingsTabMain>(), "musicVolume").value, 0.2f, 0.6f);

            run.Call("ScWndSettings.OpenTabSettingsRebind");
            run.Call("ScWndSettingsRebindScroller[ScrollBindings].FlipKeyboardScroller");
            run.Call("ScUIManager.CloseWindow");
            var player = ScInputManager.Instance.GetPlayerInputActions().Player;
            // After the flip, IncreaseInvSlot is on scroll up and DecreaseInvSlot on scroll down,
            // and the rebinding is written to the player prefs.
            Assert.Equal("<Mouse>/scroll/up", player.IncreaseInvSlot.bindings[0].effectivePath);
            Assert.Equal("<Mouse>/scroll/down", player.DecreaseInvSlot.bindings[0].effectivePath);
            Assert.Contains("scroll/up", ScPlayerPrefsManager.GetRebindControls());
        }

        [Fact]
        public void AProductionBuildHidesTheTools()
        {
            var run = InRoom();
            var tools = run.Get<ScDebugGameFunctions>();
            Assert.Equal(BuildType.Production, ScGameManager.Instance.GetDebugManager().GetBuildType());
            Assert.False(Field<GameObject>(tools, "toolsPanel").activeSelf);
            Assert.False(Field<GameObject>(tools, "fpsBtnOn").activeSelf);
            // The window's name is the failure message, so a failing run says which window was
            // shown.
            foreach (string window in new[] { "creditsWindow", "fuelWindow", "advanceDaysWindow" })
                Assert.False(Field<GameObject>(tools, window).activeSelf, window);
        }

        // ---- the demo ----

        [Fact]
        public void TheDemoStopsAfterItsDayCapWithTheEndWindow()
        {
            var run = InRoom("Demo");
            ScCalendar calendar = ScGameManager.Instance.GetCalendarManager();
            Assert.Equal(7, ScGameManager.Instance.GetDebugManager().GetDemoDayCap());
            EndDay(run); // day 2: within the cap
            Assert.Equal(2, calendar.GetDate());

            // 2 + 5 = 7, the last day inside the cap.
            calendar.AdvanceDay(5, false); // day 7, the last one
            EndDay(run, "DemoLanding");
            Assert.IsType<ScWndDemoEnd>(Window());
            // Ending day 7 still moves the date to 8, but the game lands in DemoLanding with the
            // end window instead of the room.
            Assert.Equal(8, calendar.GetDate());

            run.Call("ScWndDemoEnd.ReturnToMainMenu");
            // Waits for DemoLanding to unload before waiting on the main menu.
            Assert.True(run.game.WaitUntil(() => !SceneManager.GetSceneByName("DemoLanding").isLoaded, 10f));
            Assert.True(run.game.WaitUntil(run.game.MainMenuReady, 60f));
        }
    }
}
