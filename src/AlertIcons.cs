/// <summary>
/// Two alert icon kinds, numbered zero and one in order.
/// </summary>
public enum AlertIcons
{
    Power,
    QuestBtn
}
