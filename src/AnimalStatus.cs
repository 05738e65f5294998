/// <summary>
/// Three animal mood values, with Happy as the zero default.
/// </summary>
public enum AnimalStatus
{
    Happy,
    Sad,
    Stressed
}
