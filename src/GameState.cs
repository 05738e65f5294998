/// <summary>
/// Three overall game states, with Normal as zero, the default.
/// </summary>
public enum GameState
{
    Normal,
    Cinematic,
    Event
}
