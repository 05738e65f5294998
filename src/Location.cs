/// <summary>
/// Twelve location values, with the lower-case space first at zero.
/// </summary>
public enum Location
{
    space,
    greyPlanet,
    utopia,
    desertPlanet,
    icePlanet,
    lavaPlanet,
    oceanPlanet,
    puffyPlanet,
    Ship,
    somewhere,
    Hermitage,
    OutWoods
}
