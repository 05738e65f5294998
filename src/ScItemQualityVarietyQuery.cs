/// <summary>
/// Which quality and variety an item of a group must have to count; a check that is not required lets every item of the group through.
/// </summary>
[System.Serializable]
public class ScItemQualityVarietyQuery
{
    public bool qualityRequired;
    public ItemQuality quality;
    public bool varietyRequired;
    /// <summary>
    /// variety is ignored unless varietyRequired is set, and quality is ignored unless
    /// qualityRequired is set.
    /// </summary>
    public int variety;
}
