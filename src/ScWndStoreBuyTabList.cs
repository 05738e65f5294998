/*
 * Builds a store's buy list from the catalog the parent store window supplies. The list can be
 * split into sets that the player steps through with tab inputs or buttons. SetStoreCatalog builds
 * one snapshot per shown set, then SetStoreItemList binds the current set's items onto a pool of
 * item boxes that only grows, hiding boxes it does not need. Item boxes call back into this tab to
 * fill the details panel and to record the box that should get focus back. EnableStoreList
 * attaches the tab handlers and OnDisable removes them, with a shared flag that keeps them from
 * being attached twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class ScWndStoreBuyTabList : ScWindowBhvrTab
{
	/// <summary>
	/// Detaching here stops a disabled tab from cycling sets when tab input is pressed.
	/// </summary>
	private void OnDisable()
	{
		this.UnsubscribeTabs();
	}

	public override void SetUpTabWindow()
	{
		// These cached references are used by SetStoreCatalog, EnableStoreList and
		// UnsubscribeTabs, so this must run before them.
		this.storeManager = ScGameManager.Instance.GetStoreManager();
		this.playerInputActions = ScInputManager.Instance.GetPlayerInputActions();
		base.SetUpTabWindow();
	}

	public override void ResetTabWindow()
	{
		this.ResetScrollBar();
		base.ResetTabWindow();
	}

	public void SetStoreCatalog()
	{
		this.storeCatelogSave = this.wndStoreBuy.GetStoreCatelogSave();
		// Both lists are recreated on every call so a previous store's sets and items never carry
		// over, even when the catalog is missing.
		this.storeSets = new List<ScStoreSetSnapshot>();
		this.storeItems = new List<ScStoreItemSave>();
		if (this.storeCatelogSave == null)
		{
			global::UnityEngine.Debug.LogError("K: You are requesting a store that has no catalog.");
		}
		else
		{
			this.storeClerkImage.sprite = this.wndStoreBuy.GetStoreOwner();
			// This flag decides, in SetUpStoreSets and SetStoreItemList, whether items come from
			// per-set snapshots or from one query of the whole catalog.
			this.splitSets = this.storeCatelogSave.storeCatelogData.SplitSets();
			this.storeMarkUp = this.wndStoreBuy.GetMarkup();
			this.newSplitSetIcon.SetActive(this.storeCatelogSave.GetStoreAlert());
			// Sets must be built first, because SetStoreItemList reads storeSets at storeSetIndex,
			// which SetUpStoreSets resets to 0.
			this.SetUpStoreSets();
			this.SetStoreItemList();
		}
		this.ClearDetailsPanel();
	}

	public void EnableStoreList()
	{
		// The flag keeps the same handlers from being added twice when the list is enabled again
		// while still subscribed.
		if (!this.subscribePlayerActions)
		{
			this.playerInputActions.UI.TabPrimaryLeft.performed += new Action<InputAction.CallbackContext>(this.DecreaseStoreSetTab);
			this.playerInputActions.UI.TabPrimaryRight.performed += new Action<InputAction.CallbackContext>(this.IncreaseStoreSetTab);
			this.subscribePlayerActions = true;
		}
		// Each bound box re-reads its remaining stock, so sold-out overlays reflect purchases made
		// since the list was built.
		for (int i = 0; i < this.storeItemBoxes.Count; i++)
		{
			this.storeItemBoxes[i].RefreshStoreItemBox();
		}
	}

	public void UpdateDetailsPanel(ScItemData itemToUpdate, int buyAmount)
	{
		this.wndStoreDetails.SetItemDetails(itemToUpdate, buyAmount);
	}

	public void ClearDetailsPanel()
	{
		this.wndStoreDetails.ClearDetails();
	}

	public void IncreaseStoreSetTab(InputAction.CallbackContext context)
	{
		this.IncreaseStoreSet(false);
	}

	public void DecreaseStoreSetTab(InputAction.CallbackContext context)
	{
		this.DecreaseStoreSet(false);
	}

	public void IncreaseStoreSet(bool setLastSelection)
	{
		// The index wraps around: with 3 sets, index 2 goes to 0. With no sets, Count - 1 is -1,
		// so the index resets to 0 and SetStoreItemList shows an empty list.
		this.storeSetIndex++;
		if (this.storeSetIndex > this.storeSets.Count - 1)
		{
			this.storeSetIndex = 0;
		}
		this.SetStoreItemList();
		this.ResetScrollBar();
		// The button that triggered the change is remembered so GetFirstSelectionTab returns focus
		// to it instead of the first item box. The tab-input handlers pass false.
		if (setLastSelection)
		{
			this.SetLastSelectable(this.btnIncreaseSet);
		}
		this.wndStoreBuy.SetFirstSelection();
	}

	public void DecreaseStoreSet(bool setLastSelection)
	{
		// With 3 sets, index 0 wraps to 2. With none it becomes -1, but SetStoreItemList only
		// indexes storeSets when it holds at least one entry.
		this.storeSetIndex--;
		if (this.storeSetIndex < 0)
		{
			this.storeSetIndex = this.storeSets.Count - 1;
		}
		this.SetStoreItemList();
		this.ResetScrollBar();
		if (setLastSelection)
		{
			this.SetLastSelectable(this.btnDecreaseSet);
		}
		this.wndStoreBuy.SetFirstSelection();
	}

	public void SetUpStoreSets()
	{
		if (this.splitSets)
		{
			// A set is listed only if it is flagged for the store list, and then only if it has
			// items available or is marked to display when empty.
			List<ScStoreSetSave> allStoreSets = this.storeCatelogSave.GetAllStoreSets();
			for (int i = 0; i < allStoreSets.Count; i++)
			{
				ScStoreSetData storeSetData = allStoreSets[i].storeSetData;
				if (storeSetData.IncludeInStoreList())
				{
					if (storeSetData.DisplaySetIfEmpty() || allStoreSets[i].ItemsAvailableInSet())
					{
						// Each set's items are queried once here and kept as a snapshot, so
						// switching sets later reuses that snapshot instead of querying again.
						List<ScStoreItemSave> list = this.storeManager.QueryStoreSetList(this.storeCatelogSave, storeSetData);
						ScStoreSetSnapshot scStoreSetSnapshot = new ScStoreSetSnapshot
						{
							storeSetData = storeSetData,
							storeItemsSnapshot = list
						};
						this.storeSets.Add(scStoreSetSnapshot);
					}
				}
			}
			// Sorting by sortOrder happens after filtering, so index 0 is the shown set with the
			// lowest sortOrder.
			this.storeSets = (from storeSet in this.storeSets
			orderby storeSet.storeSetData.sortOrder
			select storeSet).ToList<ScStoreSetSnapshot>();
			// Visibility of the toggle uses the catalog's total set count, while the buttons are
			// disabled by the filtered count. The toggle can therefore appear with disabled
			// buttons when filtering leaves fewer than two sets.
			this.storeSetToggleObj.SetActive(this.storeCatelogSave.GetStoreSetsCount() > 1);
			bool state = this.storeSets.Count < 2;
			this.btnIncreaseSet.SetDisabledState(state);
			this.btnDecreaseSet.SetDisabledState(state);
			for (int j = 0; j < this.inputHints.Length; j++)
			{
				this.inputHints[j].SupportButtonsDisabled(state);
			}
			// The index resets so a new catalog always opens on its first sorted set.
			this.storeSetIndex = 0;
			return;
		}
		// Without splitting, the set toggle is hidden and storeSets stays empty.
		this.storeSetToggleObj.SetActive(false);
	}

	public void SetStoreItemList()
	{
		if (this.splitSets)
		{
			if (this.storeSets.Count < 1)
			{
				this.storeItems = new List<ScStoreItemSave>();
			}
			else
			{
				this.storeSetName.text = this.storeSets[this.storeSetIndex].storeSetData.GetLocalizedUIString();
				this.storeItems = this.storeSets[this.storeSetIndex].storeItemsSnapshot;
			}
		}
		else
		{
			this.storeItems = this.storeManager.QueryStoreCatelogList(this.storeCatelogSave);
		}
		// The box pool grows to fit the largest list seen and never shrinks. For example, 5 items
		// with 8 boxes binds boxes 0 to 4 and hides boxes 5 to 7.
		while (this.storeItems.Count > this.storeItemBoxes.Count)
		{
			this.CreateStoreItemBox();
		}
		for (int i = 0; i < this.storeItemBoxes.Count; i++)
		{
			if (this.storeItems.Count > i)
			{
				this.storeItemBoxes[i].UpdateDetails(this.storeItems[i], this.storeMarkUp, this, this.wndStoreBuy);
			}
			else
			{
				this.storeItemBoxes[i].DisableBox();
			}
		}
		this.emptyStoreInlay.SetActive(this.storeItems.Count < 1);
	}

	private void CreateStoreItemBox()
	{
		// New boxes are parented under buyScroll so they are laid out with the scroll content.
		ScWndStoreItemBox component = global::UnityEngine.Object.Instantiate<GameObject>(this.storeItemSlotPrefab, this.buyScroll.transform).GetComponent<ScWndStoreItemBox>();
		this.storeItemBoxes.Add(component);
	}

	public void SetLastSelectable(ScSelectableUI itemBox)
	{
		this.lastSelection = itemBox;
	}

	public override ScSelectableUI GetFirstSelectionTab()
	{
		// The layout is rebuilt immediately so boxes created or activated this frame have
		// positions before one is selected.
		LayoutRebuilder.ForceRebuildLayoutImmediate(this.buyScroll.transform as RectTransform);
		ScSelectableUI scSelectableUI = this.defaultFirstSelect;
		// Priority is the remembered selection, which is used once and then cleared, then the
		// first item box if it is active, and otherwise defaultFirstSelect.
		if (this.lastSelection != null)
		{
			scSelectableUI = this.lastSelection;
			this.lastSelection = null;
		}
		else if (this.storeItemBoxes.Count > 0 && this.storeItemBoxes[0].gameObject.activeSelf)
		{
			scSelectableUI = this.storeItemBoxes[0];
		}
		return scSelectableUI;
	}

	private void UnsubscribeTabs()
	{
		// The same delegates that were added are removed, and the flag is cleared so
		// EnableStoreList can attach them again.
		if (this.subscribePlayerActions)
		{
			this.playerInputActions.UI.TabPrimaryLeft.performed -= new Action<InputAction.CallbackContext>(this.DecreaseStoreSetTab);
			this.playerInputActions.UI.TabPrimaryRight.performed -= new Action<InputAction.CallbackContext>(this.IncreaseStoreSetTab);
			this.subscribePlayerActions = false;
		}
	}

	public void ResetScrollBar()
	{
		this.scrollSmart.ResetScrollPosition();
	}

	[Header("WND STORE")]
	[Header("BUY")]
	[SerializeField]
	private ScWndStoreBuy wndStoreBuy;

	[SerializeField]
	private ScScrollSmart scrollSmart;

	[SerializeField]
	private GameObject storeItemSlotPrefab;

	[SerializeField]
	private GameObject buyScroll;

	[SerializeField]
	private Image storeClerkImage;

	[SerializeField]
	private ScWndStoreItemDetails wndStoreDetails;

	[SerializeField]
	private GameObject storeSetToggleObj;

	[SerializeField]
	private ScSelectableUI btnIncreaseSet;

	[SerializeField]
	private ScSelectableUI btnDecreaseSet;

	[SerializeField]
	private ScInputHint[] inputHints;

	[SerializeField]
	private TextMeshProUGUI storeSetName;

	[SerializeField]
	private GameObject newSplitSetIcon;

	[SerializeField]
	private GameObject emptyStoreInlay;

	private ScStoreCatelogSave storeCatelogSave;

	[HideInInspector]
	public ScStoreManager storeManager;

	/// <summary>
	/// Items currently bound to the boxes: either a set snapshot or the result of the whole-catalog
	/// query.
	/// </summary>
	private List<ScStoreItemSave> storeItems = new List<ScStoreItemSave>();

	private bool splitSets;

	private List<ScStoreSetSnapshot> storeSets = new List<ScStoreSetSnapshot>();

	/// <summary>
	/// Price multiplier passed to every box, which applies it unless the item ignores markup.
	/// </summary>
	private float storeMarkUp;

	private List<ScWndStoreItemBox> storeItemBoxes = new List<ScWndStoreItemBox>();

	/// <summary>
	/// Position in storeSets of the set on show; only read when splitSets is true.
	/// </summary>
	private int storeSetIndex;

	private PlayerInputActions playerInputActions;

	private bool subscribePlayerActions;
}
