/// <summary>
/// Four compass directions, clockwise from North, which is zero.
/// </summary>
public enum Direction
{
    North,
    East,
    South,
    West
}
