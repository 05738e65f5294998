using UnityEngine;

/// <summary>
/// A group of items the player can discover on the map, day to day; the map manager keeps one save per group, keyed by its save id.
/// </summary>
[CreateAssetMenu(menuName = "STA/Map/New Discover Items Group")]
public class ScDiscoverItemsData : ScSaveIDData
{
    public override string GetSaveIDPrefix()
    {
        // The field is assigned as well as returned, so it holds the prefix once this has run.
        saveIDPrefix = "discover_";
        return saveIDPrefix;
    }
}
