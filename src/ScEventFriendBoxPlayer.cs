/*
 * The player's own friendship box: it shows the player's snapshot and never accepts a card.
 * Holding a friendship card shows the self-box message, and anything else shows the default
 * message.
 */
using UnityEngine;
using TMPro;

public class ScEventFriendBoxPlayer : ScInteractable
{
    [SerializeField] private ScPlayerSnapShot playerSnapShot = null;
    [SerializeField] private ScItemData[] cardFriendshipData = null;
    [SerializeField] private string defaultMessageKey = null;
    [SerializeField] private string playerBoxSelfKey = null;

    void Start()
    {
        playerSnapShot.DisplayPlayerSnapShot();
    }

    public override void InteractPrimary()
    {
        InteractWithFriendBox();
    }

    public override void InteractSecondary()
    {
        InteractWithFriendBox();
    }

    void InteractWithFriendBox()
    {
        ScItemSave equippedItem = ScPlayerEquippedManager.Instance.GetEquipItem();

        if (equippedItem.item != null && CanAcceptItem(equippedItem))
        {
            ScUIManager.Instance.CreateTextBox(playerBoxSelfKey);
        }
        else
        {
            ScUIManager.Instance.CreateTextBox(defaultMessageKey);
        }
    }

    private bool CanAcceptItem(ScItemSave equippedItem)
    {
        // Compares saveIDs against every entry in cardFriendshipData, the same way the NPC box
        // does.
        for (int i = 0; i < cardFriendshipData.Length; i++)
        {
            if (equippedItem.item.saveID == cardFriendshipData[i].saveID)
            {
                return true;
            }
        }
        return false;
    }
}
