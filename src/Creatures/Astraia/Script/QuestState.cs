public enum QuestState
{
    Available,
    Active,
    Completed,
    Closed
}
