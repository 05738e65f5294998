/*
 * One entry in the debug buy list: it shows an item's sprite and name, and passes selection,
 * deselection and clicks to the owning ScDebugBuyController, which must first be set through
 * NewDebugItemBox.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScDebugBuyItem : ScSelectableUI
{
    [SerializeField] Image itemImage;
    [SerializeField] TextMeshProUGUI itemName;

    ScDebugBuyController buyController;

    ScItemData itemData;

    public void NewDebugItemBox(ScDebugBuyController debugController)
    {
        buyController = debugController;
    }

    public void SetUpItemData(ScItemData itemToSetUp)
    {
        itemData = itemToSetUp;
        // A null item hides the box; the controller does this for pool entries past the end of the
        // current list.
        if (itemData == null)
        {
            this.gameObject.SetActive(false);
            return;
        }

        itemImage.sprite = itemData.itemSprite;
        itemName.text = itemData.itemName;

        this.gameObject.SetActive(true);
    }

    protected override void SelectUI()
    {
        buyController.ChangeItem(itemData);
        base.SelectUI();
    }

    protected override void DeselectUI()
    {
        buyController.ClearItem();
        base.DeselectUI();
    }

    public override void ClickAction()
    {
        buyController.BuyItem(itemData);
    }
}
