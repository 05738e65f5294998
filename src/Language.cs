/// <summary>
/// Languages, holding only English, whose value is zero.
/// </summary>
public enum Language
{
    English
}
