/*
 * Details panel for one crafting recipe: it shows the product, its bundle size, workbench or
 * kitchen icons and each material's needed versus held amount, or a locked panel. CraftItem checks
 * every material box and asks the inventory whether the product fits. It then uses up the
 * materials, adds the product, plays a sound and notifies the crafting window. Held amounts come
 * from ScWndCraft.GetAmtHave, so they are only as current as that window's last recount.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScWndCraftDetails : MonoBehaviour
{
    [SerializeField] private ScWndCraft wndCraft;
    [SerializeField] private GameObject topPanelUnlocked;
    [SerializeField] private GameObject btmPanelUnlocked;
    [SerializeField] private GameObject topPanelLocked;
    [SerializeField] private Image itemImage;
    [SerializeField] private TextMeshProUGUI itemName;

    [SerializeField] private GameObject amountBox;
    [SerializeField] private TextMeshProUGUI amountText;

    [SerializeField] private TextMeshProUGUI itemType;
    [SerializeField] private TextMeshProUGUI itemDescription;

    // Workbench Icons
    [SerializeField] private GameObject workbenchIcons;

    [SerializeField] private GameObject powerIcon;
    [SerializeField] private TextMeshProUGUI powerAmountText;

    [SerializeField] private GameObject indoorIcon;
    [SerializeField] private GameObject outdoorIcon;
    // Kitchen Icons
    [SerializeField] private GameObject kitchenIcons;

    [SerializeField] private GameObject energyIcon;
    [SerializeField] private TextMeshProUGUI energyAmt;

    [SerializeField] private GameObject healthIcon;
    [SerializeField] private TextMeshProUGUI healthAmt;

    // Crafting Vars
    [SerializeField] private ScSoundData sfxKitchenCraft;
    [SerializeField] private ScSoundData sfxMachineCraft;

    [SerializeField] private ScItemBoxCompare[] itemBoxes;

    /// <summary>
    /// Recipe currently shown; CraftItem compares against it to decide whether the panel must be
    /// refilled first.
    /// </summary>
    private ScCraftRecipeSave craftSave;
    private ScItemDataCraft craftItemData;
    /// <summary>
    /// Materials of the last unlocked recipe shown; a locked recipe leaves this and craftItemData
    /// unchanged.
    /// </summary>
    private ScItemAmount[] materials;

    public void UpdateDetails(ScCraftRecipeSave craftItemToSet) {
        craftSave = craftItemToSet;
        bool unlocked = craftSave.IsRecipeUnlocked();

        // A locked recipe skips all filling and only swaps to the locked panel.
        if(unlocked) {
            craftItemData = craftSave.craftItem.craftData;
            ScItemData itemCreated = craftItemData.GetItemCreated();

            itemImage.sprite = itemCreated.itemSprite;
            itemName.text = itemCreated.itemName;
            itemType.text = itemCreated.itemCategory;
            string description = ScUIManager.Instance.ReplaceSmartNames(itemCreated.GetItemDescription());
            itemDescription.text = description;

            // The bundle size shows only above 1: a bundle of 3 reads "x3", and a bundle of 1
            // hides the box.
            if(craftItemData.purchaseBundleAmt > 1) {
                amountText.text = "x" + craftItemData.purchaseBundleAmt.ToString();
            }
            amountBox.SetActive(craftItemData.purchaseBundleAmt > 1);

            // Buildable products get workbench icons and anything else gets kitchen icons; each
            // setter hides the other set.
            if(itemCreated.isBuildable) {
                SetWorkbenchIcons(itemCreated);
            }else {
                SetKitchenIcons(itemCreated);
            }

            materials = craftItemData.GetCraftMaterials();
            // Boxes are filled in material order; for example, two materials and four boxes fill
            // boxes 0 and 1 and disable boxes 2 and 3.
            for(int i = 0; i < itemBoxes.Length; i++) {
                if(materials.Length > i) {
                    ScItemData newItem = materials[i].GetItemData();
                    itemBoxes[i].SetUpItemBoxCompare(newItem, materials[i].GetAmount(), wndCraft.GetAmtHave(newItem));
                }else {
                    itemBoxes[i].DisableItemBox();
                }
            }
        }
        topPanelUnlocked.SetActive(unlocked);
        btmPanelUnlocked.SetActive(unlocked);
        topPanelLocked.SetActive(!unlocked);
    }

    public void CraftItem(ScCraftRecipeSave craftItemSave, RectTransform boxTransform) {
        // Make sure the gameobject is updated
        if(craftSave != craftItemSave) {
            // Refills the panel so that materials and itemBoxes belong to the recipe being
            // crafted.
            UpdateDetails(craftItemSave);
        }
        // Check to make sure we have enough materials
        for(int i = 0; i < materials.Length; i++) {
            if(itemBoxes[i].IsItemAvailable() == false) {
                ScUIManager.Instance.CreateMessageBoxCommon(CommonMessages.no_materials);
                return;
            }
        }
        // Then check if there is room in the inventory
        if(ScInventoryManager.Instance.AddItemToInventory(craftItemData.GetItemCreated(), craftItemData.purchaseBundleAmt, TrackAction.Produced, false)) {
            for(int i = 0; i < materials.Length; i++) {
                // Each material's UseItem receives the supporting bin that the crafting window
                // chose for its category.
                materials[i].UseItem(wndCraft.GetSupportStorageBin());
            }
            ScInventoryManager.Instance.AddItemToInventory(craftItemData.GetItemCreated(), craftItemData.purchaseBundleAmt, TrackAction.Produced, true);
            // Play sound
            if(craftItemSave.craftItem.craftData.GetCraftType() == CraftType.Kitchen) {
                sfxKitchenCraft.PlaySound();
            }else {
                sfxMachineCraft.PlaySound();
            }
            // CraftPurchased recounts materials before UpdateDetails below reads them through
            // GetAmtHave, so this order keeps the held amounts current.
            wndCraft.CraftPurchased(boxTransform);
            UpdateDetails(craftItemSave); // Update to refresh amounts
        }else {
            // If no room, tell the player
            ScUIManager.Instance.CreateMessageBoxCommon(CommonMessages.full_inventory);
        }
    }

    #region Icons
    public void SetWorkbenchIcons(ScItemData buildableItem) {
        DisableKitchenIcons();
        // Indoor, Outdoor and Both map to one or both environment icons.
        switch(buildableItem.buildData.buildableEnvironment) {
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
        // Any non-zero power is shown with a minus sign, so 5 becomes "-5"; zero hides the power
        // icon.
        if(buildableItem.buildData.powerRequired != 0) {
            powerAmountText.text = "-" + buildableItem.buildData.powerRequired.ToString();
            powerIcon.SetActive(true);
        }else {
            powerAmountText.text = string.Empty;
            powerIcon.SetActive(false);
        }
        workbenchIcons.SetActive(true);
    }

    /// <summary>
    /// Hides and clears every workbench icon so that a kitchen item shows none of them.
    /// </summary>
    public void DisableWorkbenchIcons() {
        workbenchIcons.SetActive(false);
        indoorIcon.SetActive(false);
        outdoorIcon.SetActive(false);
        powerAmountText.text = string.Empty;
        powerIcon.SetActive(false);
    }

    public void SetKitchenIcons(ScItemData kitchenItem) {
        DisableWorkbenchIcons();
        // Only positive gains are shown; zero or a negative value hides that icon and clears its
        // text.
        if(kitchenItem.energyGain > 0) {
            energyAmt.text = kitchenItem.energyGain.ToString();
            energyIcon.SetActive(true);
        }else {
            energyAmt.text = string.Empty;
            energyIcon.SetActive(false);
        }
        if(kitchenItem.healthGain > 0) {
            healthAmt.text = kitchenItem.healthGain.ToString();
            healthIcon.SetActive(true);
        }else {
            healthAmt.text = string.Empty;
            healthIcon.SetActive(false);
        }
        kitchenIcons.SetActive(true);
    }
    public void DisableKitchenIcons() {
        kitchenIcons.SetActive(false);
        energyIcon.SetActive(false);
        healthIcon.SetActive(false);
        energyAmt.text = string.Empty;
        healthAmt.text = string.Empty;
    }
    #endregion
}
