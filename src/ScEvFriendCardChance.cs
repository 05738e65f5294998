/*
 * Pairs an NPC friendship level with a loot table, and returns the result of rolling that table
 * when a card is requested.
 */
using System;
using UnityEngine;

[Serializable]
public class ScEvFriendCardChance 
{
    [SerializeField]
    private NPCFriendshipLevel friendLevel;
    [SerializeField] 
    private ScLootTable lootTable;

    public NPCFriendshipLevel GetFriendLevel()
    {
        return friendLevel;
    }

    public ScLoot GetFriendshipCard()
    {
        return lootTable.RollLootTable();
    }
}
