/// <summary>
/// Seven enemy states, with dead as zero and so the default.
/// </summary>
public enum EnemyState
{
    dead,
    idlePassive,
    alert,
    idle,
    wander,
    chase,
    attack
}
