using TMPro;
using UnityEngine;

/// <summary>
/// An item box for a material that is needed: shows the amount needed beside the amount the player has.
/// </summary>
public class ScItemBoxCompare : ScItemBox
{
    [SerializeField] private TextMeshProUGUI amountHaveText;
    [SerializeField] private Color colorEnough;
    [SerializeField] private Color colorNotEnough;

    private bool itemAvailable;

    /// <summary>
    /// amountHave null: the amount is counted in the player's inventory.
    /// </summary>
    public void SetUpItemBoxCompare(ScItemData itemNeeded, int amountNeeded, int? amountHave)
    {
        SetItem(itemNeeded);

        // Only null triggers the inventory count. A given value, even 0, is shown and compared as
        // is.
        int amountOwned = amountHave ?? ScInventoryManager.Instance.AmountOfAnItemInInv(itemNeeded, true, null);
        // An equal amount counts as enough.
        itemAvailable = amountOwned >= amountNeeded;

        itemCountText.text = amountNeeded.ToString();
        amountHaveText.text = amountOwned.ToString();
        amountHaveText.color = itemAvailable ? colorEnough : colorNotEnough;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Holds the result of the last setup and is false before any setup.
    /// </summary>
    public bool IsItemAvailable()
    {
        return itemAvailable;
    }
}
