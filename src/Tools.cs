/// <summary>
/// Five tools plus None, which is zero and so the default.
/// </summary>
public enum Tools
{
    None,
    Shovel,
    LaserGun,
    WateringPack,
    RestorationRay,
    MicrobeDetector
}
