/*
 * Upgrade store window that switches between a list tab and a detail tab. SetUpWindow initializes
 * both tabs before the base setup, and SetUpUpgradeStore fills the list from a store. Each opening
 * resets both tabs and shows the list. Opening one tab hides the other and selects again, and
 * going back from the details returns to the list instead of closing.
 */
using UnityEngine;

public class ScWndUpgrade : ScWindowBhvr
{
    [Header("WND EXPANSIONS")]
    [SerializeField] ScWndUpgradeTabList upgradeTabList;
    [SerializeField] ScWndUpgradeTabDetail upgradeTabDetail;
    
    public override void SetUpWindow()
    {
        upgradeTabList.SetUpTabWindow();
        upgradeTabDetail.SetUpTabWindow();
        base.SetUpWindow();
    }

    public void SetUpUpgradeStore(Store storeToUse)
    {
        upgradeTabList.SetUpgradeList(storeToUse);
    }

    public override void BeforeOpening()
    {
        upgradeTabList.ResetTabWindow();
        upgradeTabDetail.ResetTabWindow();
        OpenUpgradeTabList();
        base.BeforeOpening();
    }
    public override void SetFirstSelection()
    {
        // Acts only while the window is open. It takes the active tab's first selection, or
        // defaultFirstSelect when neither tab is active.
        if (windowOpen)
        {
            ScSelectableUI selectionChosen = defaultFirstSelect;
            if (upgradeTabList.gameObject.activeSelf)
            {
                selectionChosen = upgradeTabList.GetFirstSelectionTab();
            }
            else if (upgradeTabDetail.gameObject.activeSelf)
            {
                selectionChosen = upgradeTabDetail.GetFirstSelectionTab();
            }
            ScInputManager.Instance.SetSelectable(selectionChosen);
            base.SetFirstSelection();
        }
    }

    public void OpenUpgradeTabDetail(ScStoreItemSave storeSave)
    {
        // The details are filled in before the tab is shown and the first selection is set.
        upgradeTabDetail.UpdateDetails(storeSave);
        upgradeTabList.gameObject.SetActive(false);
        upgradeTabDetail.gameObject.SetActive(true);
        SetFirstSelection();
    }

    public void OpenUpgradeTabList()
    {
        upgradeTabDetail.gameObject.SetActive(false);
        upgradeTabList.gameObject.SetActive(true);
        SetFirstSelection();
    }

    public override void GoBackOrClose()
    {
        if (upgradeTabDetail.gameObject.activeSelf)
        {
            OpenUpgradeTabList();
        }
        else
        {
            base.GoBackOrClose();
        }
    }

}
