/// <summary>
/// Reasons passed to ScGameManager.TimeAndControls, as the cinematic director passes
/// CinematicPlaying.
/// </summary>
public enum GameControllers
{
    UiOpen,
    SceneIsLoading,
    PlayerInAction,
    CinematicPlaying,
    EndOfDay,
    MiniSequence,
    IntroFlow,
    InEvent,
    MoveMode,
    MiniGame,
    LiveSequence
}
