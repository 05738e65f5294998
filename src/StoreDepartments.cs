/// <summary>
/// Store departments; None is zero, so an unset value reads None.
/// </summary>
public enum StoreDepartments
{
    None,
    Upgrades,
    Customization
}
