/*
 * Holds an upgrade's key, name, category, description and purchase response text. Newtonsoft
 * builds it through the marked constructor, matching JSON keys to parameter names such as slug and
 * descript.
 */
using Newtonsoft.Json;

[System.Serializable]
public class ScUpgradeText
{
    public string UpgradeKey { get; set; }
    public string UpgradeName { get; set; }
    public string UpgradeCategory { get; set; }
    public string UpgradeDescription { get; set; }
    public ScGeneralText PurchaseResponse { get; set; }

    [JsonConstructor]
    public ScUpgradeText(string slug, string name, string category, string descript, ScGeneralText purchaseResponse)
    {
        UpgradeKey = slug;
        UpgradeName = name;
        UpgradeCategory = category;
        UpgradeDescription = descript;
        PurchaseResponse = purchaseResponse;
    }
}
