/*
 * One loot entry: either a single item, or a loot table that must be rolled down to a single-item
 * entry. It also carries a chance, rarity, group and stack range, which callers read.
 */
using UnityEngine;

[System.Serializable]
public class ScLoot
{
    [SerializeField] Loot loot = Loot.SingleItem;
    [SerializeField] ScLootTable lootTable = null;
    [SerializeField] ScItemData itemToDrop = null;

    /// <summary>
    /// Stored as a percentage; GetPercentageChance multiplies it by 100, so 0.25 becomes 25 on a
    /// 10,000 scale.
    /// </summary>
    [Tooltip("Can accept 0.01 decimal, field is x100 so you get a range of x out of 10,000")]
    [SerializeField] float percentChance;
    [SerializeField] bool stack = false;
    [SerializeField] ScIntRange amtToGive;
    [SerializeField] LootRarity lootRarity;
    [SerializeField] LootGroup lootGroup;

    enum Loot
    {
        SingleItem,
        LootTable
    }

    public LootRarity GetLootRarity()
    {
        return lootRarity;
    }

    public LootGroup GetLootGroup()
    {
        return lootGroup;
    }

    public float GetPercentageChance()
    {
        return percentChance * 100f;
    }

    public bool IsLootTable()
    {
        return loot == Loot.LootTable;
    }

    public ScLoot RollForLoot()
    {
        if (loot == Loot.SingleItem)
        {
            // A single-item entry is already final and returns itself.
            return this;
        }

        if(lootTable == null)
        {
            Debug.LogWarning("K: Trying to roll for a loot table that is missing");
            return null;
        }

        ScLoot pickedLoot = lootTable.RollLootTable();
        // Rolls nested tables until a single-item entry or null comes back. For example, table T1
        // may yield an entry that points at table T2, and T2 then yields item X.
        while(pickedLoot != null && pickedLoot.IsLootTable())
        {
            pickedLoot = pickedLoot.GetNextLootTable().RollLootTable();
        }

        return pickedLoot;

    }

    public ScLootTable GetNextLootTable()
    {
        if (lootTable == null)
        {
            Debug.LogWarning("K: Trying to roll for a loot table that is missing: " + itemToDrop.name);
            return null;
        }
        return lootTable;
    }

    public ScItemData GetLootItem()
    {
        // Only single-item entries hold an item; tables return the database's placeholder after
        // logging an error.
        if (loot == Loot.SingleItem)
        {
            return itemToDrop;
        }

        Debug.LogError("You are trying to get a loot single item from a table. You have to roll for the final ScLoot to use before calling for the single item");
        return ScItemDatabase.Instance.GetMissingData("loot table");
    }

    public int GetAmtInStack()
    {
        // Non-stacking entries always give exactly 1; stacking ones take amtToGive.RandomInt.
        if(stack == true)
        {
            return amtToGive.RandomInt;
        }else
        {
            return 1;
        }
    }
}
