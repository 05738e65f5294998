public enum BuildingUpgradeType
{
    AutoFeeder
}
