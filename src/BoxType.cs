/// <summary>
/// Nine text box kinds, with Info as the zero default.
/// </summary>
public enum BoxType
{
    Info,
    Dialogue,
    Reward,
    RewardMicrobe,
    Notification,
    Message,
    CineCenter,
    CineLower,
    Letter
}
