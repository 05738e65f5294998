/// <summary>
/// Five quest states, with None as zero and so the default.
/// </summary>
public enum QuestState
{
    None,
    Available,
    Active,
    Completed,
    Closed
}
