/// <summary>
/// NPC modes, holding only Standard, whose value is zero.
/// </summary>
public enum NPCMode
{
    Standard
}
