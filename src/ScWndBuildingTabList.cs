/*
 * Shows only the building actions the options allow and chooses which one gets focus first.
 * RefreshBuildingOptions toggles each button from the options; the upgrade button is also
 * disabled, with an upgrade-complete marker shown, when the building has no next upgrade.
 * GetFirstSelectionTab returns the first visible button in the order manage, manage tab, rename,
 * upgrade, move, demolish.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScWndBuildingTabList : ScWindowBhvrTab
{
    [SerializeField] private ScSelectableUI manageBtn;
    [SerializeField] private ScSelectableUI manageTabBtn;
    [SerializeField] private ScSelectableUI renameBtn;
    [SerializeField] private ScSelectableUI upgradeBtn;
    [SerializeField] private GameObject upgradeComplete;
    [SerializeField] private ScSelectableUI moveBtn;
    [SerializeField] private ScSelectableUI demolishBtn;

    public override void SetUpTabWindow()
    {
        base.SetUpTabWindow();
    }

    public void RefreshBuildingOptions(ScBuildingOptions buildingOptions, ScBuilding building)
    {
        manageBtn.gameObject.SetActive(buildingOptions.CanManageOption());
        manageTabBtn.gameObject.SetActive(buildingOptions.CanManageTabOption());
        renameBtn.gameObject.SetActive(buildingOptions.CanRenameOption());

        if (buildingOptions.CanUpgradeOption())
        {
            upgradeBtn.gameObject.SetActive(true);
            // With no further upgrade the button stays visible but disabled, and the complete
            // marker is shown beside it.
            if (building.GetNextBuildingUpgrade() == null)
            {
                upgradeBtn.SetDisabledState(true);
                upgradeComplete.SetActive(true);
            }
            else
            {
                upgradeBtn.SetDisabledState(false);
                upgradeComplete.SetActive(false);
            }
        }
        else
        {
            upgradeBtn.gameObject.SetActive(false);
        }

        moveBtn.gameObject.SetActive(buildingOptions.CanMoveOption());
        demolishBtn.gameObject.SetActive(buildingOptions.CanDemolishOption());
    }

    /// <summary>
    /// Visibility alone decides the order, so a disabled upgrade button can still receive first
    /// focus.
    /// </summary>
    public override ScSelectableUI GetFirstSelectionTab()
    {
        if (manageBtn.gameObject.activeSelf)
        {
            return manageBtn;
        }
        else if (manageTabBtn.gameObject.activeSelf)
        {
            return manageTabBtn;
        }
        else if (renameBtn.gameObject.activeSelf)
        {
            return renameBtn;
        }
        else if (upgradeBtn.gameObject.activeSelf)
        {
            return upgradeBtn;
        }
        else if (moveBtn.gameObject.activeSelf)
        {
            return moveBtn;
        }
        else if (demolishBtn.gameObject.activeSelf)
        {
            return demolishBtn;
        }

        return defaultFirstSelect;
    }
}
