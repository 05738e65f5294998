/// <summary>
/// NPC commentary types, holding only Quest, whose value is zero.
/// </summary>
public enum NPCCommentaryType
{
    Quest
}
