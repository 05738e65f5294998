/// <summary>
/// Seven friendship levels ordered from OutlanderAfter at zero to Married.
/// </summary>
public enum NPCFriendshipLevel
{
    OutlanderAfter,
    Acquaintance,
    Friend,
    GoodFriend,
    BestFriend,
    Engaged,
    Married
}
