/*
 * Pairs an NPC with a friendship level to test against.
 */
using System;

[Serializable]
public class ScNPCFriendshipCondition
{
    public ScNPCData npcToCheck;
    public NPCFriendshipLevel friendshipLevelCondition;
}
