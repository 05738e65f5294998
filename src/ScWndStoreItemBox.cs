/*
 * Shows one store entry in the buy list and reports hover and click back to the list tab and the
 * store window. UpdateDetails binds an item save and the list's markup, and it must run before the
 * other handlers because they use the references it stores. RefreshStoreItemBox re-reads only the
 * remaining stock and leaves price and labels as they were bound.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScWndStoreItemBox : ScSelectableUI
{
	public void UpdateDetails(ScStoreItemSave storeItemToSet, float markUpValue, ScWndStoreBuyTabList tabList, ScWndStoreBuy wndStore)
	{
		this.wndStoreBuy = wndStore;
		this.tabStoreList = tabList;
		this.storeItem = storeItemToSet;
		this.itemToBuy = this.storeItem.storeItemData.itemForSale;
		// Items flagged to ignore markup use a multiplier of 1. For example, a base amount of 40
		// at markup 1.25 gives 50, and 33 at 1.5 gives 49.5, which Mathf.RoundToInt rounds to the
		// even value 50.
		if (storeItemToSet.storeItemData.ignoreMarkup)
		{
			markUpValue = 1f;
		}
		this.buyAmount = Mathf.RoundToInt((float)this.itemToBuy.GetBuyAmt() * markUpValue);
		this.amountLeftToBuy = this.storeItem.AmountCanBuy();
		// Zero or negative remaining stock shows the sold-out overlay and disables the box.
		if (this.amountLeftToBuy <= 0)
		{
			this.SoldOutState(true);
		}
		else
		{
			this.SoldOutState(false);
		}
		this.itemSprite.sprite = this.itemToBuy.itemSprite;
		this.itemName.text = this.itemToBuy.itemName;
		this.itemType.text = this.itemToBuy.itemCategory;
		this.creditAmount.text = this.buyAmount.ToString();
		// The bundle label is shown only for bundles larger than one, for example "x3".
		if (this.itemToBuy.purchaseBundleAmt > 1)
		{
			this.purchaseBundleText.text = "x" + this.itemToBuy.purchaseBundleAmt.ToString();
		}
		this.purchaseBundleObj.SetActive(this.itemToBuy.purchaseBundleAmt > 1);
		this.newStoreItemIcon.SetActive(this.storeItem.IsNewItem());
		// A box shown with its new icon reports the item to the store window as seen.
		if (this.newStoreItemIcon.activeSelf)
		{
			this.wndStoreBuy.AddStoreItemFlagSeen(this.storeItem);
		}
		base.gameObject.SetActive(true);
	}

	public override void OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter(eventData);
		// Hovering fills the shared details panel with the marked-up price, not the base price.
		this.tabStoreList.UpdateDetailsPanel(this.itemToBuy, this.buyAmount);
	}

	public override void ClickAction()
	{
		// The box is remembered so focus can return to it after the single-item window closes.
		this.tabStoreList.SetLastSelectable(this);
		this.wndStoreBuy.OpenStoreItemSingle(this.storeItem);
	}

	public void RefreshStoreItemBox()
	{
		this.amountLeftToBuy = this.storeItem.AmountCanBuy();
		if (this.amountLeftToBuy <= 0)
		{
			this.SoldOutState(true);
		}
		else
		{
			this.SoldOutState(false);
		}
	}

	public void SoldOutState(bool soldOut)
	{
		if (soldOut)
		{
			this.SetDisabledState(true);
			this.soldOldOverlay.SetActive(true);
			return;
		}
		this.SetDisabledState(false);
		this.soldOldOverlay.SetActive(false);
	}

	public void DisableBox()
	{
		base.gameObject.SetActive(false);
	}

	[SerializeField]
	private Image itemSprite;

	[SerializeField]
	private TextMeshProUGUI itemName;

	[SerializeField]
	private TextMeshProUGUI itemType;

	[SerializeField]
	private TextMeshProUGUI creditAmount;

	[SerializeField]
	private TextMeshProUGUI purchaseBundleText;

	[SerializeField]
	private GameObject purchaseBundleObj;

	[SerializeField]
	private GameObject soldOldOverlay;

	[SerializeField]
	private GameObject newStoreItemIcon;

	[SerializeField]
	private RectTransform textPosRectTransform;

	private ScStoreItemSave storeItem;

	private ScItemData itemToBuy;

	private int amountLeftToBuy;

	private int buyAmount;

	private ScWndStoreBuyTabList tabStoreList;

	private ScWndStoreBuy wndStoreBuy;
}
