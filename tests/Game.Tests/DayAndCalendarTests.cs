using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;
using GameHost;
using Xunit;

namespace GameTests
{
    // A day of a new game as the host plays it (other test classes share it).
    static class Day
    {
        /// <summary>
        /// This is the game's own flag for a scene load in progress.
        /// </summary>
        public static bool Loading() => ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading);

        /// <summary>
        /// A scene whose name is already active but which is still loading does not count.
        /// </summary>
        public static bool In(string scene) => SceneManager.GetActiveScene().name == scene && !Loading();

        /// <summary>
        /// Starts a new game, waits up to 60 s for the player's room, then waits 2 s more before
        /// handing over.
        /// </summary>
        public static GameRun Start()
        {
            var run = new GameRun();
            run.Call("ScWndMainMenu.StartNewGame");
            Assert.True(run.game.WaitUntil(() => In("RoomYourRoom"), 60f));
            run.Wait(2f);
            return run;
        }

        public static ScWindowBhvr Window() => ScUIManager.Instance.currentWnd;

        // the text that is showing: the top message box over the windows, else the open window's text box
        public static ScTextTyper Typer()
        {
            // A private list read by reflection. Its last entry is the one drawn on top.
            var overlays = Field<System.Collections.Generic.List<ScWindowBhvrOverlay>>(ScUIManager.Instance, "openWindowOverlays");
            // The cast gives both branches one type. Window() may itself be null.
            var top = overlays.Count > 0 ? (UnityEngine.Component)overlays[overlays.Count - 1] : Window();
            // Null when no overlay and no window is open, so callers must wait for a typer first.
            return top == null ? null : top.GetComponentInChildren<ScTextTyper>();
        }

        /// <summary>
        /// Returns false rather than failing after 10 s, so each caller decides what to assert.
        /// </summary>
        internal static bool Read(GameRun run) => run.game.WaitUntil(() => Typer() != null && Field<bool>(Typer(), "textFinished"), 10f);

        // the player reads the text to its end, then clicks anywhere to go on, or picks an option
        public static void Click(GameRun run)
        {
            Assert.True(Read(run));
            // The typer's own click panel is clicked, not a screen position, so layout does not
            // matter.
            Field<ScSelectableUI>(Typer(), "clickPanel").ClickAction();
            run.Wait(Game.Step);
        }

        public static void Choose(GameRun run, int option)
        {
            Assert.True(Read(run));
            Typer().ChooseOption(option);
            run.Wait(Game.Step);
        }

        /// <summary>
        /// Throws if no text is showing, because Typer() is then null.
        /// </summary>
        public static string Text() => Field<TMPro.TextMeshProUGUI>(Typer(), "textUI").text;

        // what pops up on its own (a notification's text) is read and closed, so that the player's next action finds no window open
        public static void Settle(GameRun run)
        {
            run.Wait(1f);
            // Stops at ten text windows, or at the first window of another kind. The wait below
            // then fails if that other window stays open.
            for (int i = 0; i < 10 && Window() is ScWndText; i++)
            {
                Click(run);
                run.Wait(1f);
            }
            Assert.True(run.game.WaitUntil(() => Window() == null, 10f));
        }

        // the player ends the day (from the bed, or a debug tool for several days)
        public static void End(GameRun run, int days)
        {
            Settle(run);
            // The day count is passed as a string, like every argument to run.Call.
            run.Call("ScEndOfDayManager.EndCurrentDay", days.ToString());
        }

        public static void Press(GameRun run, string action)
        {
            Settle(run);
            // Settle runs first so no window takes the hotkey. The press and release follow
            // without a frame between them.
            run.game.Execute("press " + action);
            run.game.Execute("release " + action);
        }

        // the summary of the day is open: closing it saves and starts the next day in the player's room
        public static void CloseSummaryToNextDay(GameRun run)
        {
            Assert.True(run.game.WaitUntil(() => Window() is ScWndEndOfDaySummary, 30f));
            // Closing the summary is what starts the next day. The wait below covers the save and
            // the room load.
            run.Call("ScUIManager.CloseWindow");
            Assert.True(run.game.WaitUntil(() => In("RoomYourRoom"), 60f));
            run.Wait(1f);
        }

