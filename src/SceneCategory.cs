/// <summary>
/// Six scene categories; declared order gives their values, with cine as zero.
/// </summary>
public enum SceneCategory
{
    cine,
    onShip,
    building,
    onSurface,
    storyPlanet,
    explorePlanet
}
