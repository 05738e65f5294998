/*
 * Interactable that opens the building options window for one building. Its inspector flags tell
 * that window which actions to offer: manage (with an optional window and tab index), rename,
 * upgrade, move and demolish. A primary interaction first lets the building run its
 * PreOptionsCheck hook, then passes this component to the UI manager.
 */
using UnityEngine;

public class ScBuildingOptions : ScInteractable
{
    [SerializeField] ScBuilding building;
    [SerializeField] bool manageOption = false;
    [SerializeField] Window manageWindow;
    [SerializeField] bool manageTabOption = false;
    [SerializeField] int manageTabIndex = 0;
    [SerializeField] bool renameOption = false;
    [SerializeField] bool upgradeOption = false;
    [SerializeField] bool moveOption = false;
    [SerializeField] bool demolishOption = false;

    public ScBuilding GetBuildingBhvr()
    {
        return building;
    }

    public bool CanManageOption()
    {
        return manageOption;
    }

    public Window GetManagerWindow()
    {
        return manageWindow;
    }

    public bool CanManageTabOption()
    {
        return manageTabOption;
    }

    public int GetManageTabIndex()
    {
        return manageTabIndex;
    }

    public bool CanRenameOption()
    {
        return renameOption;
    }

    public bool CanUpgradeOption()
    {
        return upgradeOption;
    }

    public bool CanMoveOption()
    {
        return moveOption;
    }

    public bool CanDemolishOption()
    {
        return demolishOption;
    }

    public override void InteractPrimary()
    {
        OpenBuildingOptions();
    }

    public void OpenBuildingOptions()
    {
        // The building's check runs before the window opens, so any state it updates is ready when
        // the window reads it.
        building.PreOptionsCheck();
        ScUIManager.Instance.OpenBuildingWindow(this);
    }

}
