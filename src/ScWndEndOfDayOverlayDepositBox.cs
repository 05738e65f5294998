using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScWndEndOfDayOverlayDepositBox : MonoBehaviour
{
    [SerializeField]
    Image itemImage; //Sprite for the item item sold 
    [SerializeField]
    TextMeshProUGUI itemNameText; //Name of the item
    [SerializeField]
    TextMeshProUGUI itemCountText; //the amt of the item sold
    [SerializeField]
    TextMeshProUGUI itemCreditText; //The value of the amount

    //Set up the current deposit box to the values given
    public void SetUpDepositBoxItem(ScItemAmount itemAmt)
    {
        ScItemData itemData = itemAmt.GetItemData();
        itemImage.sprite = itemData.itemSprite;
        itemNameText.text = itemData.itemName;
        itemCountText.text = itemAmt.GetAmount().ToString();
        // Credits are amount times sell value, for example 4 sold at 25 each shows 100.
        itemCreditText.text = (itemAmt.GetAmount() * itemData.sellValue).ToString();
        // Turns the box on, so callers don't have to.
        gameObject.SetActive(true);

    }

    //Turns off the value boxes
    public void TurnOffDepositBox()
    {
        gameObject.SetActive(false);
    }
}
