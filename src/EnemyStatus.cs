/// <summary>
/// Two enemy statuses: inactive at zero, the default, and active.
/// </summary>
public enum EnemyStatus
{
    inactive,
    active
}
