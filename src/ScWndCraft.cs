/*
 * Crafting window with three recipe lists, each shown in a serialized sort order: decoration and
 * machine under a shared workbench view, and kitchen on its own. SetUpCraftUI binds recipe saves
 * to pooled rows. SetCraftWindow then shows one category, picks its supporting storage bin and
 * recounts materials from the inventory and that bin. Rows and the details panel read held amounts
 * through GetAmtHave, and a successful craft comes back through CraftPurchased to replay the
 * animation and recount.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScWndCraft : ScWindowBhvr
{
    [Header("WND CRAFTING")]
    [SerializeField] private GameObject recipeBoxPrefab;
    [SerializeField] private GameObject kitchenHeader;
    [SerializeField] private GameObject workbenchHeader;
    [SerializeField] private GameObject wndSubWorkbench;
    [SerializeField] private GameObject wndSubDecoration;
    [SerializeField] private GameObject decorationContentObj;
    [SerializeField] private GameObject wndSubKitchen;
    [SerializeField] private GameObject kitchenContentObj;
    [SerializeField] private GameObject wndSubMachine;
    [SerializeField] private GameObject machineContentObj;
    [SerializeField] private ScWndCraftDetails wndCraftDetails;
    [SerializeField] private Animator uiActionAnim;
    [SerializeField] private RectTransform uiActionRect;
    /// <summary>
    /// Each category's recipe order; the saveID of each entry keys the recipe save lookups in
    /// SetUpCraftUI.
    /// </summary>
    [SerializeField] private ScItemDataCraft[] decorationsSortOrder;
    [SerializeField] private ScItemDataCraft[] kitchenSortOrder;
    [SerializeField] private ScItemDataCraft[] machineSortOrder;

    // Crafting menu
    private CraftType activeCraftType;
    /// <summary>
    /// Storage bin counted toward materials: the refrigerator for kitchen and the workbench bin
    /// otherwise, chosen in ResetCraftCategories.
    /// </summary>
    private ScStorageBinSave supportingStorageBin;

    private List<ScWndCraftRecipeBox> decorationBoxes = new List<ScWndCraftRecipeBox>();
    private List<ScWndCraftRecipeBox> kitchenBoxes = new List<ScWndCraftRecipeBox>();
    private List<ScWndCraftRecipeBox> machineBoxes = new List<ScWndCraftRecipeBox>();

    /// <summary>
    /// Material amounts keyed by itemGroupID, rebuilt by RefreshCraftBoxes and read by GetAmtHave.
    /// </summary>
    private Dictionary<string, int> itemAmtsDict = new Dictionary<string, int>();

    // Wnd subs
    private GameObject activeWndToUse;
    /// <summary>
    /// Tab shown inside activeWndToUse for workbench categories; it is null for kitchen, and
    /// OpenActiveWindow then skips it.
    /// </summary>
    private GameObject activeWndTab;

    // Save Data
    private ScCraftSave craftSave;
    private ScBuildablesManager buildablesManager;

    #region Getters / Setters
    /// <summary>
    /// Bin used with the inventory for materials; the details panel passes it to each material's
    /// UseItem when crafting.
    /// </summary>
    public ScStorageBinSave GetSupportStorageBin() {
        return supportingStorageBin;
    }
    #endregion

    public override void SetUpWindow()
    {
        base.SetUpWindow();
        buildablesManager = ScGameManager.Instance.GetBuildablesManager();
    }

    // Make sure both pages are always set up
    public void SetUpCraftUI(ScCraftSave craftSaveToUse) {
        // Recipe saves are looked up by each sort-order entry's saveID, so entry i of each list
        // follows the serialized array and row i is bound to it.
        craftSave = craftSaveToUse;
        List<ScCraftRecipeSave> kitchenSaves = new List<ScCraftRecipeSave>();
        List<ScCraftRecipeSave> machineSaves = new List<ScCraftRecipeSave>();
        List<ScCraftRecipeSave> decorationSaves = new List<ScCraftRecipeSave>();

        // DECORATIONS - Set up windows based on sort order
        for(int i = 0; i < decorationsSortOrder.Length; i++) {
            ScCraftRecipeSave craftRecipeInfo = craftSave.GetCraftRecipeSave(decorationsSortOrder[i].saveID);
            decorationSaves.Add(craftRecipeInfo);
        }

        // KITCHEN - Set up windows based on sort order
        for(int i = 0; i < kitchenSortOrder.Length; i++) {
            ScCraftRecipeSave craftRecipeInfo = craftSave.GetCraftRecipeSave(kitchenSortOrder[i].saveID);
            kitchenSaves.Add(craftRecipeInfo);
        }

        // MACHINES - Set up windows based on sort order
        for(int i = 0; i < machineSortOrder.Length; i++) {
            ScCraftRecipeSave craftRecipeInfo = craftSave.GetCraftRecipeSave(machineSortOrder[i].saveID);
            machineSaves.Add(craftRecipeInfo);
        }

        // Make sure we have enough boxes
        while(decorationSaves.Count > decorationBoxes.Count) {
            // Rows are only ever added, never removed, so a later call reuses the rows made by
            // earlier ones.
            CreateDecorationBox();
        }
        while(kitchenSaves.Count > kitchenBoxes.Count) {
            CreateKitchenBox();
        }
        while(machineSaves.Count > machineBoxes.Count) {
            CreateMachineBox();
        }

        // DECORATIONS
        for(int i = 0; i < decorationSaves.Count; i++) {
            // Each row gets its save, this window for material amounts, and the shared details
            // panel it fills when chosen.
            decorationBoxes[i].SetCraftPanel(decorationSaves[i], this, wndCraftDetails);
        }
        // KITCHEN
        for(int i = 0; i < kitchenSaves.Count; i++) {
            kitchenBoxes[i].SetCraftPanel(kitchenSaves[i], this, wndCraftDetails);
        }
        // MACHINES
        for(int i = 0; i < machineSaves.Count; i++) {
            machineBoxes[i].SetCraftPanel(machineSaves[i], this, wndCraftDetails);
        }
    }

    #region Create Windows / Boxes
    public void CreateDecorationBox() {
        // Instantiated directly under the category's content object; SetFirstSelection later
        // forces a layout rebuild of that object before selecting a row.
        GameObject newCraftBox = GameObject.Instantiate(recipeBoxPrefab, decorationContentObj.transform.position, Quaternion.identity, decorationContentObj.transform);
        ScWndCraftRecipeBox craftRecipeBox = newCraftBox.GetComponent<ScWndCraftRecipeBox>();
        decorationBoxes.Add(craftRecipeBox);
    }
    public void CreateKitchenBox() {
        GameObject newCraftBox = GameObject.Instantiate(recipeBoxPrefab, kitchenContentObj.transform.position, Quaternion.identity, kitchenContentObj.transform);
        ScWndCraftRecipeBox craftRecipeBox = newCraftBox.GetComponent<ScWndCraftRecipeBox>();
        kitchenBoxes.Add(craftRecipeBox);
    }
    public void CreateMachineBox() {
        GameObject newCraftBox = GameObject.Instantiate(recipeBoxPrefab, machineContentObj.transform.position, Quaternion.identity, machineContentObj.transform);
        ScWndCraftRecipeBox craftRecipeBox = newCraftBox.GetComponent<ScWndCraftRecipeBox>();
        machineBoxes.Add(craftRecipeBox);
    }
    #endregion

    #region Updater Craft Boxes
    public void UpdateRecipeBox(ScCraftRecipeSave craftDataToUpdate) {
        // Routes by the recipe's craft type to the matching list; any other craft type is ignored.
        switch(craftDataToUpdate.craftItem.craftData.GetCraftType()) {
            case CraftType.Decoration:
                UpdateCraftDecorationBox(craftDataToUpdate);
                break;
            case CraftType.Kitchen:
                UpdateKitchenBox(craftDataToUpdate);
                break;
            case CraftType.Machine:
                UpdateCraftMachineBox(craftDataToUpdate);
                break;
            default:
                break;
        }
    }

    public void UpdateCraftDecorationBox(ScCraftRecipeSave craftRecipeToGet) {
        for(int i = 0; i < decorationBoxes.Count; i++) {
            // Matches by craft ID rather than by save object, and refreshes every row with that
            // ID.
            if(decorationBoxes[i].craftRecipeSave.GetCraftID() == craftRecipeToGet.GetCraftID()) {
                decorationBoxes[i].UpdateCraftPanel();
            }
        }
    }

    public void UpdateKitchenBox(ScCraftRecipeSave craftRecipeToGet) {
        for(int i = 0; i < kitchenBoxes.Count; i++) {
            if(kitchenBoxes[i].craftRecipeSave.GetCraftID() == craftRecipeToGet.GetCraftID()) {
                kitchenBoxes[i].UpdateCraftPanel();
            }
        }
    }

    public void UpdateCraftMachineBox(ScCraftRecipeSave craftRecipeToGet) {
        for(int i = 0; i < machineBoxes.Count; i++) {
            if(machineBoxes[i].craftRecipeSave.GetCraftID() == craftRecipeToGet.GetCraftID()) {
                machineBoxes[i].UpdateCraftPanel();
            }
        }
    }

    #endregion

    public override void BeforeOpening()
    {
        base.BeforeOpening();
    }

    #region Window Options
    public void SetCraftWindow(CraftType craftType) {
        // Stores the type first because RefreshCraftBoxes and SetFirstSelection branch on it.
        activeCraftType = craftType;
        ResetCraftCategories(craftType);
        RefreshCraftBoxes();
    }

    private void ResetCraftCategories(CraftType craftType) {
        // Hides both headers and all four sub-windows before the chosen category is shown, so only
        // one category is visible at a time.
        kitchenHeader.SetActive(false);
        workbenchHeader.SetActive(false);
        wndSubWorkbench.SetActive(false);
        wndSubDecoration.SetActive(false);
        wndSubKitchen.SetActive(false);
        wndSubMachine.SetActive(false);

        switch(craftType){
            case (CraftType.Kitchen):
                activeWndToUse = wndSubKitchen;
                activeWndTab = null;
                kitchenHeader.SetActive(true);
                // Fills the details panel from the first kitchen row, so SetUpCraftUI must already
                // have created at least one kitchen row.
                kitchenBoxes[0].SetDetails();
                supportingStorageBin = buildablesManager.GetStorageBinSaveByType(StorageType.Refrigerator);
            break;
            case (CraftType.Decoration):
                activeWndToUse = wndSubWorkbench;
                activeWndTab = wndSubDecoration;
                workbenchHeader.SetActive(true);
                decorationBoxes[0].SetDetails();
                supportingStorageBin = buildablesManager.GetStorageBinSaveByType(StorageType.WorkbenchBin);
            break;
            // Machine and any other type fall through to the machine tab of the workbench.
            case (CraftType.Machine):
            default:
                activeWndToUse = wndSubWorkbench;
                activeWndTab = wndSubMachine;
                workbenchHeader.SetActive(true);
                machineBoxes[0].SetDetails();
                supportingStorageBin = buildablesManager.GetStorageBinSaveByType(StorageType.WorkbenchBin);
            break;
        }
        // OpenActiveWindow also reselects, but SetFirstSelection does nothing unless the window is
        // open.
        OpenActiveWindow();
    }

    public void OpenActiveWindow() {
        activeWndToUse.SetActive(true);
        if(activeWndTab != null) {
            activeWndTab.SetActive(true);
        }
        SetFirstSelection();
    }

    #endregion

    private void RefreshCraftBoxes() {
        // The dictionary depends on supportingStorageBin, so SetCraftWindow calls this only after
        // ResetCraftCategories has chosen the bin.
        itemAmtsDict = ScInventoryManager.Instance.GetItemsAmtsDictionary(true, supportingStorageBin);
        // Kitchen refreshes only kitchen rows; any workbench category refreshes both decoration
        // and machine rows, which share the workbench view and bin.
        if(activeCraftType == CraftType.Kitchen) {
            for(int i = 0; i < kitchenBoxes.Count; i++) {
                kitchenBoxes[i].RefreshCraftStatus();
            }
        }else {
            for(int i = 0; i < decorationBoxes.Count; i++) {
                decorationBoxes[i].RefreshCraftStatus();
            }
            for(int i = 0; i < machineBoxes.Count; i++) {
                machineBoxes[i].RefreshCraftStatus();
            }
        }
    }

    public int GetAmtHave(ScItemData itemNeeded) {
        // Looks up by itemGroupID and returns 0 when the group is not in the dictionary.
        if(itemAmtsDict.ContainsKey(itemNeeded.itemGroupID)) {
            return itemAmtsDict[itemNeeded.itemGroupID];
        }
        return 0;
    }

    public override void SetFirstSelection()
    {
        // Does nothing while the window is closed. Otherwise it prefers the last selection, then
        // the first unlocked row of the active category, then defaultFirstSelect when no row is
        // unlocked or the list is empty.
        if(windowOpen) {
            ScSelectableUI selectableToSet = defaultFirstSelect;
            if(lastSelection != null) {
                selectableToSet = lastSelection;
            }else {
                switch(activeCraftType) {
                    case CraftType.Machine:
                        if(machineBoxes.Count > 0) {
                            // Forces a layout rebuild before selecting, so rows have positions for
                            // navigation.
                            LayoutRebuilder.ForceRebuildLayoutImmediate(machineContentObj.transform as RectTransform);
                            for(int i = 0; i < machineBoxes.Count; i++) {
                                if(machineBoxes[i].IsCraftUnlocked()) {
                                    selectableToSet = machineBoxes[i];
                                    break;
                                }
                            }
                        }
                        break;
                    case CraftType.Kitchen:
                        if(kitchenBoxes.Count > 0) {
                            LayoutRebuilder.ForceRebuildLayoutImmediate(kitchenContentObj.transform as RectTransform);
                            for(int i = 0; i < kitchenBoxes.Count; i++) {
                                if(kitchenBoxes[i].IsCraftUnlocked()) {
                                    selectableToSet = kitchenBoxes[i];
                                    break;
                                }
                            }
                        }
                        break;
                    case CraftType.Decoration:
                        if(decorationBoxes.Count > 0) {
                            LayoutRebuilder.ForceRebuildLayoutImmediate(decorationContentObj.transform as RectTransform);
                            for(int i = 0; i < decorationBoxes.Count; i++) {
                                if(decorationBoxes[i].IsCraftUnlocked()) {
                                    selectableToSet = decorationBoxes[i];
                                    break;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            ScInputManager.Instance.SetSelectable(selectableToSet);
            base.SetFirstSelection();
        }
    }

	public void SwitchToDecorations() {
        // Clearing lastSelection makes SetFirstSelection choose the first unlocked row of the new
        // category instead of a row from the previous one.
        lastSelection = null;
		SetCraftWindow(CraftType.Decoration);
	}
    public void SwitchToMachines() {
        lastSelection = null;
        SetCraftWindow(CraftType.Machine);
    }

    // Anims
    public void CraftPurchased(RectTransform boxRectTransform) {
        // Moves the animation to the crafted row and resets the animator with Rebind before firing
        // the trigger. It then recounts materials so the rows show the new amounts.
        uiActionRect.position = boxRectTransform.position;
        uiActionAnim.Rebind();
        uiActionAnim.SetTrigger("action");
        RefreshCraftBoxes();
    }

}
