/// <summary>
/// Two ambient states, choosing between day only and night only.
/// </summary>
public enum AmbientState
{
    DayOnly,
    NightOnly
}
