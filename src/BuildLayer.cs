/// <summary>
/// Three build layers, with Ground first at the value zero.
/// </summary>
public enum BuildLayer
{
    Ground,
    Object3D,
    ObjectFlat
}
