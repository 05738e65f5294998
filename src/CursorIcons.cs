/// <summary>
/// Seven cursor icon kinds, with Arrow first as the zero default.
/// </summary>
public enum CursorIcons
{
    Arrow,
    Hand,
    Register,
    Talk,
    Craft,
    Kitchen,
    Blank
}
