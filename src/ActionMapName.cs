/// <summary>
/// Three named input action maps, numbered from zero in declaration order.
/// </summary>
public enum ActionMapName
{
    Player,
    UI,
    HotKeys
}
