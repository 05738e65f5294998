/*
 * Sells the item held on the mouse for credits as soon as the button is clicked. A primary submit
 * sells the whole stack and any other input sells one. Items whose sellValue is -1 are refused
 * with a message.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScBtnSellInstant : ScSelectableUI
{
    [SerializeField]
    private ScWindowBhvr wndBhvrParent;
    [SerializeField]
    private ScSoundData sfxItemInBin;
    [SerializeField]
    private Animator uiActionAnim;

    public override void ClickAction()
    {
        //if item on the mouse, place it in the list of items to sell
        if (ScMouse.Instance.ItemOnMouse.item != null)
        {
            // Recorded as the parent window's last selection before the sell check, even when the
            // item is refused.
            wndBhvrParent.SetLastSelection(this);

            ScItemSave item = ScMouse.Instance.ItemOnMouse;
            if (item.item.sellValue != -1)
            {
                SellItemOnMouse(item, submitAction == SubmitInput.Primary);
            }
            else
            {
                ScUIManager.Instance.CreateMessageBox(CommonMessages.can_not_sell_item.ToString());
            }
        }
    }

    public void SellItemOnMouse(ScItemSave itemSave, bool sellWholeStack)
    {
        int amt = 1;
        if (sellWholeStack)
        {
            amt = itemSave.itemAmt;
        }

        // Example: selling a whole stack of 5 with sellValue 12 gives 60 credits; selling a single
        // one gives 12.
        int creds = amt * itemSave.item.sellValue;

        //increment instant sell amount
        ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, creds);
        sfxItemInBin.PlaySound();
        //animate item sliding down into slot
        uiActionAnim.SetTrigger("action");
        ScInventoryManager.Instance.DeleteItemsOnMouse(sellWholeStack);
    }
}
