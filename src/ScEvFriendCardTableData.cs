/*
 * Holds the friendship-level entries for an event. A lookup scans them in order, rolls the first
 * entry whose level matches, and returns that roll's item. It returns null when no entry matches.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Event/New Friendship Card Table")]
public class ScEvFriendCardTableData : ScriptableObject
{
    [SerializeField] 
    private ScEvFriendCardChance[] friendshipCards;

    public ScItemData GetFriendshipCardForNPC(NPCFriendshipLevel friendshipLv)
    {
        for (int f = 0; f < friendshipCards.Length; f++)
        {
            if (friendshipCards[f].GetFriendLevel() == friendshipLv)
            {
                return (friendshipCards[f].GetFriendshipCard().GetLootItem());
            }
        }

        return null;
    }
}
