/// <summary>
/// The four builds the game can be played as, development through demo.
/// </summary>
public enum BuildType
{
    Dev,
    Beta,
    Production,
    Demo
}
