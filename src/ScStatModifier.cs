/// <summary>
/// Holds a single integer bonus set at construction and changeable through its property.
/// </summary>
public class ScStatModifier
{
    public int StatBonusValue { get; set; }

    public ScStatModifier(int statBonusValue)
    {
        StatBonusValue = statBonusValue;
    }
}
