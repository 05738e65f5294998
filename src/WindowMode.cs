/// <summary>
/// Two window modes; WindowedMode is zero and so the default value.
/// </summary>
public enum WindowMode
{
    WindowedMode,
    FullScreenMode
}
