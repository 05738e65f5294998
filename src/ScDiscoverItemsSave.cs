using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// A day-to-day discover group: what has been discovered in it since the group was last regenerated.
/// </summary>
[System.Serializable]
public class ScDiscoverItemsSave
{
    private List<string> itemsDiscovered = new List<string>();

    /// <summary>
    /// Not written to the save; after loading it stays null until SetDiscoveryItemsDataReference
    /// restores it.
    /// </summary>
    [System.NonSerialized]
    public ScDiscoverItemsData discoverItemsData;

    /// <summary>
    /// Used by Json.NET when loading; the data reference is filled in afterwards.
    /// </summary>
    [JsonConstructor]
    private ScDiscoverItemsSave() { }

    public ScDiscoverItemsSave(ScDiscoverItemsData discoverData)
    {
        discoverItemsData = discoverData;
    }

    public void SetDiscoveryItemsDataReference(ScDiscoverItemsData discoverData)
    {
        discoverItemsData = discoverData;
    }

    //A new day makes the whole group discoverable again.
    public void RegenerateDiscoverItems()
    {
        itemsDiscovered = new List<string>();
    }
}
