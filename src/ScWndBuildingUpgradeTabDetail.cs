/*
 * Displays a building's next upgrade with its name, category, description, credit cost and
 * required supplies, and performs the purchase. SetBuildingUpgradeDetails caches the building and
 * its next upgrade data, which PurchaseBuildingUpgrade later uses. The purchase checks every
 * supply and then the credits, and only when all checks pass does it consume the supplies, deduct
 * the credits, upgrade the building and close the window.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScWndBuildingUpgradeTabDetail : ScWindowBhvrTab
{
    [SerializeField] private GameObject largeFrame;
    [SerializeField] private Image largeImage;
    [SerializeField] private GameObject smallFrame;
    [SerializeField] private Image smallImage;
    [SerializeField] private TextMeshProUGUI upgradeName;
    [SerializeField] private TextMeshProUGUI upgradeCategoryText;
    [SerializeField] private TextMeshProUGUI upgradeDescript;
    [SerializeField] private TextMeshProUGUI upgradeCostText;
    [SerializeField] private ScItemBoxCompare[] upgradeSupplies;

    private ScItemAmount[] supplies;
    private ScBuilding buildingToUpgrade;
    private ScBuildingUpgradeData buildingUpgdData;

    public override void SetUpTabWindow()
    {
        base.SetUpTabWindow();
    }

    public void SetBuildingUpgradeDetails(ScBuilding building)
    {
        buildingToUpgrade = building;
        UpdateUpgdDetails(building.GetNextBuildingUpgrade());
    }

    private void UpdateUpgdDetails(ScBuildingUpgradeData buildUpgradeData)
    {
        buildingUpgdData = buildUpgradeData;

        Sprite icon = buildingUpgdData.GetUpgradeImage();
        // Sprites wider than 42 in their rect go to the large frame and others to the small one;
        // for example, a 64-wide icon uses the large frame and a 32-wide icon the small.
        if (icon.rect.width > 42)
        {
            largeImage.sprite = icon;
            smallFrame.SetActive(false);
            largeFrame.SetActive(true);
        }
        else
        {
            smallImage.sprite = icon;
            smallFrame.SetActive(true);
            largeFrame.SetActive(false);
        }
        upgradeName.text = buildingUpgdData.GetUpgradeName();
        upgradeCategoryText.text = buildingUpgdData.GetUpgradeCategory();
        upgradeDescript.text = buildingUpgdData.GetUpgradeDescription();
        upgradeCostText.text = buildingUpgdData.GetCreditsAmount().ToString();
        supplies = buildingUpgdData.GetSuppliesNeeded();
        // Each supply box shows the matching required supply, and boxes beyond the supply count
        // are disabled. Supplies beyond the box count are not displayed but are still checked on
        // purchase.
        for (int i=0; i<upgradeSupplies.Length; ++i)
        {
            if (supplies.Length > i)
            {
                upgradeSupplies[i].SetUpItemBoxCompare(supplies[i].GetItemData(), supplies[i].GetAmount(), null);
            }
            else
            {
                upgradeSupplies[i].DisableItemBox();
            }
        }
    }

    public override ScSelectableUI GetFirstSelectionTab()
    {
        return defaultFirstSelect;
    }

    public void PurchaseBuildingUpgrade()
    {
        // Check supplies
        ScItemAmount[] suppliesList = buildingUpgdData.GetSuppliesNeeded();
        int credits;
        // All checks run before anything is used, so a missing item or a lack of credits leaves
        // inventory and credits unchanged.
        for (int i=0; i<suppliesList.Length; ++i)
        {
            if (!suppliesList[i].HaveEnoughOfItemInInventory(null))
            {
                ScUIManager.Instance.CreateMessageBoxCommon(CommonMessages.no_materials);
                return;
            }
        }
        credits = buildingUpgdData.GetCreditsAmount();
        // Equal amounts pass: a cost of 50 with 50 credits proceeds and leaves 0.
        if (credits > ScPlayerStats.Instance.GetStatValue(PlayerStat.Credits))
        {
            ScUIManager.Instance.CreateMessageBoxCommon(CommonMessages.no_credits);
            return;
        }

        // Use supplies
        for (int i = 0; i < suppliesList.Length; ++i)
        {
            suppliesList[i].UseItem(null);
        }
        ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, -credits);
        buildingToUpgrade.UpgradeBuilding(buildingUpgdData);
        ScGameManager.Instance.GetUIManager().CloseWindow();
    }
}
