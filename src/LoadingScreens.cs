/// <summary>
/// Ten loading screen kinds; ScCinematicData picks one to start a cine.
/// </summary>
public enum LoadingScreens
{
    QuickLoad,
    ElevatorDown,
    ElevatorUp,
    ShuttleIn,
    ShuttleOut,
    ShuttleExplore,
    NewDay,
    PassOut,
    WhiteLoad,
    HoloSim
}
