/*
 * Shows one store item or upgrade, lets the player pick a quantity, and carries the purchase
 * through confirmation. SetStoreItem derives the unit price from the base price and the parent
 * window's markup, and resets the quantity to 1. The quantity wraps within 1 to 100 and is capped
 * by the amount still purchasable. ConfirmPurchase opens a message box and subscribes BuyStoreItem
 * to the option event. After a purchase, list mode subscribes ReturnToList to the overlay-closed
 * event, while single-item mode flags the window to close on the next selection request. OnDisable
 * drops any subscription still held.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndStoreBuyTabItem : ScWindowBhvrTab
{
    [SerializeField] private ScWndStoreBuy wndStoreBuy;

    [SerializeField] private Image ownerSprite;
    [SerializeField] private Image itemSprite;
    [SerializeField] private TextMeshProUGUI creditTotal;
    [SerializeField] private TextMeshProUGUI amountToBuyText;
    [SerializeField] private TextMeshProUGUI purchaseBundleText;
    [SerializeField] private GameObject purchaseBundleObj;
    [SerializeField] private GameObject increaseAmtBtn;
    [SerializeField] private GameObject decreaseAmtBtn;
    [SerializeField] private GameObject btnBack;

    [SerializeField] private ScWndStoreItemDetails storeItemDetails;

    private ScStoreItemSave storeItem;
    /// <summary>
    /// Filled from AmountCanBuy. A value of exactly 1 hides both amount buttons.
    /// </summary>
    private int amountLeftCanPurchase = -1;
    private ScStoreItemObj storeObj;

    private int amountToBuy;
    /// <summary>
    /// Unit price after markup. The total shown is this value times amountToBuy.
    /// </summary>
    private int buyValue;

    /// <summary>
    /// SetStoreItem sets only one of these two. BuyStoreItem uses a null itemToBuy to choose the
    /// upgrade path.
    /// </summary>
    private ScItemData itemToBuy;
    private ScUpgradeData upgradeToBuy;

    /// <summary>
    /// Set by single-item purchases and consumed in GetFirstSelectionTab.
    /// </summary>
    private bool closeAfterOverlay;
    private bool subscribeOptions;
    private bool subscribeOverlayClosed;

    /// <summary>
    /// The flags record live subscriptions, so disabling the tab mid-flow removes only the handlers
    /// actually added.
    /// </summary>
    private void OnDisable()
    {
        if (subscribeOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= BuyStoreItem;
            subscribeOptions = false;
        }

        if (subscribeOverlayClosed)
        {
            ScUIManager.Instance.WindowOverlayClosedListeners -= ReturnToList;
            subscribeOverlayClosed = false;
        }
    }

    public override void ResetTabWindow()
    {
        closeAfterOverlay = false;

        ownerSprite.sprite = wndStoreBuy.GetStoreOwner();
        btnBack.SetActive(wndStoreBuy.UseList());

        base.ResetTabWindow();
    }

    public override ScSelectableUI GetFirstSelectionTab()
    {
        if (closeAfterOverlay)
        {
            // The flag is cleared first, so the window closes only once after a single-item
            // purchase.
            closeAfterOverlay = false;
            ScUIManager.Instance.CloseWindow();
        }

        return defaultFirstSelect;
    }

    public void SetStoreItem(ScStoreItemSave item)
    {
        float markup = wndStoreBuy.GetMarkup();

        itemToBuy = null;
        upgradeToBuy = null;
        storeItem = item;
        storeObj = wndStoreBuy.GetStoreItemObj();
        amountLeftCanPurchase = storeItem.AmountCanBuy();

        if (item.storeItemData.ignoreMarkup)
        {
            // With ignoreMarkup the base price is used as is. Otherwise, for example, a base of 50
            // with markup 1.2 gives 60.
            markup = 1f;
        }
        SetAmountButtons();

        if (storeItem.storeItemData.storeDepartment == StoreDepartments.Upgrades)
        {
            upgradeToBuy = storeItem.storeItemData.upgradeForSale;
            itemSprite.sprite = upgradeToBuy.GetUpgradeImage();
            buyValue = Mathf.RoundToInt(upgradeToBuy.GetCreditsAmount() * markup);
            storeItemDetails.SetUpgradeItemDetails(upgradeToBuy, buyValue);
            purchaseBundleObj.SetActive(false);
        }
        else
        {
            itemToBuy = storeItem.storeItemData.itemForSale;
            itemSprite.sprite = itemToBuy.itemSprite;

            // The bundle badge appears only when one purchase gives more than one unit.
            if (itemToBuy.purchaseBundleAmt > 1)
            {
                purchaseBundleText.text = "x" + itemToBuy.purchaseBundleAmt;
            }

            purchaseBundleObj.SetActive(itemToBuy.purchaseBundleAmt > 1);

            buyValue = Mathf.RoundToInt(itemToBuy.GetBuyAmt() * markup);
            storeItemDetails.SetItemDetails(itemToBuy, buyValue);
        }

        amountToBuy = 1;
        UpdateTotals();
    }

    public void SetAmountButtons()
    {
        if (amountLeftCanPurchase == 1)
        {
            increaseAmtBtn.SetActive(false);
            decreaseAmtBtn.SetActive(false);
        }
        else
        {
            increaseAmtBtn.SetActive(true);
            decreaseAmtBtn.SetActive(true);
        }
    }

    public override void HoldBtn(int index)
    {
        // Index 0 maps to decrease and 1 to increase, and each acts only while its button is
        // visible.
        switch (index)
        {
            case 0:
                if (decreaseAmtBtn.activeSelf)
                    DecreaseAmountToBuy();
                break;

            case 1:
                if (increaseAmtBtn.activeSelf)
                    IncreaseAmountToBuy();
                break;
        }
    }

    public void IncreaseAmountToBuy()
    {
        amountToBuy++;
        // The cap is checked first. With 5 left, 5 stays 5. With a larger limit, 100 wraps to 1.
        if (amountToBuy > amountLeftCanPurchase)
        {
            amountToBuy = amountLeftCanPurchase;
        }
        else if (amountToBuy > 100)
        {
            amountToBuy = 1;
        }

        UpdateTotals();
    }

    public void DecreaseAmountToBuy()
    {
        amountToBuy--;
        // Going below 1 wraps to 100, or to the purchasable limit when that is lower. With 7 left,
        // 1 goes to 7.
        if (amountToBuy == 0)
        {
            amountToBuy = 100;
            if (amountToBuy > amountLeftCanPurchase)
            {
                amountToBuy = amountLeftCanPurchase;
            }
        }

        UpdateTotals();
    }

    private void UpdateTotals()
    {
        amountToBuyText.text = amountToBuy.ToString();
        // For example, 3 units at 60 credits shows 180.
        creditTotal.text = (amountToBuy * buyValue).ToString();
    }

    public void ConfirmPurchase()
    {
        ScUIManager.Instance.CreateMessageBoxCommon(CommonMessages.confirm_purchase);
        ScUIManager.Instance.OptionSelectedListeners += BuyStoreItem;
        subscribeOptions = true;
    }

    public void BuyStoreItem(int optionSelected)
    {
        // Unsubscribing first means one answer is handled only once.
        ScUIManager.Instance.OptionSelectedListeners -= BuyStoreItem;
        subscribeOptions = false;

        // Only option 2 leads to a purchase. Any other answer just leaves the tab as it is.
        if (optionSelected == 2)
        {
            float credits = ScPlayerStats.Instance.GetStatValue(PlayerStat.Credits);
            int creditsNeededToBuy = buyValue * amountToBuy;

            if (credits >= creditsNeededToBuy)
            {
                if (itemToBuy != null)
                {
                    BuyItem(creditsNeededToBuy);
                }
                else
                {
                    BuyUpgrade(creditsNeededToBuy);
                }
            }
            else
            {
                ScUIManager.Instance.CreateMessageBoxCommon(CommonMessages.no_credits);
            }
        }
    }

    public void BuyItem(int creditsNeededToBuy)
    {
        // Inventory quantity is counted in units. With a bundle of 5 and 3 bought, 15 units are
        // added, while the store manager below records 3.
        int amountToAdd = amountToBuy * itemToBuy.purchaseBundleAmt;
        // The first call passes false and its result decides whether to go ahead. Only then are
        // credits deducted and the call repeated with true.
        if (ScInventoryManager.Instance.AddItemToInventory(itemToBuy, amountToAdd, TrackAction.Purchased, false))
        {
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, -creditsNeededToBuy);
            ScInventoryManager.Instance.AddItemToInventory(itemToBuy, amountToAdd, TrackAction.Purchased, true);
            wndStoreBuy.GetStoreManager().BuyStoreItem(storeItem, amountToBuy);

            if (storeObj != null)
            {
                storeObj.StoreItemPurchased();
            }

            // In list mode, closing the result overlay returns to the list. In single-item mode,
            // the next selection request closes the window.
            if (wndStoreBuy.UseList())
            {
                ScUIManager.Instance.WindowOverlayClosedListeners += ReturnToList;
                subscribeOverlayClosed = true;
            }
            else
            {
                closeAfterOverlay = true;
            }
        }
        else
        {
            ScUIManager.Instance.CreateMessageBoxCommon(CommonMessages.full_inventory);
        }
    }

    public void BuyUpgrade(int creditsNeededToBuy)
    {
        // Upgrades skip the inventory step, so credits are deducted as soon as the total is
        // affordable.
        ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, -creditsNeededToBuy);
        wndStoreBuy.GetStoreManager().BuyStoreItem(storeItem, amountToBuy);

        if (storeObj != null)
        {
            storeObj.StoreItemPurchased();
        }

        if (wndStoreBuy.UseList())
        {
            ScUIManager.Instance.WindowOverlayClosedListeners += ReturnToList;
            subscribeOverlayClosed = true;
        }
        else
        {
            closeAfterOverlay = true;
        }
    }

    public void ReturnToList()
    {
        // Unsubscribes before switching, so each purchase returns to the list only once.
        ScUIManager.Instance.WindowOverlayClosedListeners -= ReturnToList;
        subscribeOverlayClosed = false;
        wndStoreBuy.OpenStoreTabList();
    }
}
