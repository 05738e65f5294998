using UnityEngine;

[CreateAssetMenu(menuName = "STA/Items/Loot Table")]
public class ScLootTable : ScriptableObject
{
    [SerializeField] ScLoot[] lootTable;

    public ScLoot[] GetEntireLootTable()
    {
        return lootTable;
    }

    public ScLoot RollLootTable()
    {
        //Note: If percent chance does not add up to 100, it will cap at 100 loot roll and if there are items in table after 100% it will not be rolled.
        //Example: if loot added up to 98%, then there could only be one item after that with 2% or less for it to be rolled. unless it adds up to 100%

        int percentageRoll = Random.Range(1, 10000 + 1);
        // Chances are counted out of 10000 and entry order matters. For 5000, 3000, 2000: rolls
        // 1-5000 give the first entry, 5001-8000 the second, 8001-10000 the third.
        float runningPercentageCount = 0;
        for (int i = 0; i < lootTable.Length; ++i)
        {
            runningPercentageCount += lootTable[i].GetPercentageChance();
            if (percentageRoll <= runningPercentageCount)
            {
                return lootTable[i];
            }
        }
        Debug.Log("K: Error pending, loot table running count: " + runningPercentageCount);
        Debug.LogError("K: " + name + " loot table does not equal 100%: If you want there to be a chance at rolling no loot you must still create an entry in the table. Loot = Single Item, Item to Drop = None");
        // Reached only when the chances total less than the roll.
        return null;
    }
}
