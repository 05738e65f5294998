/*
 * UI view of one ScItemSave. SetUpItemInSlot caches the Image, stores the save, optionally hands
 * the save to a linked inventory slot and then refreshes. UpdateItem copies the sprite,
 * super-quality icon and amount from the save, or hides the object when the save holds no item.
 * DimItem and FullColor switch all three visuals between 25 percent and full alpha. All of these
 * need SetUpItemInSlot to have run first, because imageSprite is only fetched there.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScItemInSlot : MonoBehaviour
{
    Color transparentColor = new Color(1, 1, 1, 0.25f);
    Color fullColor = new Color(1, 1, 1, 1f);
    [SerializeField] TextMeshProUGUI amountText;
    [SerializeField] Image perfectIcon;
    [SerializeField] bool linkToInvSlot;
    [Header("ONLY FOR INVENTORY AND STORAGE SLOTS")]
    [SerializeField] ScWndInventorySlot invSlot;

    Image imageSprite;
    ScItemSave saveItem;

    public void SetUpItemInSlot(ScItemSave savedItemData)
    {
        imageSprite = GetComponent<Image>();
        imageSprite.preserveAspect = true;
        saveItem = savedItemData;
        if (linkToInvSlot)
        {
            // invSlot must be assigned whenever linkToInvSlot is set.
            invSlot.SetItemSave(savedItemData);
        }
        UpdateItem();
    }

    public void UpdateItem()
    {
        if (saveItem.item != null)
        {
            name = saveItem.item.name;
            imageSprite.sprite = saveItem.item.itemSprite;
            perfectIcon.gameObject.SetActive(saveItem.item.itemQuality == ItemQuality.Super);
            // Amounts of 0 or 1 show no number. 2 and above show the count.
            if (saveItem.itemAmt < 2)
            {
                amountText.text = string.Empty;
            }
            else
            {
                amountText.text = saveItem.itemAmt.ToString();
            }
            gameObject.SetActive(true);
        }
        else
        {
            name = "NoItem";
            // An empty save deactivates this object, so the slot shows nothing until a later
            // UpdateItem finds an item.
            gameObject.SetActive(false);
        }
    }

    public void DimItem()
    {
        imageSprite.color = transparentColor;
        amountText.color = transparentColor;
        perfectIcon.color = transparentColor;

    }

    public void FullColor()
    {
        imageSprite.color = fullColor;
        amountText.color = fullColor;
        perfectIcon.color = fullColor;
    }
}
