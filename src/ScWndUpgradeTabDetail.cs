/*
 * Detail tab for one upgrade, with its costs and purchase. SetUpTabWindow caches the managers, and
 * UpdateDetails loads an upgrade from a store item save. PurchaseExpansion acts on whatever
 * UpdateDetails loaded last. A purchase checks every material, then the credits, before spending
 * anything. It then records the store purchase and closes the window.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndUpgradeTabDetail : ScWindowBhvrTab
{
    [SerializeField] GameObject largeFrame;
    [SerializeField] Image largeImage;
    [SerializeField] GameObject smallFrame;
    [SerializeField] Image smallImage;
    [SerializeField] TextMeshProUGUI upgradeName, upgradeCategoryText, upgradeDescript, upgradeCostText;
    [SerializeField] ScItemBoxCompare[] upgradeSupplies;

    ScStoreItemSave storeItem;
    ScUpgradeData upgradeData;
    ScItemAmount[] supplies;
    ScUpgradeManager upgradeManager;
    ScStoreManager storeManager;

    public override void SetUpTabWindow()
    {
        upgradeManager = ScGameManager.Instance.GetUpgradeManager();
        storeManager = ScGameManager.Instance.GetStoreManager();
    }

    public void UpdateDetails(ScStoreItemSave storeItemSave)
    {
        storeItem = storeItemSave;
        upgradeData = storeItemSave.storeItemData.upgradeForSale;
        Sprite spriteToUse = upgradeData.GetUpgradeImage();
        // Sprites wider than 42 pixels go in the large frame. Example: width 64 is large, while 42
        // is small.
        if (spriteToUse.rect.width > 42)
        {
            largeImage.sprite = spriteToUse;
            smallFrame.SetActive(false);
            largeFrame.SetActive(true);
        }
        else
        {
            smallImage.sprite = spriteToUse;
            smallFrame.SetActive(true);
            largeFrame.SetActive(false);
        }
        upgradeName.text = upgradeData.GetUpgradeName();
        upgradeCategoryText.text = upgradeData.GetUpgradeCategory();
        upgradeDescript.text = upgradeData.GetUpgradeDescription();
        upgradeCostText.text = upgradeData.GetCreditsAmount().ToString();
        supplies = upgradeData.GetSuppliesNeeded();
        // The supply boxes are fixed. Box i shows supply i or is disabled, and supplies beyond the
        // box count are not shown. Example: four boxes and two supplies leave boxes 2 and 3
        // disabled.
        for (int i = 0; i < upgradeSupplies.Length; i++)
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

    public void PurchaseExpansion()
    {
        ScItemAmount[] supplyArray = upgradeData.GetSuppliesNeeded();
        // Any shortfall shows no_materials and returns before anything is consumed.
        for (int i = 0; i < supplyArray.Length; i++)
        {
            if (!supplyArray[i].HaveEnoughOfItemInInventory(null))
            {
                ScUIManager.Instance.CreateMessageBoxCommon(CommonMessages.no_materials);
                return;
            }
        }
        int creditAmount = upgradeData.GetCreditsAmount();
        // Only a cost above the balance fails; an equal balance is enough.
        if (creditAmount > ScPlayerStats.Instance.GetStatValue(PlayerStat.Credits))
        {
            ScUIManager.Instance.CreateMessageBoxCommon(CommonMessages.no_credits);
            return;
        }

        // Items are consumed only after both checks have passed.
        for (int i = 0; i < supplyArray.Length; i++)
        {
            supplyArray[i].UseItem(null);
        }

        ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, -creditAmount);
        storeManager.BuyStoreItem(storeItem, 1);
        ScGameManager.Instance.GetUIManager().CloseWindow();
    }
}
