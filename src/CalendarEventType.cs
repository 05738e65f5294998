/// <summary>
/// Four calendar event kinds, with Birthday first at value zero.
/// </summary>
public enum CalendarEventType
{
    Birthday,
    Location,
    Event,
    Custom
}
