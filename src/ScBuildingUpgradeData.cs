/*
 * Asset describing one building upgrade: its preview image, type, required materials and credit
 * cost. Its display texts come from localization.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Buildings/Building Upgrade/New Build Upgrade")]
public class ScBuildingUpgradeData : ScSaveIDData
{
    [SerializeField] Sprite previewImage = null;
    [SerializeField] BuildingUpgradeType upgradeType;
    [SerializeField] ScItemAmount[] upgradeMaterials = null;
    [SerializeField] int creditAmount = 0;

    /// <summary>
    /// Stays null until BuildText runs; the name, category, description and response getters read
    /// it, so BuildText must be called first.
    /// </summary>
    ScUpgradeText buildingUpgdText = null;

    public BuildingUpgradeType GetBuildingUpgradeType()
    {
        return upgradeType;
    }

    public Sprite GetUpgradeImage()
    {
        return previewImage;
    }

    public string GetUpgradeName()
    {
        return buildingUpgdText.UpgradeName;
    }

    public string GetUpgradeCategory()
    {
        return buildingUpgdText.UpgradeCategory;
    }

    public string GetUpgradeDescription()
    {
        return buildingUpgdText.UpgradeDescription;
    }

    public ScGeneralText GetPurchaseResponse()
    {
        return buildingUpgdText.PurchaseResponse;
    }

    public ScItemAmount[] GetSuppliesNeeded()
    {
        return upgradeMaterials;
    }

    public int GetCreditsAmount()
    {
        return creditAmount;
    }

    public override string GetSaveIDPrefix()
    {
        // Sets the prefix field as well as returning it, so the field holds the value after the
        // first call.
        saveIDPrefix = "upgdBuilding_";
        return saveIDPrefix;
    }

    public void BuildText()
    {
        // Looks up the localized upgrade texts by this asset's saveID.
        buildingUpgdText = ScLocalizationManager.Instance.GetUpgradeText(saveID);
    }
}
