/// <summary>
/// Four gift reactions ordered from dislike at zero to love.
/// </summary>
public enum GiftLevel
{
    GiftDislike,
    GiftNeutral,
    GiftLike,
    GiftLove
}
