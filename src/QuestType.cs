/// <summary>
/// Three quest types, with Story first at the value zero.
/// </summary>
public enum QuestType
{
    Story,
    Side,
    Timed
}
