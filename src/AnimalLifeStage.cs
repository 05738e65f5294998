/// <summary>
/// Five animal life stages, with None as the zero default.
/// </summary>
public enum AnimalLifeStage
{
    None,
    Egg,
    Baby,
    Teen,
    Adult
}
