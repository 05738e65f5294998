/*
 * Fills a date-change screen with the current day, quarter and weekday and with the day before,
 * stepping back across quarter and year boundaries.
 */
using TMPro;
using UnityEngine;

public class ScNewDate : MonoBehaviour
{
	[SerializeField] TextMeshProUGUI quarterDate;
	[SerializeField] TextMeshProUGUI dayDate;
	[SerializeField] TextMeshProUGUI quarterDateOld;
	[SerializeField] TextMeshProUGUI dayDateOld;
	[SerializeField] TextMeshProUGUI dowText;

	ScCalendar calendar;

    private void Start()
    {
        calendar = ScGameManager.Instance.GetCalendarManager();
        int date = calendar.GetDate();
        
        dowText.text = calendar.GetDayOfWeekString();
        quarterDate.text = calendar.GetQuarter().ToString("00");

        dayDate.text = date.ToString("00");

        // Defaults to the current quarter; only a day-1 date changes it below.
        quarterDateOld.text = calendar.GetQuarter().ToString("00");
        
        // Example: day 1 of quarter 1 in year 3 shows the old date as day daysInQuarter of quarter
        // quartersInYear. Day 1 of year 1 has no earlier day, so both old fields show 01.
        if (date == 1)
        {
            int oldQuarter = calendar.GetQuarter() - 1;
            if (oldQuarter == 0) // New Year
            {
                if (calendar.GetYear() == 1) // Day 1 of the first year
                {
                    dayDateOld.text = "01";
                    quarterDateOld.text = "01";
                }
                else
                {
                    dayDateOld.text = calendar.daysInQuarter.ToString();
                    quarterDateOld.text = calendar.quartersInYear.ToString();
                }
            }
            else
            {
                dayDateOld.text = calendar.daysInQuarter.ToString();
                quarterDateOld.text = oldQuarter.ToString("00");
            }
        }
        else
        {
            dayDateOld.text = (date - 1).ToString("00");
        }
    }
}
