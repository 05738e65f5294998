public enum NPCMode
{
    Standard
}
