/*
 * Reparents the shared inventory slot panel and details into this sell window before it opens, and
 * on focus uses the remembered selection or else the inventory slot that currently has focus.
 */
using UnityEngine;

public class ScWndStoreSell : ScWindowBhvr
{
	public override void BeforeOpening()
	{
		// Reparenting happens before the base BeforeOpening runs.
		ScInventoryManager.Instance.MoveSlotsPanel(this.containerForSlots);
		ScInventoryManager.Instance.MoveInventoryDetails(this.containerForInventoryDetails);
		base.BeforeOpening();
	}

	public override void SetFirstSelection()
	{
		ScSelectableUI scSelectableUI = this.defaultFirstSelect;
		if (this.lastSelection != null)
		{
			scSelectableUI = this.lastSelection;
		}
		else
		{
			scSelectableUI = ScInventoryManager.Instance.GetInventorySlotInFocus();
		}
		ScInputManager.Instance.SetSelectable(scSelectableUI);
		base.SetFirstSelection();
	}

	[Header("SELL")]
	[SerializeField]
	private Transform containerForSlots;

	[SerializeField]
	private Transform containerForInventoryDetails;
}
