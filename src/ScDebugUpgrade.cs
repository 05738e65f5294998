/*
 * Drives one debug row for a store upgrade. SetUpDebugUpgrade must run first: it caches the
 * upgrade and store managers, takes the upgrade from the store item, fills the image and name,
 * then sets the buttons. Each action method fetches the current saves from the managers, changes
 * state through them, and calls SetStoreButtons so the shown buttons match the new state.
 */
using Shared.Store;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Debug tool to unlock and purchase upgrades and see the progress bar.
/// </summary>
public class ScDebugUpgrade : MonoBehaviour
{
    [SerializeField] private Image upgradeImage;
    [SerializeField] private TextMeshProUGUI upgradeName;

    [SerializeField] private ScSelectableUI btnAddToStore;
    [SerializeField] private ScSelectableUI btnPurchase;
    [SerializeField] private ScSelectableUI btnConstruction;

    private ScUpgradeData upgradeData;
    private ScStoreItemData storeItemData;
    private ScUpgradeManager upgradeManager;
    private ScStoreManager storeManager;

    /// <summary>
    /// Fills every field the action methods read; calling them before this leaves the managers and
    /// data null.
    /// </summary>
    public void SetUpDebugUpgrade(ScStoreItemData storeUpgrade)
    {
        upgradeManager = ScGameManager.Instance.GetUpgradeManager();
        storeManager = ScGameManager.Instance.GetStoreManager();

        storeItemData = storeUpgrade;
        upgradeData = storeUpgrade.upgradeForSale;

        upgradeImage.sprite = upgradeData.GetUpgradeImage();
        upgradeName.text = upgradeData.GetUpgradeName();

        ScUpgradeSave upSave = upgradeManager.GetUpgradeSave(upgradeData);
        ScStoreItemSave storeSave = storeManager.GetStoreItemSave(storeItemData);
        SetStoreButtons(upSave, storeSave);
    }

    /// <summary>
    /// Available shows only Purchase; unavailable with a positive buy count shows Purchase and Add
    /// To Store; otherwise both hide and Construction shows only while the upgrade save is in
    /// construction. For example, unavailable with AmountCanBuy of 2 shows Purchase and Add To
    /// Store.
    /// </summary>
    public void SetStoreButtons(ScUpgradeSave upgradeSave, ScStoreItemSave storeItemSave)
    {
        bool isAvailable = storeItemSave.IsStoreItemAvailable();
        int amountCanBuy = storeItemSave.AmountCanBuy();
        if (isAvailable)
        {
            btnPurchase.gameObject.SetActive(true);
            btnAddToStore.gameObject.SetActive(false);
            btnConstruction.gameObject.SetActive(false);
        }
        else
        {
            if (amountCanBuy > 0)
            {
                btnPurchase.gameObject.SetActive(true);
                btnAddToStore.gameObject.SetActive(true);
                btnConstruction.gameObject.SetActive(false);
            }
            else
            {
                btnPurchase.gameObject.SetActive(false);
                btnAddToStore.gameObject.SetActive(false);
                if (upgradeSave.InConstruction())
                {
                    btnConstruction.gameObject.SetActive(true);
                }
                else
                {
                    btnConstruction.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Makes the store item available through the store manager, using the data held on its save,
    /// then refreshes the buttons.
    /// </summary>
    public void UnlockUpgrade()
    {
        ScUpgradeSave prevSave = upgradeManager.GetUpgradeSave(upgradeData);
        ScStoreItemSave prevStoreSave = storeManager.GetStoreItemSave(storeItemData);
        storeManager.StoreItemNowAvailable(prevStoreSave.storeItemData);
        SetStoreButtons(prevSave, prevStoreSave);
        Debug.Log("Upgrade unlocked: " + upgradeData.GetUpgradeName());
    }

    /// <summary>
    /// Buys one unit through the store manager, then refreshes with a save fetched before the
    /// purchase.
    /// </summary>
    public void PurchaseUpgrade()
    {
        ScUpgradeSave prevSave = upgradeManager.GetUpgradeSave(upgradeData);
        ScStoreItemSave prevStoreSave = storeManager.GetStoreItemSave(storeItemData);
        ScUpgradeSave newSave = upgradeManager.GetUpgradeSave(upgradeData);
        storeManager.BuyStoreItem(prevStoreSave, 1);
        SetStoreButtons(newSave, prevStoreSave);
        Debug.Log("Upgrade purchased: " + upgradeData.GetUpgradeName());
    }

    /// <summary>
    /// Passes the save's remaining construction days to AddConstructionDay, then calls
    /// RemoveCompletedConsruction; the buttons refresh from the same save objects fetched before
    /// both calls.
    /// </summary>
    public void FinishConstructionOnUpgrade()
    {
        ScUpgradeSave prevSave = upgradeManager.GetUpgradeSave(upgradeData);
        ScStoreItemSave prevStoreSave = storeManager.GetStoreItemSave(storeItemData);
        int daysLeft = prevSave.GetDaysLeftInConstruction();
        upgradeManager.AddConstructionDay(prevSave, daysLeft);
        upgradeManager.RemoveCompletedConsruction();
        SetStoreButtons(prevSave, prevStoreSave);
        Debug.Log("Upgrade construction finished on: " + upgradeData.GetUpgradeName());
    }

}
