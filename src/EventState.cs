/// <summary>
/// Five event phases in order, with Inactive as zero and the default.
/// </summary>
public enum EventState
{
    Inactive,
    Pre,
    Available,
    Active,
    Post
}
