/// <summary>
/// Two space backgrounds; Orbit is zero and so the default value.
/// </summary>
public enum SpaceBackground
{
    Orbit,
    Warp
}
