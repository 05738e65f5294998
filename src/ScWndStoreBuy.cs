/*
 * Runs the store purchase window in two modes: a catalog list set by SetStoreList, or a single
 * item set by SetStoreSingleItem. One of the two must be called before opening, because it loads
 * the catalog save, the markup and the owner portrait. The child tabs read all of that back
 * through the getters. BeforeOpening resets the tabs and shows the list tab or the item tab. Going
 * back from an item in list mode returns to the list instead of closing. Items reported as seen
 * are marked when the window closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScWndStoreBuy : ScWindowBhvr
{
    [Header("WND EXPANSIONS")]
    [SerializeField] private ScWndStoreBuyTabList storeTabList;
    [SerializeField] private ScWndStoreBuyTabItem storeTabItem;

    /// <summary>
    /// Set by the two setup methods. It decides which tab opens, whether Back returns to the list,
    /// and what the item tab does after a purchase.
    /// </summary>
    private bool useList;
    private ScStoreManager storeManager;
    private ScStoreCatelogSave storeCatelogSave;
    private ScStoreItemSave activeItem;
    private float markUp;
    private Sprite storeOwner;
    private ScStoreItemObj storeItemObj;

    /// <summary>
    /// Holds unique entries. ClearStoreItemsFlags calls UserSeen on each one when the window
    /// closes.
    /// </summary>
    private List<ScStoreItemSave> storeItemsFlagSeen = new();

    public ScStoreManager GetStoreManager()
    {
        return storeManager;
    }

    public ScStoreCatelogSave GetStoreCatelogSave()
    {
        return storeCatelogSave;
    }

    public ScStoreItemSave GetActiveStoreItem()
    {
        return activeItem;
    }

    public float GetMarkup()
    {
        return markUp;
    }

    public Sprite GetStoreOwner()
    {
        return storeOwner;
    }

    public ScStoreItemObj GetStoreItemObj()
    {
        return storeItemObj;
    }

    public bool UseList()
    {
        return useList;
    }

    public override void SetUpWindow()
    {
        // The store manager is fetched before the tabs are set up, since the setup methods read
        // from it.
        storeManager = ScGameManager.Instance.GetStoreManager();
        storeTabList.SetUpTabWindow();
        storeTabItem.SetUpTabWindow();
        base.SetUpWindow();
    }

    public void SetStoreList(Store storeToUse)
    {
        useList = true;
        SetStoreVariables(storeToUse);
        // In list mode no world object is tied to the sale, so the item tab skips
        // StoreItemPurchased.
        storeItemObj = null;
        storeTabList.SetStoreCatalog();
    }

    public void SetStoreSingleItem(ScStoreItemSave storeItem, ScStoreItemObj storeItemObject)
    {
        useList = false;
        SetStoreVariables(storeItem.storeItemData.store);
        activeItem = storeItem;
        storeItemObj = storeItemObject;
    }

    private void SetStoreVariables(Store storeToUse)
    {
        storeCatelogSave = storeManager.GetStoreCatalogSave(storeToUse);
        // The item tab multiplies base prices by this value unless an item ignores markup.
        markUp = storeCatelogSave.storeCatelogData.GetMarkupForStore();
        storeOwner = storeManager.GetStoreOwner(storeToUse).GetPortrait(NPCPortrait.Neutral);
    }

    public override void BeforeOpening()
    {
        // List mode resets both tabs. Single-item mode resets only the item tab, because the list
        // tab stays hidden.
        if (useList)
        {
            storeTabList.ResetTabWindow();
            storeTabItem.ResetTabWindow();
            OpenStoreTabList();
        }
        else
        {
            storeTabItem.ResetTabWindow();
            OpenStoreTabItem();
        }

        base.BeforeOpening();
    }

    public override void SetFirstSelection()
    {
        // Does nothing while the window is closed. Note that the item tab's GetFirstSelectionTab
        // can close the window after a single-item purchase.
        if (windowOpen)
        {
            ScSelectableUI tempSelect = defaultFirstSelect;
            if (storeTabList.gameObject.activeSelf)
            {
                tempSelect = storeTabList.GetFirstSelectionTab();
            }
            else if (storeTabItem.gameObject.activeSelf)
            {
                tempSelect = storeTabItem.GetFirstSelectionTab();
            }

            ScInputManager.Instance.SetSelectable(tempSelect);
            base.SetFirstSelection();
        }
    }

    public void OpenStoreTabList()
    {
        storeTabItem.gameObject.SetActive(false);
        storeTabList.gameObject.SetActive(true);
        storeTabList.EnableStoreList();
        SetFirstSelection();
    }

    public void OpenStoreItemSingle(ScStoreItemSave storeSave)
    {
        activeItem = storeSave;
        OpenStoreTabItem();
    }

    private void OpenStoreTabItem()
    {
        storeTabItem.SetStoreItem(activeItem);
        storeTabList.gameObject.SetActive(false);
        storeTabItem.gameObject.SetActive(true);
        SetFirstSelection();
    }

    public void AddStoreItemFlagSeen(ScStoreItemSave storeItemSave)
    {
        // The Contains check keeps duplicates out, so UserSeen runs once per item.
        if (!storeItemsFlagSeen.Contains(storeItemSave))
        {
            storeItemsFlagSeen.Add(storeItemSave);
        }
    }

    public override void GoBackOrClose()
    {
        // Back from an item inside a list returns to the list. In every other case the window
        // closes normally.
        if (useList && storeTabItem.gameObject.activeSelf)
        {
            OpenStoreTabList();
        }
        else
        {
            base.GoBackOrClose();
        }
    }

    public override void BeforeClosing()
    {
        base.BeforeClosing();
        ClearStoreItemsFlags();
    }

    public void ClearStoreItemsFlags()
    {
        for (int i = 0; i < storeItemsFlagSeen.Count; i++)
        {
            storeItemsFlagSeen[i].UserSeen();
        }

        // A new list replaces the old one, so the next session starts with no pending flags.
        storeItemsFlagSeen = new();
    }
}
