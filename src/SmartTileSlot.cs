/// <summary>
/// Three slot options; EITHER is zero and so the default value.
/// </summary>
public enum SmartTileSlot
{
    EITHER,
    ACTIVE,
    NOTACTIVE
}
