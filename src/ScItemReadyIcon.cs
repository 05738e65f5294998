/*
 * Shows or hides a floating icon for a finished item, setting its sprite, a count shown only when
 * above one, and a marker for Super quality.
 */
using TMPro;
using UnityEngine;

public class ScItemReadyIcon : MonoBehaviour {
    
    [SerializeField] SpriteRenderer itemSprite;
    [SerializeField] TextMeshPro itemAmount;
    [SerializeField] GameObject superIcon;
    
    public void ItemNotReady() {
        gameObject.SetActive(false);
    }

    public void ItemIsReady(ScItemData rewardItem, int amount) {
        itemSprite.sprite = rewardItem.itemSprite;
        itemAmount.text = amount.ToString();
        itemAmount.gameObject.SetActive(amount > 1);
        superIcon.SetActive(rewardItem.itemQuality == ItemQuality.Super);
        gameObject.SetActive(true);
    }
}
