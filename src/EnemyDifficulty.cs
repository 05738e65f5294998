/// <summary>
/// Three enemy difficulty grades, with Easy first at value zero.
/// </summary>
public enum EnemyDifficulty
{
    Easy,
    Hard,
    Specialty
}
