/// <summary>
/// Two inventory filter values, with None as the zero default.
/// </summary>
public enum FilterInventory
{
    None,
    Museum
}
