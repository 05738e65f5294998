using UnityEngine;

[System.Serializable]
public class ScWalkDayCondition
{
    [SerializeField] private ScWalkDayData overrideWalkDay = default;

    [Header("DESTRUCTION DAY")]
    [SerializeField] private bool checkDestructionDay = default;
    [SerializeField] private bool destructionDay = default;

    [Header("DATE")]
    [SerializeField] private bool checkSpecificDate = default;
    [SerializeField] private Vector2Int specificQuarterDay = default;

    [Header("PLANET")]
    [SerializeField] private bool checkLocation = default;
    [SerializeField] private ScLocationData activeLocation = default;

    [Header("DAY OF WEEK")]
    [SerializeField] private bool checkDOW = default;
    [SerializeField] private System.DayOfWeek[] daysOfWeek = default;

    private ScEventManager eventManager;
    private ScCalendar calendar;
    private ScLocationManager locManager;

    public ScWalkDayData OverrideWalkDayData()
    {
        return overrideWalkDay;
    }

    // This function iterates through all of the conditions: day of the week, destruction day, planet etc.
    public ScWalkDayData WalkDayConditionsPassed()
    {
        // Check for a destruction day
        if (checkDestructionDay && destructionDay)
        {
            return overrideWalkDay;
        }

        // Set up managers only if needed
        if (checkSpecificDate || checkDOW)
        {
            if (calendar == null)
            {
                calendar = ScGameManager.Instance.GetCalendarManager();
            }
        }

        // Check for a specific date
        if (checkSpecificDate &&
            calendar.GetQuarterInternal() == specificQuarterDay.x && calendar.GetDateInternal() == specificQuarterDay.y)
        {
            return overrideWalkDay;
        }

        // Check for a specific planet
        if (checkLocation)
        {
            if (locManager == null)
            {
                locManager = ScGameManager.Instance.GetLocationManager();
            }

            if (activeLocation == locManager.GetCurLocationSave().locationData)
            {
                return overrideWalkDay;
            }
        }

        // Check for a specific day of the week
        if (checkDOW)
        {
            System.DayOfWeek curDow = calendar.GetDayOfWeekInternal();

            for (int i = 0; i < daysOfWeek.Length; i++)
            {
                if (daysOfWeek[i] == curDow)
                {
                    return overrideWalkDay;
                }
            }
        }

        // If nothing is found to be true then return null.
        return null;
    }
}
