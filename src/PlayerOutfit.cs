/// <summary>
/// Two player outfits, None at zero and Spacesuit at one.
/// </summary>
public enum PlayerOutfit
{
    None,
    Spacesuit
}
