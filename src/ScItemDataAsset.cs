/*
 * Holds the item-data asset types and their helper classes. The microbe, tool and unlocker assets
 * each point their inherited typed reference (microbeData, toolData, unlockerData) at themselves
 * during SetUpItemDataClass and then run the base setup. The production guides are serializable.
 * Their base class answers every query with a neutral default, and the animal, crop and machine
 * subclasses override only what they need: rolling loot and choosing growth-stage or crop sprites.
 * The remaining classes pair items with directional sprites, with fixed amounts checked against
 * the inventory, or with random amount ranges.
 */
using SaturdayTrainingAcademie;
using UnityEngine;

#region Item Type Asset/Ideas
/// <summary>
/// Microbe item asset. On setup it also caches a localized label for its MicrobeType.
/// </summary>
[CreateAssetMenu(menuName = "STA/Items/New Item Microbe")]
public class ScItemDataMicrobes : ScItemData
{
    [Header("MICROBE DATA")]
    public MicrobeType microbeType;
    public MicrobeTargetBoard boardType;
    public int dnaAmountRequired;
    public ScFloatRange speedRange;
    /// <summary>
    /// Filled in during setup, not authored, so it is hidden from the inspector.
    /// </summary>
    [HideInInspector] public string microbeTypeString;
    /// <summary>
    /// Sets microbeData before the base setup runs. The localization key is "microbe_type_" plus
    /// the enum name, so a value X looks up "microbe_type_X". ScLocalizationManager.Instance must
    /// already exist when this runs.
    /// </summary>
    protected override void SetUpItemDataClass()
    {
        microbeData = this;
        string slugType = "microbe_type_" + microbeType.ToString();
        microbeTypeString = ScLocalizationManager.Instance.GetUIText(slugType).InterfaceText;
        base.SetUpItemDataClass();
    }
}
/// <summary>
/// Tool item asset holding charge, coverage, laser damage and energy-cost values. Its setup only
/// registers itself as toolData.
/// </summary>
[CreateAssetMenu(menuName = "STA/Items/New Item Tool")]
public class ScItemDataTool : ScItemData
{
    [Header("TOOL ONLY")]
    public Tools toolType;
    public int toolLevel;
    public bool canCharge;
    public float chargeDuration;
    public Vector2 toolCoverage;
    /// <summary>
    /// Authored as a fraction: 0.3 means 30 percent, and the inspector only allows 0 to 1.
    /// </summary>
    [Range(0f, 1f)] public float reduceRepairTimePercent;
    public float laserDamage;
    public float laserChargeDamage;
    public int energyCost;
    public int energyCostCharged;
    protected override void SetUpItemDataClass()
    {
        toolData = this;
        base.SetUpItemDataClass();
    }
}

/// <summary>
/// Unlocker item asset listing the store entries it unlocks.
/// </summary>
[CreateAssetMenu(menuName = "STA/Items/New Item Unlocker")]
public class ScItemDataUnlocker : ScItemData
{
    [Header("UNLOCKER ONLY")]
    [SerializeField] ScStoreItemData[] unlockStoreItems;
    /// <summary>
    /// Returns the serialized array itself, so a caller that writes into it changes the asset's
    /// data.
    /// </summary>
    public ScStoreItemData[] GetStoreItemsToUnlock()
    {
        return unlockStoreItems;
    }
    protected override void SetUpItemDataClass()
    {
        unlockerData = this;
        base.SetUpItemDataClass();
    }
}
#endregion

/// <summary>
/// Base production guide. Each virtual returns null, false or 0, so a guide of this exact type
/// produces nothing and has no sprites. Subclasses override only the queries that apply to them.
/// </summary>
[System.Serializable]
public class ScItemProduceGuide
{
    public MachineType machineType;
    /// <summary>
    /// The tooltip gives hours for machines and days for planted items. GetStageSprite treats this
    /// value in the same unit as the daysRemaining it receives.
    /// </summary>
    [Tooltip("HRS (MACHINES) DAYS (PLANTED)")] public float produceDuration;

