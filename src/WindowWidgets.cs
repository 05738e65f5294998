/// <summary>
/// Four window widgets; notify is zero and so the default value.
/// </summary>
public enum WindowWidgets
{
    notify,
    notifyQuest,
    notifyLocation,
    saver
}
