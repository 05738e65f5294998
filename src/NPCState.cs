/// <summary>
/// Two NPC states, General at zero and Resting at one.
/// </summary>
public enum NPCState
{
    General,
    Resting
}