    public virtual ScLoot RollProduceItem()
    {
        return null;
    }

    public virtual ScLoot RollProduceItemPlanter(int fertilizerBoost)
    {
        return null;
    }    

    public virtual bool IsMixedSeeds()
    {
        return false;
    }

    public virtual int GetPickAmount()
    {
        return 0;
    }

    public virtual int GetMaxProductionCycles()
    {
        return 0;
    }

    public virtual float GetProduceDurationAfterMature()
    {
        return 0;
    }

    public virtual bool IsRandomAnimal()
    {  
        return false;
    }

    public virtual ScAnimalData GetSpecificAnimal()
    {
        return null;
    }

    public virtual Sprite GetStageSprite(float daysRemaining)
    {
        return null;
    }

    public virtual Sprite GetCropStage(int numCropLeft)
    {
        return null;
    }
}

#region Produce Item Types Assets
/// <summary>
/// Production guide for animals, either random from a loot roll or one specific animal, with
/// growth-stage sprites.
/// </summary>
[System.Serializable]
public class ScItemProduceGuideAnimal : ScItemProduceGuide
{
    public bool randomAnimal;
    public ScLoot randomAnimalLoot;
    public ScAnimalData specificAnimal;
    public Sprite[] stageSprites;

    public override bool IsRandomAnimal()
    {
        return randomAnimal;
    }

    public override ScAnimalData GetSpecificAnimal()
    {
        return specificAnimal;
    }

    /// <summary>
    /// Requires randomAnimalLoot to be assigned. A roll with no item is logged as an error but is
    /// still returned to the caller.
    /// </summary>
    public override ScLoot RollProduceItem()
    {
        ScLoot animal = randomAnimalLoot.RollForLoot();
        if (animal.GetLootItem() == null)
        {
            Debug.LogError("K: You are rolling a null item on an animal guide. All animal guides must return a valid animal.");
        }
        return animal;
    }
    /// <summary>
    /// Maps elapsed time to a stage sprite. Index 0 means nothing has passed, the last index means
    /// fully grown, and the middle indices are spread over the time between.
    /// </summary>
    public override Sprite GetStageSprite(float daysRemaining)
    {
        float daysPassed = produceDuration - daysRemaining;
        if (stageSprites == null || produceDuration == 0)
        {
            Debug.LogError("K: Stage sprite requested but there are no stage sprites or production duration is set to 0. Check the item data for this item.");
            return null;
        }
        // daysRemaining larger than produceDuration makes daysPassed negative. That falls to the
        // else branch, where the clamp returns index 1 rather than 0.
        if (daysPassed == 0)
        {
            return stageSprites[0];
        }
        else if (daysPassed >= produceDuration)
        {
            return stageSprites[stageSprites.Length - 1];
        }
        else
        {
            // Example with 4 sprites and produceDuration 5: numStages 3, advanceCycle 0.75.
            // daysPassed 1 gives ceil(0.75)=1, 2 gives ceil(1.5)=2, 4 gives ceil(3)=3, and 5 or
            // more takes the branch above.
            float numStages = stageSprites.Length - 1;
            float advanceCycle = numStages / (produceDuration - 1);
            int spriteIndex = Mathf.Clamp(Mathf.CeilToInt(daysPassed * advanceCycle), 1, stageSprites.Length - 1);
            // Fewer time units than stage steps means some indices are skipped as daysPassed
            // advances.
            if (produceDuration < numStages)
            {
                Debug.LogWarning("K: There are too many stage sprites for the duration. At least one sprite will never be seen. Check the item data to correct.");
            }
            return stageSprites[spriteIndex];
        }
    }
}
/// <summary>
/// Crop production guide. It supports repeated harvest cycles, a random extra pick, a fertilized
/// "super" loot roll and sprites for growth and remaining crop.
/// </summary>
[System.Serializable]
public class ScItemProduceGuideCrop : ScItemProduceGuide
{
    public bool mixedSeeds;

    [SerializeField] ScLoot producesItem;
    [SerializeField] ScLoot producesItemFertilized;

