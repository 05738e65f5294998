using UnityEngine;

/// <summary>
/// This script is used for the friendship points table.
/// </summary>
[System.Serializable]
public class ScGiftItemBonus {

    [SerializeField]
    private ScItemData itemThatHasBonus = null;
    [SerializeField]
    private int giftItemBonus = 0;

    /// <summary>
    /// Returns the item that has the bonus. 
    /// </summary>
    /// <returns></returns>
    public ScItemData GetItemThatHasBonus() {
        return itemThatHasBonus;
    }

    /// <summary>
    /// Returns the gift bonus for this item. 
    /// </summary>
    /// <returns></returns>
    public int GetGiftItemBonus() {
        return giftItemBonus;
    }
}
