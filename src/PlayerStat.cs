/// <summary>
/// Fourteen player stat kinds, with Credits first at value zero.
/// </summary>
public enum PlayerStat
{
    Credits,
    Energy,
    Health,
    Water,
    Fuel,
    Power,
    PowerNeeded,
    AnimalFeed,
    MicrobePower,
    CaptainXP,
    Crew,
    Ship,
    Production,
    Microbes
}