    [Tooltip("AMT OF ITEM TO PICK UP PER PRODUCTION CYCLE")] public int pickAmount;
    [Tooltip("CHANCE AT EXTRA PICK IN CYCLE")] public float extraPickPercent;
    /// <summary>
    /// -1 means unlimited cycles, per the tooltip. The value is returned as-is by
    /// GetMaxProductionCycles.
    /// </summary>
    [Tooltip("AMT OF CYCLES, SET TO -1 FOR INIFINITE CYCLES")] public int maxProductionCycles;
    public float produceDurationAfterMature;
    public Sprite[] stageSprites;
    public Sprite[] cropSprites;
    /// <summary>
    /// Base super chance in tenths of a percent once multiplied by 10: 6 gives 60 out of 1000, or 6
    /// percent.
    /// </summary>
    const int DEFAULT_SUPER_CHANCE = 6;

    public override bool IsMixedSeeds()
    {
        return mixedSeeds;
    }

    public override int GetMaxProductionCycles()
    {
        return maxProductionCycles;
    }

    public override float GetProduceDurationAfterMature()
    {
        return produceDurationAfterMature;
    }

    /// <summary>
    /// Rolls 1 to 99, since the upper bound of the int Random.Range is exclusive. With
    /// extraPickPercent 0.25 the threshold is 25, so 25 of 99 rolls add one to pickAmount.
    /// </summary>
    public override int GetPickAmount()
    {
        int amtToPickup = pickAmount;
        if (Random.Range(1, 100) <= extraPickPercent * 100)
        {
            amtToPickup += 1;
        }
        return amtToPickup;
    }

    public override ScLoot RollProduceItem()
    {
        // A roll with no item is logged but still returned.
        ScLoot producedCrop = producesItem.RollForLoot();
        if (producedCrop.GetLootItem() == null)
        {
            Debug.LogError("K: You are rolling a null item on a crop production guide. All production guides must return a valid produced item.");
        }
        return producedCrop;
    }

    /// <summary>
    /// Rolls 1 to 1000 inclusive against 60 + 10 × fertilizerBoost. A boost of 2 gives 80, about an
    /// 8 percent chance of the fertilized table. The boost also accumulates linearly, so 94 or more
    /// always hits.
    /// </summary>
    public override ScLoot RollProduceItemPlanter(int fertilizerBoost)
    {
        float superChance = DEFAULT_SUPER_CHANCE * 10 + (fertilizerBoost * 10);
        ScLoot producedCrop;
        if (Random.Range(1, 1000 + 1) <= superChance)
        {
            producedCrop = producesItemFertilized.RollForLoot();
        }
        else
        {
            producedCrop = producesItem.RollForLoot();
        }
        if (producedCrop.GetLootItem() == null)
        {
            Debug.LogError("K: You are rolling a null item on a production guide. All production guides must return a valid produced item.");
        }
        return producedCrop;
    }

    /// <summary>
    /// Same elapsed-time-to-stage mapping as the animal guide. With 3 sprites and produceDuration
    /// 3, daysPassed 1 gives ceil(1 × 2/2)=1.
    /// </summary>
    public override Sprite GetStageSprite(float daysRemaining)
    {
        float daysPassed = produceDuration - daysRemaining;
        if (stageSprites == null || produceDuration == 0)
        {
            Debug.LogError("K: Stage sprite requested but there are no stage sprites or production duration is set to 0. Check the item data for this item.");
            return null;
        }
        if (daysPassed == 0)
        {
            return stageSprites[0];
        }
        else if(daysPassed >= produceDuration)
        {
            return stageSprites[stageSprites.Length - 1];
        }
        else
        {
            float numStages = stageSprites.Length - 1;
            float advanceCycle = numStages / (produceDuration - 1);
            int spriteIndex = Mathf.Clamp(Mathf.CeilToInt(daysPassed * advanceCycle), 1, stageSprites.Length - 1);
            if (produceDuration < numStages)
            {
                Debug.LogWarning("K: There are too many stage sprites for the duration. At least one sprite will never be seen. Check the item data to correct.");
            }
            return stageSprites[spriteIndex];
        }
    }

