/// <summary>
/// Four hot key control values, with GameState first at zero.
/// </summary>
public enum HotKeyControls
{
    GameState,
    OverlayActive,
    Rebinding,
    WindowBhvr
}
