/*
 * Displays one crafting recipe as a selectable box in a crafting window. SetCraftPanel must run
 * first: it stores the recipe save and the window and details references that every other method
 * uses, then fills the visuals through UpdateCraftPanel. Selecting the box pushes its recipe to
 * the details panel, and clicking asks that panel to craft. RefreshCraftStatus compares the
 * required materials with the amounts the window reports and swaps the button sprites when
 * craftability changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class ScWndCraftRecipeBox : ScSelectableUI
{
    [SerializeField] private TextMeshProUGUI itemName;
    [SerializeField] private Image itemImage;
    [SerializeField] private GameObject amountBox;
    [SerializeField] private TextMeshProUGUI amountText;
    [SerializeField] private Image lockImage;
    [SerializeField] private string lockKey;
    [SerializeField] private GameObject newCraftIcon;
    [SerializeField] private RectTransform textPosRectTransform;

    [SerializeField] private ScBtnSpriteData craftFailButtonData;
    [SerializeField] private ScBtnSpriteData craftReadyButtonData;


    [HideInInspector] public ScCraftRecipeSave craftRecipeSave;

    private ScWndCraft wndCraft;
    private ScWndCraftDetails wndCraftDetails;
    /// <summary>
    /// Starts false, so a recipe first found uncraftable keeps the serialized buttonData until it
    /// becomes craftable.
    /// </summary>
    private bool craftBoxActive;

    public bool IsCraftBoxActive() 
    {
        return craftBoxActive;
    }

    public bool IsCraftUnlocked()
    {
        return craftRecipeSave.IsRecipeUnlocked();
    }

    public void SetCraftPanel(ScCraftRecipeSave craftRecipeSaveToSet, ScWndCraft wndCraftRef, ScWndCraftDetails craftDetails)
    {
        craftRecipeSave = craftRecipeSaveToSet;
        // Appends the item name, so calling this twice on one object appends it twice.
        gameObject.name = gameObject.name + "_"  + craftRecipeSave.craftItem.name;
        wndCraft = wndCraftRef;
        wndCraftDetails = craftDetails;

        itemImage.sprite = craftRecipeSave.craftItem.craftData.GetItemCreated().itemSprite;
        UpdateCraftPanel();
    }

    public void UpdateCraftPanel()
    {
        newCraftIcon.SetActive(craftRecipeSave.NewRecipe());
        // Registers the box with the window only while the new-recipe icon is showing.
        if (newCraftIcon.activeSelf)
            wndCraft.AddToNotifyWhenSeenList(this);


        if (craftRecipeSave.IsRecipeUnlocked())
        {
            ScItemDataCraft itemCraftData = craftRecipeSave.craftItem.craftData;
            ScItemData itemToCraft = itemCraftData.GetItemCreated();
            itemName.text = itemToCraft.itemName;
            // The amount text changes only for bundles, e.g. 3 gives "x3". With 1 the text is left
            // as it was but the box is hidden.
            if (itemCraftData.purchaseBundleAmt > 1)
            {
                amountText.text = "x" + itemCraftData.purchaseBundleAmt.ToString();
            }
            amountBox.SetActive(itemCraftData.purchaseBundleAmt > 1);

            itemImage.gameObject.SetActive(true);
            lockImage.gameObject.SetActive(false);
            SetDisabledState(false);

        } else
        {
            itemName.text = ScLocalizationManager.Instance.GetUIText(lockKey).InterfaceText;
            itemImage.gameObject.SetActive(false);
            lockImage.gameObject.SetActive(true);
            SetDisabledState(true);
        }

    }

    protected override void SelectUI()
    {
        SetDetails();
        // Details are updated before the base selection runs.
        base.SelectUI();
    }

    public override void ClickAction()
    {
        wndCraft.SetLastSelection(this);
        wndCraftDetails.CraftItem(craftRecipeSave, textPosRectTransform);
    }

    public override void HasBeenSeen()
    {
        base.HasBeenSeen();
        // The icon's active state makes sure UserSeen is reported only once.
        if (newCraftIcon.activeSelf)
        {
            newCraftIcon.SetActive(false);
            craftRecipeSave.UserSeen();
        }
    }

    public void RefreshCraftStatus()
    {
        bool canCraft = true;
        ScItemAmount[] requiredMaterials = craftRecipeSave.craftItem.craftData.GetCraftMaterials();
        foreach (ScItemAmount itemRequired in requiredMaterials)
        {
            // The box is craftable unless some material's required amount exceeds what is held,
            // e.g. needing 2 with 1 held. An empty material list counts as craftable.
            if (itemRequired.GetAmount() > wndCraft.GetAmtHave(itemRequired.GetItemData()))
            {
                canCraft = false;
                break;
            }
        }

        // Sprites swap and the box is deselected only when the state flips, not on every refresh.
        if (craftBoxActive != canCraft)
        {
            craftBoxActive = canCraft;
            
            if (craftBoxActive)
            {
                buttonData = craftReadyButtonData;
            } else
            {
                buttonData = craftFailButtonData;
            }
            DeselectUI();

        }
       
    }

    public void SetDetails()
    {
        wndCraftDetails.UpdateDetails(craftRecipeSave);
    }



}
