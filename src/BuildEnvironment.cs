/// <summary>
/// Three build environment values; Both is the last, with value two.
/// </summary>
public enum BuildEnvironment
{
    Indoor,
    Outdoor,
    Both
}
