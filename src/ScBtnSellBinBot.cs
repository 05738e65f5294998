using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Slot button in the store sell-bin window. It puts the item held on the mouse into the bin bot's
/// list.
/// </summary>
public class ScBtnSellBinBot : ScSelectableUI
{
    [SerializeField]
    private ScSoundData sfxItemInBin;
    [SerializeField]
    private Animator uiActionAnim;
    private ScBinBotObj binBotObj;
    private ScWndStoreSellBin wndStoreSellBin;

    public void SetUpBtnBinBot(ScBinBotObj binBot, ScWndStoreSellBin wndStoreSell)
    {
        binBotObj = binBot;
        this.wndStoreSellBin = wndStoreSell;
    }

    public override void ClickAction()
    {
        //if item on the mouse, place it in the list of items to sell
        if (ScMouse.Instance.ItemOnMouse.item != null)
        {
            // Records this button as the window's last selection before the sell changes the
            // window.
            wndStoreSellBin.SetLastSelection(this);

            ScItemSave item = ScMouse.Instance.ItemOnMouse;
            if (item.item.sellValue != -1)
            {
                // A primary submit sells the whole stack. Any other submit sells one.
                AddItemOnMouseToBinBot(item, submitAction == SubmitInput.Primary);
            }
            else
            {
                ScUIManager.Instance.CreateMessageBox(CommonMessages.can_not_sell_item.ToString());
            }
        }
    }

    public void AddItemOnMouseToBinBot(ScItemSave itemSave, bool sellWholeStack)
    {
        int amt = 1;
        if (sellWholeStack)
        {
            amt = itemSave.itemAmt;
        }

        sfxItemInBin.PlaySound();
        //animate item sliding down into slot
        uiActionAnim.SetTrigger("action");
        //increase value of this slot by 1
        ScItemSave sellItem = new ScItemSave(true, null);
        // Copies the item into a new save so the bin entry does not share the mouse's item object.
        sellItem.UpdateItem(itemSave.item, amt);
        binBotObj.AddItemToBinBoxList(sellItem);
        // sellWholeStack is passed on so the amount removed from the mouse matches amt.
        ScInventoryManager.Instance.DeleteItemsOnMouse(sellWholeStack);
        wndStoreSellBin.RefreshLastItem();
    }



    #region Setters n Getters
    /* Call from the window that generates this btn onto the ui
     * 
     */
    public void SetRightSelection(ScSelectableUI selectableToSet)
    {
        ScNavigationCustom nav = navigation;
        nav.selectOnRight = selectableToSet;
        // The changed navigation value is assigned back so the property setter runs.
        navigation = nav;
    }

    #endregion
}
