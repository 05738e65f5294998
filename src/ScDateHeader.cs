using TMPro;
using UnityEngine;

/// <summary>
/// Shows a date: day of the week, date, quarter and year.
/// </summary>
public class ScDateHeader : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI dayOfWeekText;
    [SerializeField] private TextMeshProUGUI dateText;
    [SerializeField] private TextMeshProUGUI quarterText;
    [SerializeField] private TextMeshProUGUI yearText;

    /// <summary>
    /// The day being played (before midnight has advanced the calendar).
    /// </summary>
    public void UpdateDateTodayInternal()
    {
        ScCalendar calendar = ScGameManager.Instance.GetCalendarManager();
        SetDate(calendar.GetDayOfWeekInternal(), calendar.GetDateInternal(), calendar.GetQuarterInternal(), calendar.GetYearInternal());
    }

    /// <summary>
    /// The day that is ending: the calendar only advances after the summary.
    /// </summary>
    public void UpdateDateEODSummary()
    {
        UpdateDateTodayInternal();
    }

    public void UpdateDateFromSave(ScCalendarSave calendarSave)
    {
        int date = calendarSave.GetDate();
        // Date 1 gives (1+6)%7 = 0, Sunday; date 2 gives Monday, and date 8 is Sunday again. This
        // must stay in line with the calendar's own rule.
        System.DayOfWeek dayOfWeek = (System.DayOfWeek)((date + 6) % 7); // as ScCalendar.UpdateDate works it out
        SetDate(dayOfWeek, date, calendarSave.GetQuarter(), calendarSave.GetYear());
    }

    private void SetDate(System.DayOfWeek dayOfWeek, int date, int quarter, int year)
    {
        dayOfWeekText.text = ScGameManager.Instance.GetCalendarManager().GetDayOfWeekString(dayOfWeek);
        // Two digits, so 5 shows as "05".
        dateText.text = date.ToString("00");
        quarterText.text = quarter.ToString("00");
        yearText.text = year.ToString();
    }
}
