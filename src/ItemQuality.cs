/// <summary>
/// Two item quality levels, Normal at zero and Super above it.
/// </summary>
public enum ItemQuality
{
    Normal,
    Super
}
