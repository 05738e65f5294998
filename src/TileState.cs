/// <summary>
/// Three tile edit states; NonEditable is zero and so the default.
/// </summary>
public enum TileState
{
    NonEditable,
    Editable,
    TempEditable
}
