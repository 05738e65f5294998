/// <summary>
/// Eight tile map types; None is zero and so the default value.
/// </summary>
public enum TileMapType
{
    None,
    Floor,
    FloorSolid,
    Dig,
    Smooth,
    Rough,
    Grass,
    Water
}
