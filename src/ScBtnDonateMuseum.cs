/*
 * Donates the item held on the mouse to the collection window, but only when exactly one is held.
 * When wndCollection accepts it, the donation sound plays and the mouse item is deleted. Otherwise
 * a message box opens with one of the two serialized keys.
 */
using UnityEngine;


public class ScBtnDonateMuseum : ScSelectableUI
{
    [SerializeField]
    private ScSoundData sfxItemDonated;
    [SerializeField]
    private ScWndCollections wndCollection;
    [SerializeField]
    private string alreadyDonatedKey;
    [SerializeField]
    private string tooManyOnMouseKey;

    public override void ClickAction()
    {
        if (ScMouse.Instance.ItemOnMouse.item != null)
        {
            ScItemSave itemOnMouse = ScMouse.Instance.ItemOnMouse;
            if (itemOnMouse.itemAmt == 1)
            {
                // Deletion waits for AddItemToDonate to return true, so a refused item stays on
                // the mouse.
                if (wndCollection.AddItemToDonate(itemOnMouse.item))
                {
                    sfxItemDonated.PlaySound();
                    ScInventoryManager.Instance.DeleteItemsOnMouse(false);
                }
                else
                {
                    ScUIManager.Instance.CreateMessageBox(alreadyDonatedKey);//then message says already donated
                }
            }
            else 
            {
                ScUIManager.Instance.CreateMessageBox(tooManyOnMouseKey);
            }
        }
    }
}
