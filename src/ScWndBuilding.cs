/*
 * Runs the building options window, which shows the selected building's picture and name, a list
 * tab of actions, and support tabs of which one is chosen by a manage tab index.
 * UpdateBuildingDetails loads a building's options, stores the manage window and tab index when
 * those options exist, refreshes the list tab and opens it. Action buttons then close the window
 * and hand off to the building. Demolition first goes through a confirmation message box, and a
 * confirmed answer makes the next SetFirstSelection close the window.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScWndBuilding : ScWindowBhvr
{
    [SerializeField] private Image buildingImage;
    [SerializeField] private TextMeshProUGUI buildingName;
    [SerializeField] private ScWndBuildingTabList tabList;
    [SerializeField] private ScWindowBhvrTab[] tabSupportArray;
    [SerializeField] private string demolishKey;

    private ScBuilding buildingBhvr;

    /// <summary>
    /// Kept from the last UpdateBuildingDetails whose options allowed managing; ManageBuilding
    /// opens it right after closing this window.
    /// </summary>
    private Window manageWindow;
    private int manageTabIndex;
    /// <summary>
    /// Set after a confirmed demolish so the next SetFirstSelection closes the window instead of
    /// restoring focus.
    /// </summary>
    private bool closeAfterOverlayCloses;
    private bool subscribeDemolish; // subscribed to demolish

    /// <summary>
    /// Removes the demolish listener if the window is disabled while the confirmation box is
    /// pending.
    /// </summary>
    public void OnDisable()
    {
        if (subscribeDemolish)
        {
            ScUIManager.Instance.OptionSelectedListeners -= DemolishConfirmation;
            subscribeDemolish = false;
        }
    }

    public override void SetUpWindow()
    {
        base.SetUpWindow();
        for (int i = 0; i < tabSupportArray.Length; ++i)
        {
            tabSupportArray[i].SetUpTabWindow();
        }
    }

    public virtual void UpdateBuildingDetails(ScBuildingOptions buildingOptions)
    {
        closeAfterOverlayCloses = false;
        buildingBhvr = buildingOptions.GetBuildingBhvr();
        buildingImage.sprite = buildingBhvr.GetBuildingItem().itemSprite;
        buildingName.text = buildingBhvr.GetBuildingName();

        // Set data
        if (buildingOptions.CanManageOption())
        {
            manageWindow = buildingOptions.GetManagerWindow();
        }
        if (buildingOptions.CanManageTabOption())
        {
            manageTabIndex = buildingOptions.GetManageTabIndex();
        }
        tabList.RefreshBuildingOptions(buildingOptions, buildingBhvr);

        // Defaults
        OpenBuildingListTab();
    }

    public void ManageBuilding()
    {
        CloseSelf();
        ScUIManager.Instance.OpenWindow(manageWindow);
    }

    public void RenameBuilding()
    {
        CloseSelf();
        buildingBhvr.RenameBuilding();
    }

    public void UpgradeBuilding()
    {
        CloseSelf();
        buildingBhvr.OpenWindowUpgradeBuilding();
    }

    /// <summary>
    /// Move mode is activated before the window closes, whereas the other actions close the window
    /// first.
    /// </summary>
    public void MoveBuilding()
    {
        buildingBhvr.ActivateMoveMode();
        CloseSelf();
    }

    /// <summary>
    /// A building that cannot be torn down gets an info box with its failure message, and the
    /// window closes without asking.
    /// </summary>
    public void DemolishBuilding()
    {
        if (buildingBhvr.CanTearDown())
        {
            ConfirmDemolish();
        }
        else
        {
            buildingBhvr.CreateInfoBox(buildingBhvr.TeardownFailMessage());
            CloseSelf();
        }
    }

    /// <summary>
    /// $itemName in the localized text is replaced with the building item's name before the box is
    /// shown; subscribing first lets the answer reach DemolishConfirmation.
    /// </summary>
    public void ConfirmDemolish()
    {
        ScUIManager.Instance.OptionSelectedListeners += DemolishConfirmation;
        subscribeDemolish = true;
        ScGeneralText text = ScLocalizationManager.Instance.GetText(demolishKey);
        text = ScUIManager.Instance.ReplaceSmartText(text, "$itemName", buildingBhvr.GetBuildingItem().itemName);
        ScUIManager.Instance.CreateMessageBoxGenTex(text);
    }

    /// <summary>
    /// Unsubscribes on any answer; only option value 2 starts removal and flags the window to
    /// close.
    /// </summary>
    public void DemolishConfirmation(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -= DemolishConfirmation;
        subscribeDemolish = false;

        if (optionSelected == 2)
        {
            closeAfterOverlayCloses = true;
            buildingBhvr.RemoveBuildingSequence();
        }
    }

    public override void SetFirstSelection()
    {
        if (windowOpen)
        {
            if (closeAfterOverlayCloses)
            {
                CloseSelf();
            }
            else
            {
                ScSelectableUI selectable = defaultFirstSelect;
                if (this.tabList.gameObject.activeSelf)
                {
                    selectable = tabList.GetFirstSelectionTab();
                }
                else
                {
                    // The loop has no break, so if several support tabs were active the last one
                    // supplies the selection.
                    for (int i = 0; i < tabSupportArray.Length; ++i)
                    {
                        if (tabSupportArray[i].gameObject.activeSelf)
                        {
                            selectable = tabSupportArray[i].GetFirstSelectionTab();
                        }
                    }
                }
                ScInputManager.Instance.SetSelectable(selectable);
                base.SetFirstSelection();
            }
        }
    }

    public void OpenBuildingListTab()
    {
        tabList.gameObject.SetActive(true);
        for (int i = 0; i < tabSupportArray.Length; ++i)
        {
            tabSupportArray[i].gameObject.SetActive(false);
        }
        SetFirstSelection();
    }

    /// <summary>
    /// Only the support tab at manageTabIndex is reset and shown; for example, with three tabs and
    /// index 1, tabs 0 and 2 are hidden. An index outside the array hides all of them.
    /// </summary>
    public void OpenBuildingSupportTab()
    {
        tabList.gameObject.SetActive(false);
        for (int i=0; i<tabSupportArray.Length; ++i)
        {
            if (i == manageTabIndex)
            {
                tabSupportArray[i].ResetTabWindow();
                tabSupportArray[i].gameObject.SetActive(true);
            }
            else
            {
                tabSupportArray[i].gameObject.SetActive(false);
            }
        }
        SetFirstSelection();
    }

    /// <summary>
    /// Going back from any support tab returns to the list; only from the list does it close the
    /// window.
    /// </summary>
    public override void GoBackOrClose()
    {
        if (!tabList.gameObject.activeSelf)
        {
            OpenBuildingListTab();
        }
        else
        {
            base.GoBackOrClose();
        }
    }
}
