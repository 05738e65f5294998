/// <summary>
/// Three player modes, with Standard as zero and the default.
/// </summary>
public enum PlayerMode
{
    Standard,
    Spa,
    Spaceboard
}
