/// <summary>
/// Three build surfaces; None is zero, the default for fields.
/// </summary>
public enum BuildSurface
{
    None,
    Floor,
    Wall
}
