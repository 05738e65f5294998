/// <summary>
/// Three animal movement states; idle is zero, the default value.
/// </summary>
public enum AnimalState
{
    idle,
    wander,
    pushed
}
