/// <summary>
/// Three crafting kinds; Kitchen is zero, the default value.
/// </summary>
public enum CraftType
{
    Kitchen,
    Machine,
    Decoration
}
