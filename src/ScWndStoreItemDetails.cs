/*
 * Fills the store details panel from an item or an upgrade, or clears it. For items, each stat
 * icon shows only when it applies: credits when the price is not negative, energy and health when
 * nonzero, power and indoor or outdoor icons only for buildables, and the microbe type only for
 * microbes. ClearDetails blanks the names and hides the icons, but leaves the amount texts as they
 * were.
 */
using TMPro;
using UnityEngine;

public class ScWndStoreItemDetails : MonoBehaviour
{
	public void SetItemDetails(ScItemData itemData, int buyAmt)
	{
		this.itemNameText.text = itemData.itemName;
		this.itemCategoryText.text = itemData.itemCategory;
		this.itemDescriptText.text = itemData.GetItemDescription();
		this.creditAmount.text = buyAmt.ToString();
		// A price of -1 or lower hides the credit icon, though the number is still written.
		this.creditIcon.SetActive(buyAmt > -1);
		this.energyAmountText.text = itemData.energyGain.ToString();
		this.energyIcon.SetActive(itemData.energyGain != 0f);
		this.healthAmountText.text = itemData.healthGain.ToString();
		this.healthIcon.SetActive(itemData.healthGain != 0f);
		if (itemData.isBuildable)
		{
			this.inOutGroupIcons.SetActive(true);
			// An environment value not matched by any case leaves both icons as they were.
			switch (itemData.buildData.buildableEnvironment)
			{
			case BuildEnvironment.Indoor:
				this.indoorIcon.SetActive(true);
				this.outdoorIcon.SetActive(false);
				break;
			case BuildEnvironment.Outdoor:
				this.indoorIcon.SetActive(false);
				this.outdoorIcon.SetActive(true);
				break;
			case BuildEnvironment.Both:
				this.indoorIcon.SetActive(true);
				this.outdoorIcon.SetActive(true);
				break;
			}
			// Power is shown as a cost, so a requirement of 5 reads "-5".
			if (itemData.buildData.powerRequired != 0)
			{
				this.powerAmountText.text = "-" + itemData.buildData.powerRequired.ToString();
				this.powerIcon.SetActive(true);
			}
			else
			{
				this.powerAmountText.text = string.Empty;
				this.powerIcon.SetActive(false);
			}
		}
		else
		{
			this.inOutGroupIcons.SetActive(false);
			// The power text is cleared here so a value left from a previously shown buildable
			// does not remain.
			this.powerAmountText.text = string.Empty;
			this.powerIcon.SetActive(false);
		}
		if (itemData.itemType == ItemType.Microbe)
		{
			this.microbeTypeText.text = itemData.microbeData.microbeTypeString;
			this.microbeTypeIcon.SetActive(true);
			return;
		}
		this.microbeTypeText.text = string.Empty;
		this.microbeTypeIcon.SetActive(false);
	}

	public void SetUpgradeItemDetails(ScUpgradeData upgradeData, int buyAmt)
	{
		this.itemNameText.text = upgradeData.GetUpgradeName();
		this.itemCategoryText.text = upgradeData.GetUpgradeCategory();
		this.itemDescriptText.text = upgradeData.GetUpgradeDescription();
		this.creditAmount.text = buyAmt.ToString();
		// Upgrades always show the credit icon whatever buyAmt is, and hide every stat icon.
		this.creditIcon.SetActive(true);
		this.energyIcon.SetActive(false);
		this.healthIcon.SetActive(false);
		this.powerIcon.SetActive(false);
		this.microbeTypeIcon.SetActive(false);
		this.inOutGroupIcons.SetActive(false);
	}

	public void ClearDetails()
	{
		this.itemNameText.text = string.Empty;
		this.itemCategoryText.text = string.Empty;
		this.itemDescriptText.text = string.Empty;
		this.creditIcon.SetActive(false);
		this.energyIcon.SetActive(false);
		this.powerIcon.SetActive(false);
		this.healthIcon.SetActive(false);
		this.microbeTypeIcon.SetActive(false);
		this.inOutGroupIcons.SetActive(false);
	}

	[SerializeField]
	private TextMeshProUGUI itemNameText;

	[SerializeField]
	private TextMeshProUGUI itemCategoryText;

	[SerializeField]
	private TextMeshProUGUI itemDescriptText;

	[SerializeField]
	private GameObject creditIcon;

	[SerializeField]
	private TextMeshProUGUI creditAmount;

	[SerializeField]
	private GameObject energyIcon;

	[SerializeField]
	private TextMeshProUGUI energyAmountText;

	[SerializeField]
	private GameObject powerIcon;

	[SerializeField]
	private TextMeshProUGUI powerAmountText;

	[SerializeField]
	private GameObject healthIcon;

	[SerializeField]
	private TextMeshProUGUI healthAmountText;

	[SerializeField]
	private GameObject microbeTypeIcon;

	[SerializeField]
	private TextMeshProUGUI microbeTypeText;

	[SerializeField]
	private GameObject inOutGroupIcons;

	[SerializeField]
	private GameObject indoorIcon;

	[SerializeField]
	private GameObject outdoorIcon;
}
