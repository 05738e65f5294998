/// <summary>
/// Six occupant kinds; Nothing is zero, so an unset value reads Nothing.
/// </summary>
public enum TileOccupiedBy
{
    Nothing,
    BuildingObj,
    EnvironmentObj,
    Door,
    Animal,
    Enemy
}
