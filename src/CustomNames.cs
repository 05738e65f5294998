/// <summary>
/// Seven nameable things, with None first at the value zero.
/// </summary>
public enum CustomNames
{
    None,
    Player,
    Ship,
    Cat,
    Xeno,
    Pod,
    Storage
}
