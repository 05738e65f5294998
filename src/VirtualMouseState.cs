/// <summary>
/// Three virtual mouse states; FollowPlayer is zero and so the default.
/// </summary>
public enum VirtualMouseState
{
    FollowPlayer,
    Free,
    Build
}
