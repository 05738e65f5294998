/// <summary>
/// Two mouse sound kinds, click at zero and rollover at one.
/// </summary>
public enum MouseSounds
{
    Click,
    Rollover
}
