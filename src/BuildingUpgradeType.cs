/// <summary>
/// A single building upgrade type, AutoFeeder, with the value zero.
/// </summary>
public enum BuildingUpgradeType
{
    AutoFeeder
}
