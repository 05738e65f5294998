/// <summary>
/// Three player states, with General as zero and the default.
/// </summary>
public enum PlayerState
{
    General,
    Resting,
    SitCaptain
}