    /// <summary>
    /// Converts a remaining count to a sprite index: 1 left shows index 0, 3 left shows index 2.
    /// Zero or negative counts clamp to the first sprite, and counts beyond the array clamp to the
    /// last.
    /// </summary>
    public override Sprite GetCropStage(int numCropLeft)
    {
        if (cropSprites == null)
        {
            Debug.LogWarning("K: You do not have any sprites to display in the crops array for this item. Check the item data for this crop.");
            return null;
        }
        int cropSpriteIndex = Mathf.Clamp(numCropLeft - 1, 0, cropSprites.Length - 1);
        Sprite cropSprite = cropSprites[cropSpriteIndex];
        return cropSprite;
    }
}
/// <summary>
/// Machine production guide with a single loot roll. It has no sprites or cycles.
/// </summary>
[System.Serializable]
public class ScItemProduceGuideMachine : ScItemProduceGuide
{
    [SerializeField] ScLoot producesItem;

    public override ScLoot RollProduceItem()
    {
        ScLoot producedItem = producesItem.RollForLoot();
        if (producedItem.GetLootItem() == null)
        {
            Debug.LogError("K: You are rolling a null item on a production guide. All production guides must return a valid produced item.");
        }
        return producedItem;
    }
}

#endregion

#region Item Asset Types
/// <summary>
/// Picks a sprite by facing. Only Down and Up have their own sprite, and every other WalkDirection
/// uses the side sprite.
/// </summary>
[System.Serializable]
public class ScItemStorageVariants
{
    [SerializeField] Sprite variantDown;
    [SerializeField] Sprite variantSide;
    [SerializeField] Sprite variantUp;
    public Sprite GetSpriteVariant(WalkDirection walkDirection)
    {
        return walkDirection switch
        {
            WalkDirection.Down => variantDown,
            WalkDirection.Up => variantUp,
            _ => variantSide,
        };
    }
}
/// <summary>
/// An item paired with a required count, such as a crafting material, checked against and removed
/// from the inventory.
/// </summary>
[System.Serializable]
public class ScItemAmount
{
    [SerializeField] ScItemData itemData;
    [SerializeField] int amountOfItem;

    public ScItemAmount(ScItemData item, int amount)
    {
        itemData = item;
        amountOfItem = amount;
    }

    public int GetAmount()
    {
        return amountOfItem;
    }

    public ScItemData GetItemData()
    {
        // Uses Unity's object-to-bool conversion, which is false both when unassigned and when the
        // asset is destroyed. In either case the database's missing-data fallback is returned.
        if(itemData == false)
        {
            return ScItemDatabase.Instance.GetMissingData("craft material");
        }
        return itemData;
    }

    public bool HaveEnoughOfItemInInventory(ScStorageBinSave storageSave)
    {
        // Passes the raw itemData field, not the fallback from GetItemData. Enough means the
        // inventory count is at least amountOfItem.
        return (amountOfItem <= ScInventoryManager.Instance.AmountOfAnItemInInv(itemData, true, storageSave));
    }

    /// <summary>
    /// Removes the full amountOfItem. The result is always true, so it carries no information about
    /// the removal.
    /// </summary>
    public bool UseItem(ScStorageBinSave storageBinSave)
    {
        ScInventoryManager.Instance.RemoveItemsByData(itemData, amountOfItem, true, storageBinSave);
        return true;
    }

    /// <summary>
    /// Signed change. A negative amount lowers the requirement, with no lower bound.
    /// </summary>
    public void AdjustItemAmount(int amount)
    {
        amountOfItem += amount;
    }
}

/// <summary>
/// An item with a random amount range. Each GetRandomAmount call draws a fresh value.
/// </summary>
[System.Serializable]
public class ScItemAmountRange
{
    [SerializeField] ScItemData itemData;
    [SerializeField] ScIntRange amtRangeOfItem;

    public ScItemData GetItemData()
    {
        return itemData;
    }

    public int GetRandomAmount()
    {
        return amtRangeOfItem.RandomInt;
    }
}
#endregion
