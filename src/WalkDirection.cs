/// <summary>
/// Two direction enums whose shared names differ in value: Up is 0 in one and 4 in the other.
/// </summary>
public enum WalkDirection
{
    Up,
    Right,
    Down,
    Left,
    UpRight,
    DownRight,
    DownLeft,
    UpLeft,
    NE,
    SW
}

public enum WalkDirectionDiag
{
    DownLeft,
    Left,
    UpLeft,
    Down,
    Up,
    DownRight,
    Right,
    UpRight
}
