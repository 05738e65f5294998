/// <summary>
/// Five expression icons; None is zero, the default value.
/// </summary>
public enum ExpressionIcons
{
    None,
    Alert,
    Heart,
    Sickly,
    Hungry
}
