public enum StoreDepartments
{
    Upgrades,
    Customization
}
