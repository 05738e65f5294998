/*
 * JSON-deserializable bundle of localized text for one item, keyed by ItemKey and holding its
 * name, description, category and info boxes.
 */
using Newtonsoft.Json;

[System.Serializable]
public class ScItemText
{
    public string ItemKey { get; set; }
    public string ItemName { get; set; }
    public string ItemDescription { get; set; }
    public string ItemCategory { get; set; }
    public ScGeneralText[] ItemInfoBoxes { get; set; }

    [JsonConstructor]
    public ScItemText(string slug, string name, string descript, string category, ScGeneralText[] infoText)
    {
        ItemKey = slug;
        ItemName = name;
        ItemDescription = descript;
        ItemCategory = category;
        ItemInfoBoxes = infoText;
    }
}
