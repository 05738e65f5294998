/// <summary>
/// Three ways to consume an item, with Eat as zero.
/// </summary>
public enum ItemConsumeType
{
    Eat,
    Drink,
    Use
}
