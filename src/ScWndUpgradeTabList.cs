/*
 * List tab that builds upgrade boxes for a store set's items in a given store. SetUpTabWindow must
 * run first to cache the managers. SetUpgradeList queries the catalog, drops restricted upgrades
 * and grows the pooled box list as needed. It fills the boxes from index 0, disables the extras,
 * and shows the empty panel when no box is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScWndUpgradeTabList : ScWindowBhvrTab
{
    [SerializeField] ScWndUpgrade wndUpgrade;
    [SerializeField] ScStoreSetData storeSetForWindow;
    [SerializeField] GameObject upgradeBoxPrefab, upgradeBoxParent;
    [SerializeField] ScScrollSmart scrollSmart;
    [SerializeField] GameObject emptyUpgradeStorePanel;

    /// <summary>
    /// A pool that only grows; surplus boxes are disabled and reused later.
    /// </summary>
    List<ScWndUpgradeBox> upgradeBoxes = new List<ScWndUpgradeBox>();
    Store activeStore;
    ScStoreManager storeManager;
    ScUpgradeManager upgradeManager;

    public override void SetUpTabWindow()
    {
        storeManager = ScGameManager.Instance.GetStoreManager();
        upgradeManager = ScGameManager.Instance.GetUpgradeManager();
        base.SetUpTabWindow();
    }

    public override void ResetTabWindow()
    {
        base.ResetTabWindow();
        scrollSmart.ResetScrollPosition();
    }

    public void SetUpgradeList(Store storeToUse)
    {
        activeStore = storeToUse;
        ScStoreCatelogSave storeCatelog = storeManager.GetStoreCatalogSave(activeStore);
        List<ScStoreItemSave> upgradeSet = storeManager.QueryStoreSetList(storeCatelog, storeSetForWindow);

        List<ScStoreItemSave> upgradeSetUnrestricted = new List<ScStoreItemSave>();
        for (int i = 0; i< upgradeSet.Count; i++)
        {
            // Restriction is read through the upgrade save's data. For example, an expansion whose
            // map save has no tiles is left out.
            if (!upgradeManager.GetUpgradeSave(upgradeSet[i].storeItemData.upgradeForSale).upgradeData.Restricted())
            {
                upgradeSetUnrestricted.Add(upgradeSet[i]);
            }
        }

        // Example: three boxes and five unrestricted upgrades create two new boxes. A later list
        // of two disables boxes 2 to 4.
        while (upgradeSetUnrestricted.Count > upgradeBoxes.Count)
        {
            CreateUpgradeBox();
        }

        for (int i = 0; i < upgradeBoxes.Count; i++)
        {
            if (upgradeSetUnrestricted.Count > i)
            {
                ScUpgradeSave upgradeSave = upgradeManager.GetUpgradeSave(upgradeSetUnrestricted[i].storeItemData.upgradeForSale);
                upgradeBoxes[i].UpdateUpgradeBox(upgradeSetUnrestricted[i], upgradeSave);
            }
            else
            {
                upgradeBoxes[i].DisableUpgradeBox();
            }
        }
        CheckIfAllUpgradesComplete();
    }

    public void CreateUpgradeBox()
    {
        ScWndUpgradeBox newBox = Instantiate(upgradeBoxPrefab, upgradeBoxParent.transform).GetComponent<ScWndUpgradeBox>();
        newBox.SetUpgradeBoxReferences(wndUpgrade, this);
        upgradeBoxes.Add(newBox);
    }

    public override ScSelectableUI GetFirstSelectionTab()
    {
        // Rebuilds the layout of the box parent before a box is chosen.
        UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(upgradeBoxParent.transform as RectTransform);
        ScSelectableUI selectionToSet = defaultFirstSelect;
        // A remembered selection wins. Otherwise the first active box is used, which is box 0
        // because boxes are filled from index 0.
        if (lastSelection != null)
        {
            selectionToSet = lastSelection;
        }
        else if (upgradeBoxes.Count > 0 && upgradeBoxes[0].gameObject.activeSelf)
        {
            for (int i = 0; i < upgradeBoxes.Count; i++)
            {
                if (upgradeBoxes[i].gameObject.activeSelf)
                {
                    selectionToSet = upgradeBoxes[i];
                    break;
                }
            }
        }
        return selectionToSet;
    }

    void CheckIfAllUpgradesComplete()
    {
        // The empty panel appears only when every box is inactive, for example when every upgrade
        // is restricted or the set is empty.
        for (int i = 0; i < upgradeBoxes.Count; i++)
        {
            if (upgradeBoxes[i].gameObject.activeSelf)
            {
                emptyUpgradeStorePanel.SetActive(false);
                return;
            }
        }
        emptyUpgradeStorePanel.SetActive(true);

    }
}
