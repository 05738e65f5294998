/*
 * Drives the window shown when a storage object is opened. SetUpStorageBin must run before the
 * window opens: it records the bin and its save record, reparents the bin's slot panel into this
 * window, loads the saved sprite variant, and picks the open and close sounds and the header text
 * by storage type. BeforeOpening then resets the per-session state and borrows the inventory
 * manager's slots and details panels. While the window is open, sort buttons toggle each list
 * between two orders and arrow buttons cycle the buildable's sprite variants. Closing writes the
 * chosen sprite back, hands the storage item list to the bin, and opens the rename window if one
 * was requested.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndStorage : ScWindowBhvr
{
    [Header("WND STORAGE")]
    [SerializeField] private TextMeshProUGUI headerText;
    /// <summary>
    /// Localization keys read in SetUpStorageBin: refrigerators use the kitchen key, workbench bins
    /// use the workbench key, and the other handled types use the storage key.
    /// </summary>
    [SerializeField] private string storageHeaderKey;
    [SerializeField] private string workbenchHeaderKey;
    [SerializeField] private string kitchenHeaderKey;
    [SerializeField] private Image storageImage;
    [SerializeField] private GameObject btnLeftSpriteOption;
    [SerializeField] private GameObject btnRightSpriteOption;
    [SerializeField] private ScSelectableUI btnLockTools;
    [SerializeField] private ScSelectableUI btnUnlockTools;

    [SerializeField] private TextMeshProUGUI binName;
    [SerializeField] private Transform containerForInventoryDetails;
    [SerializeField] private Transform containerForSlots;
    [SerializeField] private Transform containerForStorageSlots;

    /// <summary>
    /// These pairs are copied into the inherited sfxOpen and sfxClose. Dressers reuse the bookcase
    /// sounds and workbench bins reuse the bin sounds.
    /// </summary>
    [SerializeField] private ScSoundData sfxBinOpen;
    [SerializeField] private ScSoundData sfxBinClose;
    [SerializeField] private ScSoundData sfxBookcaseOpen;
    [SerializeField] private ScSoundData sfxBookcaseClose;
    [SerializeField] private ScSoundData sfxLockerOpen;
    [SerializeField] private ScSoundData sfxLockerClose;
    [SerializeField] private ScSoundData sfxRefrigeratorOpen;
    [SerializeField] private ScSoundData sfxRefrigeratorClose;

    /// <summary>
    /// Only SetUpStorageBin sets these two fields, and BeforeClosing and AfterClosing dereference
    /// them, so setup must happen before the window closes.
    /// </summary>
    private ScStorageBinSave storageBinSave;
    private ScStorageBin openBin;

    private ScItemDataBuildable buildData;
    /// <summary>
    /// Set by RenameStorageBin and read in AfterClosing, so the rename window opens only after this
    /// window has finished closing.
    /// </summary>
    private bool renameBin;

    private int spriteVariantsCount;
    /// <summary>
    /// Kept within 0 to spriteVariantsCount - 1 by the wrap-around in the increase and decrease
    /// methods.
    /// </summary>
    private int activeSpriteIndex;

    /// <summary>
    /// Sort toggles, each 0 or 1, naming the order the next press applies. RefreshSortIndex sets
    /// all of them back to 0 on every opening.
    /// </summary>
    private int sortValueInv;
    private int sortCatInv;
    private int sortAToZInv;
    private int sortValueStor;
    private int sortCatStor;
    private int sortAToZStor;

    /// <summary>
    /// Local copy of the player's lock-tool-sort setting. It decides which of the two lock buttons
    /// is shown.
    /// </summary>
    private bool lockToolSort;

    public void SetUpStorageBin(ScStorageBinSave binSave, ScStorageBin bin, Transform storageSlots)
    {
        storageBinSave = binSave;
        openBin = bin;

        // Passing false for worldPositionStays makes the slot panel keep its local layout values
        // under the new parent instead of its old world position.
        storageSlots.SetParent(containerForStorageSlots, false);

        activeSpriteIndex = storageBinSave.GetStorageSpriteIndex();
        buildData = openBin.GetBuildingItem().buildData;
        spriteVariantsCount = buildData.GetStorageSpriteCount();
        // The arrow buttons appear only when there is more than one variant to cycle through.
        btnLeftSpriteOption.SetActive(spriteVariantsCount > 1);
        btnRightSpriteOption.SetActive(spriteVariantsCount > 1);
        binName.text = binSave.GetStorageBinName();
        // A storage type not listed here leaves the sounds and header from the previous setup in
        // place.
        switch (bin.GetStorageType())
        {
            case StorageType.Bin:
                sfxOpen = sfxBinOpen;
                sfxClose = sfxBinClose;
                headerText.text = ScLocalizationManager.Instance.GetUIText(storageHeaderKey).InterfaceText;
                break;
            case StorageType.Bookcase:
                sfxOpen = sfxBookcaseOpen;
                sfxClose = sfxBookcaseClose;
                headerText.text = ScLocalizationManager.Instance.GetUIText(storageHeaderKey).InterfaceText;
                break;
            case StorageType.Locker:
                sfxOpen = sfxLockerOpen;
                sfxClose = sfxLockerClose;
                headerText.text = ScLocalizationManager.Instance.GetUIText(storageHeaderKey).InterfaceText;
                break;
            case StorageType.Refrigerator:
                sfxOpen = sfxRefrigeratorOpen;
                sfxClose = sfxRefrigeratorClose;
                headerText.text = ScLocalizationManager.Instance.GetUIText(kitchenHeaderKey).InterfaceText;
                break;
            case StorageType.Dresser:
                sfxOpen = sfxBookcaseOpen;
                sfxClose = sfxBookcaseClose;
                headerText.text = ScLocalizationManager.Instance.GetUIText(storageHeaderKey).InterfaceText;
                break;
            case StorageType.WorkbenchBin:
                sfxOpen = sfxBinOpen;
                sfxClose = sfxBinClose;
                headerText.text = ScLocalizationManager.Instance.GetUIText(workbenchHeaderKey).InterfaceText;
                break;
        }
    }

    public override void BeforeOpening()
    {
        // Cleared on every opening so a rename request from an earlier session cannot reopen the
        // rename window.
        renameBin = false;
        SetStorageImage();
        // Every sort button restarts at its first order each time the window opens.
        RefreshSortIndex();

        lockToolSort = ScPlayerStats.Instance.GetLockToolSort();
        SetUpLockButtons();

        // The slots and details panels are shared with other windows, so they are moved under this
        // window's containers on each opening.
        ScInventoryManager.Instance.MoveSlotsPanel(containerForSlots);
        ScInventoryManager.Instance.MoveInventoryDetails(containerForInventoryDetails);
        ScInventoryManager.Instance.WndStorageOpen(true);
        base.BeforeOpening();
    }

    public override void SetFirstSelection()
    {
        // A pending lastSelection takes priority and is cleared so it applies only once. Otherwise
        // focus goes to the inventory slot the manager reports as in focus.
        ScSelectableUI tempSelect = defaultFirstSelect;
        if (lastSelection != null)
        {
            tempSelect = lastSelection;
            lastSelection = null;
        }
        else
        {
            tempSelect = ScInventoryManager.Instance.GetInventorySlotInFocus();
        }

        ScInputManager.Instance.SetSelectable(tempSelect);
        base.SetFirstSelection();
    }

    public void IncreaseStorageSprite()
    {
        // Wraps forward. With 3 variants, index 2 becomes 3, which is not below the count, so it
        // resets to 0.
        activeSpriteIndex++;
        if (activeSpriteIndex >= spriteVariantsCount)
        {
            activeSpriteIndex = 0;
        }

        SetStorageImage();
    }

    public void DecreaseStorageSprite()
    {
        // Wraps backward. With 3 variants, index 0 becomes -1 and is set to 2.
        activeSpriteIndex--;
        if (activeSpriteIndex < 0)
        {
            activeSpriteIndex = spriteVariantsCount - 1;
        }

        SetStorageImage();
    }

    private void SetStorageImage()
    {
        // The preview always shows the downward-facing sprite of the chosen variant.
        storageImage.sprite = buildData.GetStorageSprite(activeSpriteIndex, WalkDirection.Down);
    }

    public void RenameStorageBin()
    {
        // Only flags the request here. AfterClosing opens the rename window once this window is
        // closed.
        renameBin = true;
        CloseSelf();
    }

    public void LockOrUnlockToolSorting()
    {
        // The new value is stored in the player stats so it carries across windows.
        lockToolSort = !lockToolSort;
        ScPlayerStats.Instance.SetLockToolSort(lockToolSort);
        SetUpLockButtons();

        //When this is pressed, we want the focus to shift to the cursor's lock equivalent.
        if (lockToolSort)
        {
            // SetUpLockButtons has just hidden the pressed button, so focus moves to the one now
            // visible. SetFirstSelection consumes lastSelection right away.
            lastSelection = btnLockTools;
        }
        else
        {
            lastSelection = btnUnlockTools;
        }

        SetFirstSelection();
    }

    private void SetUpLockButtons()
    {
        btnLockTools.gameObject.SetActive(lockToolSort);
        btnUnlockTools.gameObject.SetActive(!lockToolSort);
    }

    /// <summary>
    /// Each sort method applies the order for the current index and then advances it, wrapping 1
    /// back to 0. The first press sorts A to Z, the second Z to A, and the third A to Z again.
    /// </summary>
    public void SortInventoryAToZ()
    {
        //0 == a to z
        //1 == z to a
        switch (sortAToZInv)
        {
            case 0:
                ScInventoryManager.Instance.SortInventoryAToZ();
                break;

            case 1:
                ScInventoryManager.Instance.SortInventoryZToA();
                break;
        }

        sortAToZInv++;
        if (sortAToZInv > 1)
        {
            sortAToZInv = 0;
        }
    }

    public void SortInventoryCategory()
    {
        //0 == AZ
        //1 == ZA

        switch (sortCatInv)
        {
            case 0:
                ScInventoryManager.Instance.SortInventoryCategoryAZ();
                break;

            case 1:
                ScInventoryManager.Instance.SortInventoryCategoryZA();
                break;
        }

        sortCatInv++;
        if (sortCatInv > 1)
        {
            sortCatInv = 0;
        }
    }

    /// <summary>
    /// The first press puts high values first and the next puts low values first, alternating after
    /// that.
    /// </summary>
    public void SortInventoryValue()
    {
        switch (sortValueInv)
        {
            case 0:
                ScInventoryManager.Instance.SortInventoryHighValue();
                break;

            case 1:
                ScInventoryManager.Instance.SortInventoryLowValue();
                break;
        }

        sortValueInv++;
        if (sortValueInv > 1)
        {
            sortValueInv = 0;
        }
    }

    /// <summary>
    /// Storage-side counterparts of the inventory sorts, with their own indices so the two lists
    /// toggle independently.
    /// </summary>
    public void SortStorageAToZ()
    {
        //0 == a to z
        //1 == z to a
        switch (sortAToZStor)
        {
            case 0:
                ScInventoryManager.Instance.SortStorageAToZ();
                break;

            case 1:
                ScInventoryManager.Instance.SortStorageZToA();
                break;
        }

        sortAToZStor++;
        if (sortAToZStor > 1)
        {
            sortAToZStor = 0;
        }
    }

    public void SortStorageCategory()
    {
        //0 == AZ
        //1 == ZA
        switch (sortCatStor)
        {
            case 0:
                ScInventoryManager.Instance.SortStorageCategoryAZ();
                break;

            case 1:
                ScInventoryManager.Instance.SortStorageCategoryZA();
                break;
        }

        sortCatStor++;
        if (sortCatStor > 1)
        {
            sortCatStor = 0;
        }
    }

    public void SortStorageValue()
    {
        switch (sortValueStor)
        {
            case 0:
                ScInventoryManager.Instance.SortStorageHighValue();
                break;

            case 1:
                ScInventoryManager.Instance.SortStorageLowValue();
                break;
        }

        sortValueStor++;
        if (sortValueStor > 1)
        {
            sortValueStor = 0;
        }
    }

    private void RefreshSortIndex()
    {
        sortAToZInv = 0;
        sortCatInv = 0;
        sortValueInv = 0;
        sortAToZStor = 0;
        sortCatStor = 0;
        sortValueStor = 0;
    }

    public override void BeforeClosing()
    {
        base.BeforeClosing();
        // The sprite index is saved before the bin refreshes, so UpdateStorageSprite shows the
        // variant chosen in this window.
        storageBinSave.SetStorageSpriteIndex(activeSpriteIndex);
        openBin.UpdateStorageSprite();
    }

    public override void AfterClosing()
    {
        base.AfterClosing();
        // The bin receives the manager's current storage item list, so changes made while the
        // window was open are kept in the bin.
        var binItemList = ScInventoryManager.Instance.GetStorageBinItemsList();
        openBin.CloseStorageBin(binItemList);

        ScInventoryManager.Instance.WndStorageOpen(false);

        if (renameBin)
        {
            ScUIManager.Instance.OpenRenameStorageBin(openBin);
        }
    }
}
