/// <summary>
/// Decoration types, holding only None, which has the value zero.
/// </summary>
public enum DecorationType
{
    None
}
