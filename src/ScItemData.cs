/*
 * Defines an item asset. Inspector fields cover its type, value, inventory rules, actions,
 * consumable effects and production guides. SetUpItem must run before the name, category,
 * description or info boxes are read, because it loads the item's localized text by save ID. It
 * then lets subclasses fill their type data. The subclass type-data references decide isTool and
 * isBuildable, so those references must be assigned before setup runs. Production lookups search
 * three guide arrays in a fixed order.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Items/New Item")]
public class ScItemData : ScSaveIDData
{
    [Header("ITEM")]
    public ItemType itemType;
    [Tooltip("ITEMS OF THE SAME GROUP COUNT AS ONE ITEM (QUALITY/VARIETY OF THE SAME ITEM)")] public string itemGroupID;
    public ItemQuality itemQuality;
    public int itemVariety;
    public Sprite itemSprite;

    [Header("VALUE")]
    [Tooltip("USE -1 FOR ITEMS THAT CAN NOT BE SOLD")] public int sellValue;
    /// <summary>
    /// This field is private and read only through GetBuyAmt.
    /// </summary>
    [SerializeField] private int buyValue;
    /// <summary>
    /// Defaults to 1, so a new asset is bought as a single unit unless set otherwise.
    /// </summary>
    public int purchaseBundleAmt = 1;

    [Header("INVENTORY")]
    public bool stackable = true;
    public bool giftable = true;
    public GiftLevel defaultGiftLevel;
    public bool canPutOnTables;
    public GameObject tablePrefabOverride;
    public ScLocationData availForQuestsAtLocation;

    [Header("PLAYER ACTIONS")]
    public PlayerActions primaryAction;
    public PlayerActions secondaryAction;

    [Header("CONSUMABLE")]
    public float healthGain;
    public float energyGain;
    [SerializeField] private float fertilizerAmt;

    [Header("PRODUCTION (PLANTERS, MACHINES, INCUBATORS)")]
    [SerializeField] private ScItemProduceGuideCrop[] cropGuides;
    [SerializeField] private ScItemProduceGuideMachine[] machineGuides;
    [SerializeField] private ScItemProduceGuideAnimal[] animalGuides;

    // Set from the localization text.
    [HideInInspector] public string itemName;
    [HideInInspector] public string itemCategory;
    private ScItemText itemText;

    // Set by the collections when the museum still needs this item.
    [HideInInspector] public bool museumNeed;
    [HideInInspector] public string miniCollectionID;

    // Set by the item type classes so any item can be checked for its type data.
    [HideInInspector] public bool isTool;
    [HideInInspector] public bool isBuildable;
    [HideInInspector] public ScItemDataMicrobes microbeData;
    [HideInInspector] public ScItemDataTool toolData;
    [HideInInspector] public ScItemDataUnlocker unlockerData;
    [HideInInspector] public ScItemDataBooster boosterData;
    [HideInInspector] public ScItemDataBuildable buildData;
    [HideInInspector] public ScItemDataCraft craftData;
    [HideInInspector] public ScItemDataCustomize customData;
    [HideInInspector] public ScItemDataBook bookData;
    [HideInInspector] public ScItemDataHoloSim holoSimData;
    [HideInInspector] public ScItemDataConsumable consumeData;

    /// <summary>
    /// Sets the shared prefix field as well as returning it, so the field holds "item_" after the
    /// first call.
    /// </summary>
    public override string GetSaveIDPrefix()
    {
        saveIDPrefix = "item_";
        return saveIDPrefix;
    }

    /// <summary>
    /// The localized text is found by saveID, so the save ID must be set and the localization
    /// loaded first; GetItemDescription and GetItemInfoBox use this stored text.
    /// </summary>
    public void SetUpItem()
    {
        itemText = ScLocalizationManager.Instance.GetItemText(saveID);
        itemName = itemText.ItemName;
        itemCategory = itemText.ItemCategory;
        SetUpItemDataClass();
    }

    /// <summary>
    /// Subclasses override this method; the base version only turns the toolData and buildData
    /// references into the isTool and isBuildable flags.
    /// </summary>
    protected virtual void SetUpItemDataClass()
    {
        isTool = toolData != null;
        isBuildable = buildData != null;
    }

    public string GetItemDescription()
    {
        return itemText.ItemDescription;
    }

    /// <summary>
    /// The enum value's name is used as the key, and the first box with that key is returned. The
    /// method returns null when the item has no info boxes or no key matches.
    /// </summary>
    public ScGeneralText GetItemInfoBox(ItemInfoBoxKey infoBoxKey)
    {
        if (itemText.ItemInfoBoxes != null)
        {
            string key = infoBoxKey.ToString();
            for (int i = 0; i < itemText.ItemInfoBoxes.Length; i++)
            {
                if (itemText.ItemInfoBoxes[i].Key == key)
                {
                    return itemText.ItemInfoBoxes[i];
                }
            }
        }
        return null;
    }

    public int GetBuyAmt()
    {
        return buyValue;
    }

    /// <summary>
    /// An item with no tool data cannot charge.
    /// </summary>
    public bool CanCharge()
    {
        return toolData != null && toolData.canCharge;
    }

    /// <summary>
    /// Only a positive amount counts, so zero or a negative value means the item is not a
    /// fertilizer.
    /// </summary>
    public bool IsFertilizer()
    {
        return fertilizerAmt > 0;
    }

    public float GetFertilizerAmt()
    {
        return fertilizerAmt;
    }

    // The guide for how this item is produced in a machine of this type, null if that machine does not take it.
    public ScItemProduceGuide GetProductionGuideForMachine(MachineType machineType)
    {
        // The crop guides are searched first, then the machine guides, then the animal guides. If
        // two arrays have a guide for the same machine type, the earlier array wins.
        ScItemProduceGuide guide = FindGuide(cropGuides, machineType);
        if (guide == null)
        {
            guide = FindGuide(machineGuides, machineType);
        }
        if (guide == null)
        {
            guide = FindGuide(animalGuides, machineType);
        }
        return guide;
    }

    /// <summary>
    /// The subclass guide arrays are passed as base-type arrays through array covariance. This is
    /// safe here because the arrays are only read.
    /// </summary>
    private ScItemProduceGuide FindGuide(ScItemProduceGuide[] guides, MachineType machineType)
    {
        // An unassigned array is treated the same as having no guide for this machine.
        if (guides == null)
        {
            return null;
        }
        for (int i = 0; i < guides.Length; i++)
        {
            if (guides[i].machineType == machineType)
            {
                return guides[i];
            }
        }
        return null;
    }
}
