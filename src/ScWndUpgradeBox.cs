/*
 * One clickable entry in the upgrade list. The list tab creates it and calls
 * SetUpgradeBoxReferences, which must come before UpdateUpgradeBox and ClickAction because both
 * use those references. The entry shows the upgrade's image and name, plus a new-item marker taken
 * from the store item save.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndUpgradeBox : ScSelectableUI
{
    [Header("WND EXPANSIONS BOX")]
    [SerializeField] TextMeshProUGUI upgradeNameText;
    [SerializeField] Image upgradeImage;
    [SerializeField] GameObject newUpgradeIcon;

    ScStoreItemSave storeItemSave;
    ScUpgradeSave upgradeSave;
    ScWndUpgrade wndUpgrades;
    ScWndUpgradeTabList upgradeTabList;
    
    public void SetUpgradeBoxReferences(ScWndUpgrade wndUpgd, ScWndUpgradeTabList upgdTabList)
    {
        wndUpgrades = wndUpgd;
        upgradeTabList = upgdTabList;
    }

    public void UpdateUpgradeBox(ScStoreItemSave storeItemSaveToSet, ScUpgradeSave upgradeSaveToSave)
    {
        storeItemSave = storeItemSaveToSet;
        upgradeSave = upgradeSaveToSave;

        upgradeImage.sprite = upgradeSave.upgradeData.GetUpgradeImage();
        newUpgradeIcon.SetActive(storeItemSave.IsNewItem());
        // Boxes that show the marker register with the window's notify-when-seen list.
        if (newUpgradeIcon.activeSelf)
        {
            wndUpgrades.AddToNotifyWhenSeenList(this);
        }

        upgradeNameText.text = upgradeSave.upgradeData.GetUpgradeName();
        this.gameObject.SetActive(true);
    }

    public void DisableUpgradeBox()
    {
        this.gameObject.SetActive(false);
    }

    public override void ClickAction()
    {
        // Records this box as the list's last selection so it is reselected on return, then opens
        // the details and marks the item seen.
        upgradeTabList.SetLastSelection(this);
        wndUpgrades.OpenUpgradeTabDetail(storeItemSave);
        HasBeenSeen();
    }

    public override void HasBeenSeen()
    {
        base.HasBeenSeen();
        // The marker check means UserSeen runs only once for each time the marker is shown.
        if (newUpgradeIcon.activeSelf)
        {
            newUpgradeIcon.SetActive(false);
            storeItemSave.UserSeen();
        }
    }
}
