using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the last item in a bin bot and gives it back to the player on click.
/// </summary>
public class ScBtnItemRetrieve : ScSelectableUI
{
    [SerializeField]
    private Image itemImage;
    [SerializeField]
    private TextMeshProUGUI itemAmtText;
    [SerializeField]
    private GameObject perfectIcon;
    private ScItemSave lastItem;
    private ScBinBotObj binBotObj;

    #region Setters and Getters
    /// <summary>
    /// Must be called before a refresh or click, since binBotObj is only set here.
    /// </summary>
    public void SetUpBtnItemRetrieve(ScBinBotObj binBot)
    {
        binBotObj = binBot;
        RefreshLastItem();
    }

    public void RefreshLastItem()
    {
        SetUpLastItem(binBotObj.GetLastItemInBin());
    }

    private void SetUpLastItem(ScItemSave lastItemSaved)
    {
        lastItem = lastItemSaved;

        //IF this item save is empty, set the art and text accordingly
        if (lastItem == null || lastItem.item == null)
        {
            SetUpEmptyItem();
            return;
        }

        //SET item image
        itemImage.sprite = lastItem.item.itemSprite;
        itemImage.enabled = true;
        // The perfect icon shows only for Super quality.
        perfectIcon.gameObject.SetActive(lastItem.item.itemQuality == ItemQuality.Super);

        //IF only 1 amt, dont show a number
        if (lastItem.itemAmt < 2)
        {
            itemAmtText.text = string.Empty;
            return;
        } 

        //ELSE set the amt text
        itemAmtText.text = lastItem.itemAmt.ToString();
    }

    private void SetUpEmptyItem()
    {
        itemImage.enabled = false;
        itemAmtText.text = string.Empty;
        perfectIcon.SetActive(false);
    }
    #endregion

    protected override void SelectUI()
    {
        //IF there is an item, give this btn the tooltip else no tip
        if ((lastItem != null) && (lastItem.item != null))
        {
            this.tooltipText = lastItem.item.itemName;
        }
        else
        {
            this.tooltipText = string.Empty;
        }

        base.SelectUI();
    }

    public override void ClickAction()
    {
        //job is to give player last item on node
        if ((lastItem != null) && (lastItem.item != null))
        {
            TryReturnLastItem();
        }
    }

    private void TryReturnLastItem()
    {
        // The first call's result decides whether the item fits; only then is it added with true
        // and removed from the bin.
        if (ScInventoryManager.Instance.AddItemToInventory(lastItem.item, lastItem.itemAmt, TrackAction.Retrieve, false))
        { //item fits, add it to the inventory and remove it from the bin
            ScInventoryManager.Instance.AddItemToInventory(lastItem.item, lastItem.itemAmt, TrackAction.Retrieve, true);
            binBotObj.LastItemReturned();

            // Refreshing shows the next item in the bin, or the empty state.
            RefreshLastItem();
        }
        else
        {
            ScUIManager.Instance.CreateMessageBoxCommon(CommonMessages.full_inventory);
        }
    }
}
