/// <summary>
/// Thirteen player actions, with None as zero and so the default.
/// </summary>
public enum PlayerActions
{
    None,
    Eat,
    PickUp,
    PutInto,
    PassOut,
    PassOutWarning,
    UseLaser,
    UseMicrobe,
    UseRestoration,
    UseShovel,
    UseWater,
    UseWaterFail,
    UseWaterRefill
}
