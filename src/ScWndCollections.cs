/*
 * Donation window that borrows the shared inventory slots and details panels, filters them to
 * museum items and collects chosen items while open. The list is reset on each opening. The
 * inventory filter is cleared as the window begins closing, and the list is handed to the
 * collection manager only after the window has closed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScWndCollections : ScWindowBhvr
{

	[Header("SELL")]
	[SerializeField] private Transform containerForSlots;
	[SerializeField] private Transform containerForInventoryDetails;
	[SerializeField] private Animator uiActionAnim;
	[SerializeField] private ScCollectionManager collectionManager;

	private List<ScItemData> itemsToDonate = new List<ScItemData>();
    public override void BeforeOpening()
    {
		ScInventoryManager.Instance.MoveSlotsPanel(containerForSlots);
		ScInventoryManager.Instance.MoveInventoryDetails(containerForInventoryDetails);
		ScInventoryManager.Instance.FilterInventoryMenu(FilterInventory.Museum);
		itemsToDonate = new List<ScItemData>();
		base.BeforeOpening();
    }

    public override void SetFirstSelection()
    {
		ScSelectableUI selectableToSet = defaultFirstSelect;
		if(lastSelection != null) {
            selectableToSet = lastSelection;
		}else {
            selectableToSet = ScInventoryManager.Instance.GetInventorySlotInFocus();
		}
        ScInputManager.Instance.SetSelectable(selectableToSet);
        base.SetFirstSelection();
    }

    /// <summary>
    /// Returns false without adding when an item with the same itemGroupID is already listed, so
    /// each group is donated at most once per opening. Otherwise it adds the item, plays the action
    /// animation and returns true.
    /// </summary>
    public bool AddItemToDonate(ScItemData itemDonating) {
        for(int i = 0; i < itemsToDonate.Count; i++) {
            if(itemsToDonate[i].itemGroupID == itemDonating.itemGroupID) {
                // Dont add twice
                return false;
            }
        }
        itemsToDonate.Add(itemDonating);
        uiActionAnim.SetTrigger("action");
        return true;
    }

    public override void BeforeClosing()
    {
        base.BeforeClosing();
		ScInventoryManager.Instance.FilterInventoryMenu(FilterInventory.None);
    }

    public override void AfterClosing()
    {
        base.AfterClosing();
        collectionManager.DonateItems(itemsToDonate);
    }

}
