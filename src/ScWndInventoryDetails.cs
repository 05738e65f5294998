/*
 * Fills the inventory details panel with the focused item's name, category, description and stat
 * icons. Each time the panel is enabled it shows the player's equipped item. UpdateDetails sends
 * an item save either to ClearDetails, when it holds no item, or to SetItemDetails. For each stat,
 * SetItemDetails writes the amount text and toggles its icon together, emptying the text and
 * hiding the icon when the stat is absent, so values left by the previous item are overwritten.
 * The public museumUnlocked flag is only read when details are set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This holds information about the inventory on the right side of the inventory window that has the description of the object that was focused on.
/// For example, right now it will show the description of the first item in your inventory until you start moving around.
/// </summary>
public class ScWndInventoryDetails : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI itemNameText = default;
    [SerializeField] private TextMeshProUGUI itemCategoryText = default;
    [SerializeField] private TextMeshProUGUI itemDescriptText = default;
    [SerializeField] private GameObject energyIcon = default;
    [SerializeField] private TextMeshProUGUI energyAmountText = default;
    [SerializeField] private GameObject powerIcon = default;
    [SerializeField] private TextMeshProUGUI powerAmountText = default;
    [SerializeField] private GameObject healthIcon = default;
    [SerializeField] private TextMeshProUGUI healthAmountText = default;
    [SerializeField] private GameObject microbeTypeIcon = default;
    [SerializeField] private TextMeshProUGUI microbeTypeText = default;
    [SerializeField] private GameObject inOutGroupIcons = default;
    [SerializeField] private GameObject indoorIcon = default;
    [SerializeField] private GameObject outdoorIcon = default;
    [SerializeField] private GameObject sellIcon = default;
    [SerializeField] private TextMeshProUGUI sellAmountText = default;
    [SerializeField] private GameObject hermyIcon = default;
    [SerializeField] private ScPlayerEquippedManager playerEquipManager = default;

    /// <summary>
    /// Gates the museum-need icon: while false that icon stays hidden whatever the item's
    /// museumNeed is. Changing it does not redraw a panel that is already showing, only the next
    /// SetItemDetails call.
    /// </summary>
    public bool museumUnlocked = false;

    private void OnEnable()
    {
        // OnEnable runs on every activation, so reopening the panel resets it to the equipped item
        // rather than the last one focused.
        UpdateDetails(playerEquipManager.GetEquipItem());
    }
    
    public void UpdateDetails(ScItemSave itemSave)
    {
        // A save with no item empties the panel instead of keeping the previous item's details on
        // screen.
        if (itemSave.item == null)
        {
            ClearDetails();
        }
        else
            SetItemDetails(itemSave.item);
    }

    public void SetItemDetails(ScItemData itemData)
    {
        itemNameText.text = itemData.itemName;
        itemDescriptText.text = ScUIManager.Instance.ReplaceSmartNames(itemData.GetItemDescription());
        itemCategoryText.text = itemData.itemCategory;
        // Zero counts as a sell price: a sellValue of 0 shows "0" with the icon, and only negative
        // values such as -1 hide it.
        if (itemData.sellValue >= 0)
        {
            sellAmountText.text = itemData.sellValue.ToString();
            sellIcon.SetActive(true);
        }
        else
        {
            sellAmountText.text = string.Empty;
            sellIcon.SetActive(false);
        }
        
        // Any non-zero gain is shown, negatives included: an energyGain of -5 displays "-5", while
        // 0 hides the icon.
        if (itemData.energyGain != 0)
        {
            energyAmountText.text = itemData.energyGain.ToString();
            energyIcon.SetActive(true);
        }
        else
        {
            energyAmountText.text = string.Empty;
            energyIcon.SetActive(false);
        }
        
        if (itemData.isBuildable) //if the item is buildable, then it may have a power amount
        {
            inOutGroupIcons.SetActive(true);
            // Each listed environment sets both icons explicitly; a value not listed here leaves
            // them as the previous item set them.
            switch (itemData.buildData.buildableEnvironment)
            {
                case BuildEnvironment.Indoor:
                    indoorIcon.SetActive(true);
                    outdoorIcon.SetActive(false);
                    break;
                case BuildEnvironment.Outdoor:
                    indoorIcon.SetActive(false);
                    outdoorIcon.SetActive(true);
                    break;
                case BuildEnvironment.Both:
                    indoorIcon.SetActive(true);
                    outdoorIcon.SetActive(true);
                    break;
            }

            
            if (itemData.buildData.powerRequired != 0)
            {
                // Power is shown as a cost, so a powerRequired of 3 displays "-3".
                powerAmountText.text = "-" + itemData.buildData.powerRequired.ToString();
                powerIcon.SetActive(true);
            }
            else
            {
                powerAmountText.text = string.Empty;
                powerIcon.SetActive(false);
            }
        }
        else //otherwise, we need to clear the power amount.
        {
            // Hiding the group also hides the indoor and outdoor icons inside it, so they need no
            // separate reset.
            inOutGroupIcons.SetActive(false);
            powerAmountText.text = string.Empty;
            powerIcon.SetActive(false);
        }
        
        if (itemData.healthGain != 0)
        {
            healthAmountText.text = itemData.healthGain.ToString();
            healthIcon.SetActive(true);
        }
        else
        {
            healthAmountText.text = string.Empty;
            healthIcon.SetActive(false);
        }

        if (museumUnlocked)
        {
            hermyIcon.SetActive(itemData.museumNeed);    
        }
        else
        {
            hermyIcon.SetActive(false);
        }

        // microbeData is only read for Microbe items; every other type empties the text and hides
        // the icon.
        if (itemData.itemType == ItemType.Microbe)
        {
            microbeTypeText.text = itemData.microbeData.microbeTypeString;
            microbeTypeIcon.SetActive(true);
        }
        else
        {
            microbeTypeText.text = string.Empty;
            microbeTypeIcon.SetActive(false);
        }
    }

    /// <summary>
    /// Hides every stat icon and the indoor/outdoor group, and empties the name, category,
    /// description, power and microbe texts.
    /// </summary>
    public void ClearDetails()
    {
        itemNameText.text = string.Empty;
        itemCategoryText.text = string.Empty;
        itemDescriptText.text = string.Empty;
        sellIcon.SetActive(false);
        energyIcon.SetActive(false);
        powerIcon.SetActive(false);
        powerAmountText.text = string.Empty;
        healthIcon.SetActive(false);
        hermyIcon.SetActive(false);
        microbeTypeIcon.SetActive(false);
        microbeTypeText.text = string.Empty;
        inOutGroupIcons.SetActive(false);
    }
}
