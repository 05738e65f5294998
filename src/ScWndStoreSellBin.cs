/*
 * Runs the sell screen for a bin bot. It borrows the shared inventory panel and wires a bin bot
 * button and an item-retrieve button to the bin bot given to SetUpStoreSell. On opening, it links
 * the bin bot button's right navigation to the lowest selectable slot of the left column.
 */
using UnityEngine;

public class ScWndStoreSellBin : ScWindowBhvr
{
	public void SetUpStoreSell(ScBinBotObj binBot)
	{
		this.btnBinBot.SetUpBtnBinBot(binBot, this);
		this.btnRetrieveItem.SetUpBtnItemRetrieve(binBot);
	}

	public override void BeforeOpening()
	{
		ScInventoryManager.Instance.MoveSlotsPanel(this.containerForSlots);
		ScInventoryManager.Instance.MoveInventoryDetails(this.containerForInventoryDetails);
		// This runs after reparenting and before the base call, so navigation is set from the
		// slots' current states.
		this.SetBinBotLowestUnlockedInvSlot();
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

	public void RefreshLastItem()
	{
		this.btnRetrieveItem.RefreshLastItem();
	}

	private void SetBinBotLowestUnlockedInvSlot()
	{
		// The scan runs from the last array element toward the first and stops at the first
		// selectable slot. With 4 slots and the last two locked, it links to index 1. If no slot
		// is selectable, the existing right selection stays.
		for (int i = this.leftInventorySlots.Length - 1; i > -1; i--)
		{
			if (this.leftInventorySlots[i].IsSelectable())
			{
				this.btnBinBot.SetRightSelection(this.leftInventorySlots[i]);
				return;
			}
		}
	}

	[Header("SELL BIN BOT")]
	[SerializeField]
	private Transform containerForSlots;

	[SerializeField]
	private Transform containerForInventoryDetails;

	[SerializeField]
	private ScWndInventorySlot[] leftInventorySlots;

	[SerializeField]
	private ScBtnSellBinBot btnBinBot;

	[SerializeField]
	private ScBtnItemRetrieve btnRetrieveItem;
}
