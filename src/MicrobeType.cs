/// <summary>
/// Five microbe types, with None as zero and so the default.
/// </summary>
public enum MicrobeType
{
    None,
    Good,
    Bad,
    Neutral,
    Wild
}
