public enum NPCCommentaryType
{
    Quest
}
