/// <summary>
/// Eight surface textures; None is zero and so the default value.
/// </summary>
public enum SurfaceTexture
{
    None,
    Metal,
    Hard,
    Water,
    Grass,
    Sand,
    Snow,
    Ice
}
