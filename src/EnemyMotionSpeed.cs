/// <summary>
/// Three enemy motion speeds, from walk at zero to charge.
/// </summary>
public enum EnemyMotionSpeed
{
    walk,
    run,
    charge
}