        // a serialized field of a component (as the scene holds it)
        public static T Field<T>(object target, string name)
        {
            // Base types are walked one by one because GetField never returns a base class's
            // private field. DeclaredOnly makes the most derived declaration win.
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                var field = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
                // The cast throws if T does not match the field's type.
                if (field != null) return (T)field.GetValue(target);
            }
            // Thrown only when no class in the chain declares the field.
            throw new System.MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>
        /// Single fails on a missing or duplicated asset name.
        /// </summary>
        public static T Asset<T>(GameRun run, string name) where T : UnityEngine.ScriptableObject =>
            run.game.data.All<T>().Single(a => a.name == name);
    }

    // Time and the calendar, and ending the day.
    public class DayAndCalendarTests
    {
        static ScTime Time => ScGameManager.Instance.GetTimeManager();
        static ScCalendar Calendar => ScGameManager.Instance.GetCalendarManager();
        static float Energy => ScPlayerStats.Instance.GetStatValue(PlayerStat.Energy);

        [Fact]
        public void ClockRunsTheDateTurnsAtMidnightAndBedtimeSendsThePlayerToBed()
        {
            var run = Day.Start();
            // Time is kept in minutes from midnight: 360 is 6:00.
            Assert.Equal(360f, Time.GetTime()); // 6:00 AM
            run.Wait(30f); // 0.7 real minutes per game hour: 30 s are 42 game minutes; the clock shows quarter hours
            float now = Time.GetTime();
            // 360 + 42 = 402. The range also allows for frames lost to loading and waits.
            Assert.InRange(now, 390f, 405f);
            // The label is not zero-padded: 390 shows as "6:30" and 405 as "6:45".
            Assert.Equal((int)now / 60 + ":" + (int)now % 60, Day.Field<TMPro.TextMeshProUGUI>(Time, "clockText").text);

            // 1410 = 23 × 60 + 30.
            run.Call("ScTime.SetClock", "1410"); // 11:30 PM
            // The date turns at midnight, 30 game minutes after 11:30 PM.
            Assert.True(run.game.WaitUntil(() => Calendar.GetDate() == 2, 30f));
            Assert.True(Time.DayAlreadyPast());
            Assert.Equal(1, Calendar.GetDateInternal()); // the day played is day 1 until the player sleeps

            // 2:00 AM: Hermy sends the captain to bed, and the day ends with the late-night penalty
            Assert.True(run.game.WaitUntil(() => Day.Window() is ScWndText, 120f));
            // 120 minutes past the new midnight is 2:00 AM.
            Assert.Equal(120f, Time.GetTime());
            Day.Click(run);
            Assert.True(run.game.WaitUntil(() => Day.In("SummaryEndOfDay"), 30f));
            Day.CloseSummaryToNextDay(run);
            Assert.Equal(2, Calendar.GetDate()); // midnight turned it already: the end of the day adds none
            Assert.Equal(360f, Time.GetTime());
            Assert.Equal(75f, Energy); // 100 less the late-night penalty of 25
        }

        [Fact]
        public void ClockStopsWhileAWindowIsOpen()
        {
            var run = Day.Start();
            // Press settles first, so no open window swallows the hotkey.
            Day.Press(run, "HotKeys/BtnCalendar");
            Assert.IsType<ScWndCalendar>(Day.Window());
            float time = Time.GetTime();
            run.Wait(30f);
            // The equality is exact: not even a fraction of a minute passes while the window is
            // open.
            Assert.Equal(time, Time.GetTime());
        }

        [Fact]
        public void CalendarShowsBirthdaysArrivalsAndEventsUntilTheirDayHasPassed()
        {
            var run = Day.Start();
            // as navigation puts a planned arrival on the calendar
            Calendar.AddLocationArrivalToCalendar(Day.Asset<ScLocationData>(run, "location_1"), 3, 1);
            Day.Press(run, "HotKeys/BtnCalendar");
            var window = (ScWndCalendar)Day.Window();
            var days = window.GetComponentsInChildren<ScWndCalendarDay>();
            // One box for each day of the 28-day quarter.
            Assert.Equal(28, days.Length);
            // The date counts from 1 and the array from 0. The icon slots are 0 birthdays, 1
            // arrivals and 2 events, as the checks below use them.
            UnityEngine.UI.Image[] Icons(int date) => Day.Field<UnityEngine.UI.Image[]>(days[date - 1], "eventIcons");
            Assert.True(Icons(5)[0].gameObject.activeSelf);   // Hermy's birthday (npc_0, day 5)
            Assert.True(Icons(12)[0].gameObject.activeSelf);  // npc_1's
            Assert.False(Icons(6)[0].gameObject.activeSelf);
            Assert.True(Icons(3)[1].gameObject.activeSelf);   // the arrival
            Assert.True(Icons(20)[2].gameObject.activeSelf);  // the crew's friendship day (a social event, Event_FriendshipDay)

            // Day boxes are named from 0, so ScWndCalendarDay4 is day 5.
            run.Call("ScWndCalendarDay[ScWndCalendarDay4].SelectUI"); // the player moves onto day 5
            var details = window.GetComponent<ScWndCalendarDayDetails>();
            var texts = Day.Field<TMPro.TextMeshProUGUI[]>(details, "eventDescriptions");
            Assert.Equal("It's Hermy's birthday today!", texts[0].text);

            run.Call("ScUIManager.CloseWindow");
            run.Wait(1f);
            // Day 1 + 3 = day 4.
            Calendar.AdvanceDay(3, true); // day 4: the arrival has passed, birthdays stay for next year
            Day.Press(run, "HotKeys/BtnCalendar");
            Assert.IsType<ScWndCalendar>(Day.Window());
            Assert.False(Icons(3)[1].gameObject.activeSelf);
            Assert.True(Icons(5)[0].gameObject.activeSelf);
        }

        [Fact]
        public void DatesPastTheQuarterTurnIntoTheNextQuarterAndYear()
        {
            var run = Day.Start();
            // Each result is (date, quarter, year), counted from day 1 of quarter 1. 27 days on is
            // day 28, 28 days on turns the quarter, and 28 × 4 + 1 = 113 days on is day 2 of year
            // 2.
            Assert.Equal(new UnityEngine.Vector3Int(28, 1, 1), Calendar.GetFutureDate(27));
            Assert.Equal(new UnityEngine.Vector3Int(1, 2, 1), Calendar.GetFutureDate(28));
            Assert.Equal(new UnityEngine.Vector3Int(2, 1, 2), Calendar.GetFutureDate(28 * 4 + 1));
            // The 27 days left after day 1 of this quarter, plus 13, make 40.
            Assert.Equal(40, Calendar.GetDaysRemainingToFutureDate(13, 2)); // day 13 of the next quarter

            // Day 1 + 111 = day 112 of the year, which is day 28 of quarter 4.
            Calendar.AdvanceDay(28 * 4 - 1, true); // the last day of the year
            Assert.Equal((28, 4, 1), (Calendar.GetDate(), Calendar.GetQuarter(), Calendar.GetYear()));
            Calendar.AdvanceDay(1, true);
            Assert.Equal((1, 1, 2), (Calendar.GetDate(), Calendar.GetQuarter(), Calendar.GetYear()));
            Assert.Equal(System.DayOfWeek.Sunday, Calendar.GetDayOfWeek()); // every quarter starts on a Sunday
        }

        [Fact]
        public void BedAsksFirstThenEndsTheDayWhichIsSavedAndTheNextOneStarts()
        {
            var run = Day.Start();
            // Settling first makes the bed's question the only window open.
            Day.Settle(run);
            run.Call("ScNextDayTrigger.InteractPrimary");
            Assert.IsType<ScWndText>(Day.Window());
            Assert.True(Day.Read(run));
            run.Call("ScWndTextOption[0].ClickAction"); // the "No" box
            Assert.True(run.game.WaitUntil(() => Day.Window() == null, 5f));
            Assert.True(Day.In("RoomYourRoom"));
            // The "No" answer leaves the day running.
            Assert.False(ScGameManager.Instance.GetGameControllerStat(GameControllers.EndOfDay));

            Day.Settle(run);
            run.Call("ScNextDayTrigger.InteractPrimary");
            Assert.True(Day.Read(run));
            run.Call("ScWndTextOption[1].ClickAction"); // the "Yes" box
            // The flag is set by the click itself, before any scene change.
            Assert.True(ScGameManager.Instance.GetGameControllerStat(GameControllers.EndOfDay));
            Assert.True(run.game.WaitUntil(() => Day.In("SummaryEndOfDay"), 30f));
            Day.CloseSummaryToNextDay(run);

            Assert.Equal(2, Calendar.GetDate());
            Assert.Equal(360f, Time.GetTime());
            // Single also fails if the day left more than one save file.
            string file = Directory.GetFiles(Path.Combine(run.dataDir, "Saves"), "*.json").Single();
            // The match depends on the JSON's exact spacing after the colon.
            Assert.Contains("\"date\": 2", File.ReadAllText(file));
        }

        [Fact]
        public void EndOfDayRefillsEnergyLessItsPenaltiesOnce()
        {
            var run = Day.Start();
            // This leaves 10 energy and 60 health before the night.
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Energy, -90);
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Health, -40);
            ScPlayerStats.Instance.ExhaustedPenalty(); // passed out
            ScPlayerStats.Instance.LateNightPenalty(); // and up past bedtime
            Day.End(run, 1);
            Day.CloseSummaryToNextDay(run);
            Assert.Equal(25f, Energy); // 100 - 50 - 25
            // Health is refilled in full. Only energy carries penalties.
            Assert.Equal(100f, ScPlayerStats.Instance.GetStatValue(PlayerStat.Health));

            Day.End(run, 1);
            Day.CloseSummaryToNextDay(run);
            Assert.Equal(100f, Energy); // the penalties counted once
            Assert.Equal(3, Calendar.GetDate());
        }
    }
}
