/*
 * Hosts the building upgrade window with its single detail tab. SetUpUpgradeBuilding must be
 * called before opening, since BeforeOpening resets the tab and then fills it from the stored
 * building's next upgrade through OpenUpgradeTabDetail.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScWndBuildingUpgrade : ScWindowBhvr
{
    [Header("WND UPGRADE BUILDING")]
    [SerializeField] private ScWndBuildingUpgradeTabDetail tabDetail;

    private ScBuilding buildingToUpgd;

    public override void SetUpWindow()
    {
        tabDetail.SetUpTabWindow();
        base.SetUpWindow();
    }

    public void SetUpUpgradeBuilding(ScBuilding building)
    {
        buildingToUpgd = building;
    }

    public override void BeforeOpening()
    {
        tabDetail.ResetTabWindow();
        OpenUpgradeTabDetail();
        base.BeforeOpening();
    }

    public override void SetFirstSelection()
    {
        if (windowOpen)
        {
            ScSelectableUI selectable = defaultFirstSelect;
            // The tab's choice always replaces the default assigned above.
            selectable = tabDetail.GetFirstSelectionTab();
            ScInputManager.Instance.SetSelectable(selectable);
            base.SetFirstSelection();
        }
    }

    public void OpenUpgradeTabDetail()
    {
        tabDetail.SetBuildingUpgradeDetails(buildingToUpgd);
        tabDetail.gameObject.SetActive(true);
        SetFirstSelection();
    }
}
