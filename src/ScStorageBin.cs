/*
 * Storage bin building and its serializable save record. On setup the bin fetches its save from
 * the buildables manager and reads the item list and name. If the list is empty, it gets a fresh
 * slot list from the inventory manager and saves it immediately. Opening the bin hands the list
 * and slot panel to the inventory and UI managers. CloseStorageBin takes the edited list back, and
 * DisableBuilding writes whatever list the bin holds to the manager. Hovering shows the bin's name
 * either in the HUD or as a mouse tooltip, and two flags record which display has to be cleared.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class ScStorageBin : ScBuilding
{
    [Header("STORAGE BIN")]
    [SerializeField] private Transform storageSlotsPanel;
    [SerializeField] private Transform storageSlotsPanelParent;


    // Shared
    private List<ScItemSave> storageItems = new List<ScItemSave>();
    private ScStorageBinSave storageBinSave;
    private ScBuildablesManager buildableManager;
    /// <summary>
    /// True only when this setup generated the slot list. It is passed to the inventory manager
    /// each time the window opens.
    /// </summary>
    private bool itemsGenerated;
    private string binName = string.Empty;
    /// <summary>
    /// These record which name display hover turned on, so hover end and DisableBuilding clear only
    /// that one.
    /// </summary>
    private bool tooltipNameActive;
    private bool hudNameActive;



    public StorageType GetStorageType()
    {
        return building.buildData.storageType;
    }

    public override void DisableBuilding()
    {
        // Saves the current list, which CloseStorageBin may have replaced since setup.
        buildableManager.SaveStorageBinList(uniqueId, storageItems);

        // shut-down naming bins
        if (tooltipNameActive)
        {
            ScMouse.Instance.DeactivateTooltipBasic(binName);
            tooltipNameActive = false;
        }
        if (hudNameActive)
        {
            ScUIManager.Instance.UpdateHudStorageBinName(string.Empty);
            hudNameActive = false;
        }
    }

    public override void SetUpBuildingType()
    {
        buildableManager = ScGameManager.Instance.GetBuildablesManager();
        storageBinSave = buildableManager.GetStorageBinItemList(uniqueId, building);
        storageItems = storageBinSave.GetStorageBinList();

        // update the sprite according to the save
        UpdateStorageBinName();
        UpdateStorageSprite();

        // An empty list means no slots exist yet, so the bin is treated as newly placed: the build
        // animation plays and slots are created.
        if (storageItems.Count == 0)
        {
            // trigger the "build" anim
            animator.SetTrigger("isPlaced");

            storageItems = ScInventoryManager.Instance.CreateNewStorageList(storageSlotsPanel);
            // Saved right away so the manager holds the generated slots even if the bin is never
            // opened.
            buildableManager.SaveStorageBinList(uniqueId, storageItems);
            itemsGenerated = true;
        }
        else
        {
            itemsGenerated = false;
        }
    }


    // Interactables
    public override void InteractPrimary()
    {
        OpenStorageWindow();
    }

    public void OpenStorageWindow()
    {
        ScInventoryManager.Instance.SetUpStorageBin(storageItems, storageSlotsPanel, itemsGenerated);

        ScUIManager.Instance.OpenStorageWindow(storageBinSave, this, storageSlotsPanel);
    }

    public override void InteractSecondary()
    {
        // Refrigerators and workbench bins ignore secondary interaction, so they cannot be torn
        // down this way.
        if (building.buildData.storageType == StorageType.Refrigerator ||
            building.buildData.storageType == StorageType.WorkbenchBin)
        {
            return;
        }

        // Teardown requires every slot to be empty; otherwise an info box reports the failure.
        if (CanTearDown())
        {
            StartTearDown();
        }
        else
        {
            CreateInfoBox(ItemInfoBoxKey.teardown_fail);
        }
    }

    public override void InteractableHover(bool active)
    {
        if (active)
        {
            // you applied a name to the bin, so show it
            if (!string.IsNullOrEmpty(binName))
            {
                // Gamepad layouts show the name in the HUD, and every other layout uses the mouse
                // tooltip.
                if (ScInputManager.Instance.GetActiveLayoutType() == ActiveLayoutType.gamepad)
                {
                    ScUIManager.Instance.UpdateHudStorageBinName(binName);
                    hudNameActive = true;
                }
                else
                {
                    ScMouse.Instance.ActivateTooltipBasic(binName);
                    tooltipNameActive = true;
                }
            }
        }
        else
        {
            if (tooltipNameActive)
            {
                ScMouse.Instance.DeactivateTooltipBasic(binName);
                tooltipNameActive = false;
            }
            if (hudNameActive)
            {
                ScUIManager.Instance.UpdateHudStorageBinName(string.Empty);
                hudNameActive = false;
            }
        }
    }

    public void UpdateStorageSprite()
    {
        // The sprite comes from the save's sprite index combined with the tile's facing direction.
        body.sprite = GetStorageBinSprite(mapTileSave.GetBuildingFaceDirection());
    }

    private void UpdateStorageBinName()
    {
        binName = storageBinSave.GetStorageBinName();
    }

    public string GetStorageBinName()
    {
        return storageBinSave.GetStorageBinName();
    }

    public void RenameStorageBin(string newName)
    {
        storageBinSave.RenameStorageBin(newName);
        // Refreshes the cached binName that hover displays.
        UpdateStorageBinName();
    }

    public Sprite GetStorageBinSprite(WalkDirection dirToGet)
    {
        return building.buildData.GetStorageSprite(storageBinSave.GetStorageSpriteIndex(), dirToGet);
    }

    /// <summary>
    /// Adopts the list handed back by the closed window. It then hides the parent and moves the
    /// slot panel back under it, keeping local transform values because worldPositionStays is
    /// false.
    /// </summary>
    public void CloseStorageBin(List<ScItemSave> newItemsList)
    {
        storageItems = newItemsList;
        storageSlotsPanelParent.gameObject.SetActive(false);
        storageSlotsPanel.SetParent(storageSlotsPanelParent, false);
    }

    public override bool CanTearDown()
    {
        // A slot counts as filled when its ItemID differs from the empty string. An empty list
        // passes.
        for (int i = 0; i < storageItems.Count; i++)
        {
            if (storageItems[i].ItemID() != string.Empty)
            {
                return false;
            }
        }

        return true;
    }

    public override void RemoveBuildingTypeExtras()
    {
        buildableManager.DeleteStorageBinSave(uniqueId);
    }
}


/// <summary>
/// Serialized record of one bin: id, storage type, sprite index, slot list, name and the bin's own
/// item id. The item data object is not serialized and is looked up from the id when needed.
/// </summary>
[System.Serializable]
public class ScStorageBinSave
{
    private string storageBinId;
    private StorageType storageType;
    private int spriteIndex;
    private List<ScItemSave> storageItems = new List<ScItemSave>();
    private string storageItemId;
    [System.NonSerialized] private ScItemData storageItemData;
    private string storageBinName = string.Empty;

    public string GetStorageBinID()
    {
        return storageBinId;
    }

    public StorageType GetStorageType()
    {
        return storageType;
    }

    public List<ScItemSave> GetStorageBinList()
    {
        return storageItems;
    }

    public int GetStorageSpriteIndex()
    {
        return spriteIndex;
    }

    /// <summary>
    /// Field initializers still run here, so storageItems and storageBinName start empty before any
    /// saved values are applied.
    /// </summary>
    [JsonConstructor]
    private ScStorageBinSave()
    {
    }

    public ScStorageBinSave(string binID, int spriteDefault, ScItemData storageItem)
    {
        storageBinId = binID;
        spriteIndex = spriteDefault;
        storageItems = new List<ScItemSave>();
        storageItemId = storageItem.saveID;
        storageItemData = storageItem;
        // The storage type is copied from the item's build data at creation.
        storageType = storageItem.buildData.storageType;
    }

    public void UpdateStorageItems(List<ScItemSave> itemSaveList)
    {
        storageItems = itemSaveList;
    }

    public void SetStorageSpriteIndex(int newIndex)
    {
        spriteIndex = newIndex;
    }

    /// <summary>
    /// Reattaches item data, filling storageItemId only when it is missing. It overwrites
    /// storageType whenever the item's build data disagrees with it.
    /// </summary>
    public void SetItemData(ScItemData storageData)
    {
        storageItemData = storageData;

        if (string.IsNullOrEmpty(storageItemId))
        {
            storageItemId = storageData.saveID;
        }

        if (storageType != storageItemData.buildData.storageType)
        {
            storageType = storageItemData.buildData.storageType;
        }
    }

    // the storage bins load items after its awake phase to save on delayed loading, so we will call this explicitly
    public void LoadItemsInStorageList()
    {
        for (int i = 0; i < storageItems.Count; i++)
        {
            storageItems[i].LoadItem();
        }
    }

    public ScItemData GetBuildingItemData()
    {
        // Resolved lazily because the non-serialized reference is null after loading.
        if (storageItemData == null)
        {
            storageItemData = ScItemDatabase.Instance.GetItemData(storageItemId);
        }
        return storageItemData;
    }

    public string GetStorageBinName()
    {
        // A null name is turned into the empty string, so callers always receive a non-null value.
        if (storageBinName == null)
        {
            storageBinName = string.Empty;
        }

        return storageBinName;
    }

    public void RenameStorageBin(string newName)
    {
        storageBinName = newName;
    }
}
