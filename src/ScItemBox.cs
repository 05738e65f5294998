using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A box showing an item: its icon, name and an amount (rewards, favorite items).
/// </summary>
public class ScItemBox : MonoBehaviour
{
    [SerializeField] protected Image itemImage;
    [SerializeField] protected TextMeshProUGUI itemNameText;
    [SerializeField] protected TextMeshProUGUI itemCountText;

    protected ScItemData itemData;

    /// <summary>
    /// Fills the content before activating, so the box never appears with the previous item's icon,
    /// name or count.
    /// </summary>
    public void SetUpItemBox(ScItemData itemToShow, int amount)
    {
        SetItem(itemToShow);
        itemCountText.text = amount.ToString();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Stores the item first because the sprite and name are read from the stored field. The item
    /// must not be null.
    /// </summary>
    protected void SetItem(ScItemData itemToShow)
    {
        itemData = itemToShow;
        itemImage.sprite = itemData.itemSprite;
        itemNameText.text = itemData.itemName;
    }

    public void DisableItemBox()
    {
        gameObject.SetActive(false);
    }
}
