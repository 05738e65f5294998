/*
 * Keeps the player's slot inventory, the currently open storage bin and an overflow area as lists
 * of ScItemSave records, each bound to the ScItemInSlot of a UI slot. Incoming items go through
 * AddItemToInventory into AddItem. AddItem hands credits, customization, recipe, book, program and
 * unlocker items to other managers; other items first top up matching stacks, then fill open slots
 * up to stackableMax. UI slot numbers share one index space: below 40 is the inventory, 40–99 is
 * storage offset by 40, and 100 up is overflow offset by 100. SetUpManager builds the lists and
 * assigns playerInput, which Update and the HUD key handler read. Sorting reorders a save list and
 * then rebinds each record to the UI slot at its new index, while removal and counting can span
 * the inventory and an optional storage bin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;

public class ScInventoryManager : MonoBehaviour, IManager
{
    /// <summary>
    /// One record per serialized inventory slot, at the same index as inventorySlots and
    /// wndInventorySlotsList; LoadSave replaces it with the list from the save data.
    /// </summary>
    private List<ScItemSave> inventorySave = new List<ScItemSave>();
    /// <summary>
    /// Records of the storage bin handed in by SetUpStorageBin, reached through UI slot numbers 40
    /// to 99.
    /// </summary>
    private List<ScItemSave> storageSave = new List<ScItemSave>();
    /// <summary>
    /// Built from the children of slotsPanelOverflow in SetUpinventoryLists, every record starting
    /// unlocked; reached through UI slot numbers 100 and up.
    /// </summary>
    private List<ScItemSave> overflowSave = new List<ScItemSave>();
    /// <summary>
    /// Target list for AddItem and its helpers StackMatchingItems and FindOpenSlotIndex.
    /// SetActiveList must run before those helpers, since they read only this field.
    /// </summary>
    private List<ScItemSave> activeList = new List<ScItemSave>();
    /// <summary>
    /// Pickups that could not be collected yet; RecheckWaitList retries them each time
    /// GameRunningListeners fires.
    /// </summary>
    private List<ScItemPickup> itemsWaitingInRange = new List<ScItemPickup>();

    /// <summary>
    /// Set in SetUpManager; when a second manager runs setup while one is already registered, the
    /// newcomer destroys its own game object.
    /// </summary>
    public static ScInventoryManager Instance { get; set; }
    /// <summary>
    /// The first ten entries are the HUD hotbar: InputActionSelectSlot only addresses indices 0–9,
    /// and SetUpinventoryLists starts only those ten unlocked.
    /// </summary>
    [SerializeField] private ScWndInventorySlot[] inventorySlots;
    private List<ScWndInventorySlot> wndInventorySlotsList = new List<ScWndInventorySlot>();
    [SerializeField] private Transform slotsPanel;
    /// <summary>
    /// Set by SetUpStorageBin; its children, in order, must line up with storageSave for binding
    /// and sorting.
    /// </summary>
    private Transform slotsPanelStorage;
    [SerializeField] private Transform slotsPanelOverflow;
    [SerializeField] private ScWndInventoryDetails inventoryDetailPanel;
    /// <summary>
    /// Told after load, window closes and tool changes whether a microbe detector sits in the
    /// inventory.
    /// </summary>
    [SerializeField] private ScHudMicrobe hudMicrobe;
    /// <summary>
    /// Query passed by every wrapper that takes no explicit quality and variety query.
    /// </summary>
    [SerializeField] private ScItemQualityVarietyQuery noQualityVarietyQuery;
    /// <summary>
    /// Upper limit on the amount one slot may hold for stackable items, applied by every add,
    /// stack, merge and split path.
    /// </summary>
    public int stackableMax;
    /// <summary>
    /// Decides what SnapToList does with an inventory slot: move it into storage while open,
    /// otherwise lift it onto the mouse.
    /// </summary>
    private bool storageWndOpen;
    private bool overflowWndOpen;

    /// <summary>
    /// These four managers are cached in SetUpManager and used only by the AddItem routing helpers.
    /// </summary>
    private ScPlayerCustomize playerCustomize;
    private ScCraftManager craftManager;
    private ScStoreManager storeManager;
    private ScHoloSimManager holoManager;

    private PlayerInputActions playerInput;
    /// <summary>
    /// Hotbar index 0–9 of the last selected slot; InputActionSelectSlot updates it and
    /// GetInventorySlotInFocus reads it.
    /// </summary>
    private int selectedSlot;
    /// <summary>
    /// Set once the HUD handlers are attached, so OnDisable only detaches them when SetUpManager
    /// has run.
    /// </summary>
    private bool subscribeHudKeys;

    /// <summary>
    /// True while TabSecondaryLeft is held, as tracked in Update; exposed through InventorySplit.
    /// </summary>
    private bool inventorySplit;

    /// <summary>
    /// Names the three lists SetActiveList can point activeList at.
    /// </summary>
    public enum ItemSaveList
    {
        inventory,
        storage,
        overflow
    }

    /// <summary>
    /// Hands out the live list itself, so callers see and change the same records the manager uses.
    /// </summary>
    public List<ScItemSave> GetInventorySave()
    {
        return inventorySave;
    }

    public Transform GetInvSlotsPanel()
    {
        return slotsPanel;
    }
    public Transform GetStorageSlotsPanel()
    {
        return slotsPanelStorage;
    }
    public ScWndInventoryDetails GetInventoryDetails()
    {
        return inventoryDetailPanel;
    }
    public bool InventorySplit() {
        return inventorySplit;
    }

    /// <summary>
    /// Removes the same subscriptions that SetUpManager and AddItemPickupToWaitList add. The flags
    /// make sure nothing is detached twice and that playerInput is not used before it is assigned.
    /// </summary>
    private void OnDisable()
    {
        if (subscribeToGameRunning)
        {
            ScGameManager.Instance.GameRunningListeners -= RecheckWaitList;
            subscribeToGameRunning = false;
        }
        if (subscribeHudKeys)
        {
            playerInput.Player.Btn0.performed -= InputActionSelectSlot;
            playerInput.Player.Btn1.performed -= InputActionSelectSlot;
            playerInput.Player.Btn2.performed -= InputActionSelectSlot;
            playerInput.Player.Btn3.performed -= InputActionSelectSlot;
            playerInput.Player.Btn4.performed -= InputActionSelectSlot;
            playerInput.Player.Btn5.performed -= InputActionSelectSlot;
            playerInput.Player.Btn6.performed -= InputActionSelectSlot;
            playerInput.Player.Btn7.performed -= InputActionSelectSlot;
            playerInput.Player.Btn8.performed -= InputActionSelectSlot;
            playerInput.Player.Btn9.performed -= InputActionSelectSlot;
            playerInput.Player.IncreaseInvSlot.performed -= InputActionSelectSlot;
            playerInput.Player.DecreaseInvSlot.performed -= InputActionSelectSlot;
            subscribeHudKeys = false;
        }
    }

    /// <summary>
    /// Entry point for the manager; it must run before LoadSave, Update or any slot operation,
    /// since it fills the slot lists and caches playerInput.
    /// </summary>
    public void SetUpManager()
    {
        if (Instance != null && Instance != this) {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
        }

        // Builds the save lists from the serialized slots before anything else can read or load
        // into them.
        SetUpinventoryLists();

        playerCustomize = ScGameManager.Instance.GetPlayerCustomizationManager();
        craftManager = ScGameManager.Instance.GetCraftManager();
        storeManager = ScGameManager.Instance.GetStoreManager();
        holoManager = ScGameManager.Instance.GetHoloSimManager();

        // All twelve HUD actions share one handler, which tells them apart by action name.
        playerInput = ScInputManager.Instance.GetPlayerInputActions();
        playerInput.Player.Btn0.performed += InputActionSelectSlot;
        playerInput.Player.Btn1.performed += InputActionSelectSlot;
        playerInput.Player.Btn2.performed += InputActionSelectSlot;
        playerInput.Player.Btn3.performed += InputActionSelectSlot;
        playerInput.Player.Btn4.performed += InputActionSelectSlot;
        playerInput.Player.Btn5.performed += InputActionSelectSlot;
        playerInput.Player.Btn6.performed += InputActionSelectSlot;
        playerInput.Player.Btn7.performed += InputActionSelectSlot;
        playerInput.Player.Btn8.performed += InputActionSelectSlot;
        playerInput.Player.Btn9.performed += InputActionSelectSlot;
        playerInput.Player.IncreaseInvSlot.performed += InputActionSelectSlot;
        playerInput.Player.DecreaseInvSlot.performed += InputActionSelectSlot;
        subscribeHudKeys = true;
    }

    /// <summary>
    /// Press and release are checked separately; the early return skips the release check in the
    /// frame the button goes down.
    /// </summary>
    public void Update()
    {
        if (playerInput.UI.TabSecondaryLeft.WasPressedThisFrame())
        {
            inventorySplit = true;
            return;
        }
        if (playerInput.UI.TabSecondaryLeft.WasReleasedThisFrame())
        {
            inventorySplit = false;
        }
    }

    #region Item and Inv Events
    //EVENT
    public delegate void InventoryChange(ScItemData item);
    /// <summary>
    /// Raised with the item that changed, or with null when the storage bin list is handed out.
    /// </summary>
    public event InventoryChange InventoryChangeListeners;
    #endregion

    /// <summary>
    /// Each inventory slot's first child carries the ScItemInSlot the record is bound to. With 30
    /// slots, for example, indices 0–9 start unlocked and 10–29 start locked.
    /// </summary>
    public void SetUpinventoryLists()
    {
        //read inventory slots
        for (int i = 0; i < inventorySlots.Length; i++)
        {
            wndInventorySlotsList.Add(inventorySlots[i]);

            ScItemInSlot itemInSlot = inventorySlots[i].transform.GetChild(0).GetComponent<ScItemInSlot>();
            bool slotAvailable = false;
            if (i < 10) { slotAvailable = true; }
            ScItemSave itemMade = new ScItemSave(slotAvailable, itemInSlot);
            inventorySave.Add(itemMade);
        }

        //read overflow slots
        int overflowSlotCount = slotsPanelOverflow.childCount;
        // Overflow slots are read from the panel's children rather than a serialized array, so
        // their count follows the scene.
        for (int i = 0; i < overflowSlotCount; i++)
        {
            ScItemInSlot itemInSlot = slotsPanelOverflow.GetChild(i).GetChild(0).GetComponent<ScItemInSlot>();
            ScItemSave itemMade = new ScItemSave(true, itemInSlot);
            overflowSave.Add(itemMade);
        }
    }
    ///Load Starting Player Inv from Save Game
    public IEnumerator LoadSave(ScPlayerSave playerSaveData)
    {
        // The save's list replaces the one built at setup. Each record is then rebound to the UI
        // slot at the same index, so the save list must not be longer than wndInventorySlotsList.
        inventorySave = playerSaveData.GetPlayerInventorySave();
        for (int i = 0; i < inventorySave.Count; i++)
        {
            if (inventorySave[i].unlocked)
            {
                // Only the window slot is unlocked here; the record already carries its unlocked
                // state from the save.
                wndInventorySlotsList[i].UnlockSlot();
            }

            ScItemInSlot itemInSlot = wndInventorySlotsList[i].transform.GetChild(0).GetComponent<ScItemInSlot>();
            inventorySave[i].SetUpItemSave(itemInSlot);
        }
        // The loaded inventory may hold the microbe detector, so the HUD is refreshed once binding
        // is done.
        CheckForMicrobeToolInInventory();
        // The coroutine yields a single frame after all work is done.
        yield return null;
    }

    public void MoveSlotsPanel(Transform parent)
    {
        // With worldPositionStays false the panel keeps its local layout under the new parent.
        slotsPanel.SetParent(parent, false);
    }

    public void MoveInventoryDetails(Transform parent)
    {
        inventoryDetailPanel.transform.SetParent(parent, false);
    }

    /// <summary>
    /// Closing either window may have moved items in or out of the inventory, so the microbe
    /// detector check is repeated.
    /// </summary>
    public void WndStorageOpen(bool open)
    {
        storageWndOpen = open;
        if (!open) { CheckForMicrobeToolInInventory(); }
    }
    public void WndOverflowOpen(bool open)
    {
        overflowWndOpen = open;
        if (!open) { CheckForMicrobeToolInInventory(); }
    }

    #region HudFunctions
    /// <summary>
    /// Unwraps the input callback to the action name, so the same selection logic can be driven by
    /// a plain string.
    /// </summary>
    public void InputActionSelectSlot(InputAction.CallbackContext context)
    {
        InputActionSelectSlot(context.action.name);
    }
    /// <summary>
    /// Scans the hotbar from 9 down to 0 for a slot holding UI focus, so focus set by the mouse or
    /// navigation overrides selectedSlot. When nothing is focused, the last stored selection is
    /// kept.
    /// </summary>
    public void InputActionSelectSlot(String actionName)
    {
        int tempSlot = 0;
        for (int i = 9; i > -1; i--)
        {
            if (inventorySlots[i].IsSelectableFocused())
            {
                selectedSlot = i;
                break;
            }
        }

        // Btn1–Btn9 map to slots 0–8 and Btn0 to slot 9, following the number row. Increase and
        // decrease wrap around: 9 + 1 gives 0 and 0 − 1 gives 9. Any other name leaves tempSlot at
        // 0.
        switch (actionName)
        {
            case "IncreaseInvSlot":
                tempSlot = selectedSlot + 1;
                if (tempSlot > 9) { tempSlot = 0; }
                break;
            case "DecreaseInvSlot":
                tempSlot = selectedSlot - 1;
                if (tempSlot < 0) { tempSlot = 9; }
                break;
            case "Btn1":
                tempSlot = 0;
                break;
            case "Btn2":
                tempSlot = 1;
                break;
            case "Btn3":
                tempSlot = 2;
                break;
            case "Btn4":
                tempSlot = 3;
                break;
            case "Btn5":
                tempSlot = 4;
                break;
            case "Btn6":
                tempSlot = 5;
                break;
            case "Btn7":
                tempSlot = 6;
                break;
            case "Btn8":
                tempSlot = 7;
                break;
            case "Btn9":
                tempSlot = 8;
                break;
            case "Btn0":
                tempSlot = 9;
                break;
        }

        // The slot is selected and its item equipped before the new index is stored.
        inventorySlots[tempSlot].HudClickSelectSlotAndEquipItem();
        selectedSlot = tempSlot;
    }
    #endregion

    #region Item Filtering
    /// <summary>
    /// Passes the filter to every inventory window slot, locked or not.
    /// </summary>
    public void FilterInventoryMenu(FilterInventory filterType)
    {
        for (int i = 0; i < wndInventorySlotsList.Count; i++)
        {
            wndInventorySlotsList[i].FilterSlot(filterType);
        }
    }
    #endregion

    #region StorageBin
    /// <summary>
    /// Returns the hotbar slot at selectedSlot, whether or not it holds an item.
    /// </summary>
    public ScWndInventorySlot GetInventorySlotInFocus()
    {
        return inventorySlots[selectedSlot];
    }

    /// <summary>
    /// Adopts the bin's records and panel. When itemObjsExist is false, record i is bound to child
    /// i of the panel, so the panel needs at least as many children as there are records.
    /// </summary>
    public void SetUpStorageBin(List<ScItemSave> storageItems, Transform storageSlotsPanel, bool itemObjsExist)
    {
        storageSave = storageItems;
        slotsPanelStorage = storageSlotsPanel;

        if (!itemObjsExist)
        {
            //read inventory slots
            for (int i = 0; i < storageSave.Count; i++)
            {
                ScItemInSlot itemInSlot = storageSlotsPanel.GetChild(i).GetChild(0).GetComponent<ScItemInSlot>();
                storageSave[i].SetUpItemSave(itemInSlot);
            }
        }
    }
    /// <summary>
    /// Makes one unlocked record per child of the panel, bound to that child's ScItemInSlot, for a
    /// bin that has no save data yet.
    /// </summary>
    public List<ScItemSave> CreateNewStorageList(Transform storageSlotsPanel)
    {
        List<ScItemSave> newStorage = new List<ScItemSave>();

        //read inventory slots
        int slotCount = storageSlotsPanel.childCount;
        for (int i = 0; i < slotCount; i++)
        {
            ScItemInSlot itemInSlot = storageSlotsPanel.GetChild(i).GetChild(0).GetComponent<ScItemInSlot>();
            ScItemSave itemMade = new ScItemSave(true, itemInSlot);
            newStorage.Add(itemMade);
        }

        return newStorage;
    }
    /// <summary>
    /// Listeners are raised with null before the list is returned.
    /// </summary>
    public List<ScItemSave> GetStorageBinItemsList()
    {
        NotifyInventoryListeners(null);
        return storageSave;
    }
    #endregion

    #region Add or Remove from Inventory
    /// <summary>
    /// True while RecheckWaitList is registered on GameRunningListeners.
    /// </summary>
    private bool subscribeToGameRunning;
    /// <summary>
    /// Only the first waiting pickup subscribes; later ones just join the list.
    /// </summary>
    public void AddItemPickupToWaitList(ScItemPickup itemPickup)
    {
        itemsWaitingInRange.Add(itemPickup);
        if (!subscribeToGameRunning)
        {
            ScGameManager.Instance.GameRunningListeners += RecheckWaitList;
            subscribeToGameRunning = true;
        }
    }
    /// <summary>
    /// The subscription is dropped as soon as the list is empty.
    /// </summary>
    public void RemoveItemPickupFromWaitList(ScItemPickup itemPickup)
    {
        itemsWaitingInRange.Remove(itemPickup);
        if (itemsWaitingInRange.Count == 0)
        {
            ScGameManager.Instance.GameRunningListeners -= RecheckWaitList;
            subscribeToGameRunning = false;
        }
    }
    /// <summary>
    /// Tries pickups in list order and stops after the first one whose RetryPickup returns true, so
    /// at most one pickup succeeds per event.
    /// </summary>
    public void RecheckWaitList()
    {
        for (int i = 0; i < itemsWaitingInRange.Count; i++)
        {
            if (itemsWaitingInRange[i].RetryPickup())
            {
                break;
            }
        }
    }

    /// <summary>
    /// Both bounds are inclusive: UnlockSlots(10, 19) unlocks ten slots, in the save record and in
    /// the window slot.
    /// </summary>
    public void UnlockSlots(int startingSlot, int endingSlot)
    {
        for (int i = startingSlot; i <= endingSlot; i++)
        {
            inventorySave[i].UnlockSlot();

            wndInventorySlotsList[i].UnlockSlot();
        }
    }

    /// <summary>
    /// Overwrites the record at slotNumber with savedItem, then notifies listeners with its item.
    /// </summary>
    public void ForceItemInSlot(int slotNumber, ScItemSave savedItem)
    {
        inventorySave[slotNumber].UpdateItem(savedItem);
        NotifyInventoryListeners(savedItem.item);
    }

    /// <summary>
    /// With addNow false this is a dry run that only reports whether the whole amount would fit.
    /// With addNow true it also notifies listeners and tracks the amount requested.
    /// </summary>
    public bool AddItemToInventory(ScItemData itemToAdd, int amountToAdd, TrackAction action, bool addNow = true)
    {
        int remainder = AddItem(ItemSaveList.inventory, itemToAdd, amountToAdd, addNow);
        if (addNow)
        { 
            NotifyInventoryListeners(itemToAdd);
            ScTrackerManager.Instance.TrackNewItem(itemToAdd, amountToAdd, action);
            if (remainder != 0)
            { 
                Debug.LogWarning("Inventory is full and " + remainder + " items have not been added, add a precheck to prevent this.");
            }
        }
        return remainder == 0;
    }

    /// <summary>
    /// Returns how many units could not be placed. Item types that are not kept in slots are handed
    /// off and always return 0. For slot items with stackableMax 99, adding 250 to a list holding a
    /// stack of 80: 19 top it up, leaving 231; the next open slots take 99, 99 and 33, and 0 is
    /// returned. Three non-stackable units take three open slots, one each.
    /// </summary>
    private int AddItem(ItemSaveList itemsList, ScItemData itemToAdd, int amountToAdd, bool addNow)
    {
        //items not stored in slots are handled immediately, so they don't have to wait if inv is full.

        if (itemToAdd.itemType == ItemType.Credits)
        {
            AddCredits(amountToAdd, addNow);
            return 0;
        }
        else if (itemToAdd.itemType == ItemType.Customization)
        {
            AddCustomizationItem(itemToAdd, addNow);
            return 0;
        }
        else if (itemToAdd.itemType == ItemType.Craft)
        {
            AddCraftRecipeItem(itemToAdd, addNow);
            return 0;
        }
        else if (itemToAdd.itemType == ItemType.Book || itemToAdd.itemType == ItemType.HoloSimProgram)
        {
            AddHoloSimItem(itemToAdd, addNow);
            return 0;
        }
        else if (itemToAdd.itemType == ItemType.Unlocker)
        {
            AddUnlockerItem(itemToAdd, addNow);
            return 0;
        }
        else if (itemToAdd.itemType == ItemType.Tool)
        {
            // Runs whether or not addNow is set; tools then carry on to normal slot placement
            // below.
            ScPlayerStats.Instance.UpdatePlayerHighestToolLv(itemToAdd);
        }

        SetActiveList(itemsList);
        int amountThatWillNotFit = amountToAdd;
        // Only stackable items try existing stacks first; non-stackable ones go straight to open
        // slots.
        if (itemToAdd.stackable)
        {
            amountThatWillNotFit = StackMatchingItems(itemToAdd, amountThatWillNotFit, addNow);
        }
        int startFromIndex = 0;
        while (amountThatWillNotFit > 0)
        {
            int openSlotIndex = FindOpenSlotIndex(startFromIndex);
            if (openSlotIndex > -1) 
            {
                if (itemToAdd.stackable)
                {
                    if (amountThatWillNotFit <= stackableMax)
                    {
                        if (addNow)
                        {
                            activeList[openSlotIndex].UpdateItem(itemToAdd, amountThatWillNotFit);
                        }
                        amountThatWillNotFit = 0;
                    }
                    else
                    {
                        if (addNow)
                        {
                            activeList[openSlotIndex].UpdateItem(itemToAdd, stackableMax);
                        }
                        amountThatWillNotFit -= stackableMax;
                    }
                }
                else
                {
                    if (addNow)
                    {
                        activeList[openSlotIndex].UpdateItem(itemToAdd, 1);
                    }
                    amountThatWillNotFit--;
                }
                // The search resumes after the slot just used; in a dry run that slot stays empty
                // and would otherwise be found again.
                startFromIndex = openSlotIndex + 1;
            }
            else
            {
                // No open slot remains, so the amount still unplaced is returned.
                int returnValue = amountThatWillNotFit;
                amountThatWillNotFit = 0;
                return returnValue;
            }
        }

        return amountThatWillNotFit;
    }

    /// <summary>
    /// Any value outside the three named lists gets a fresh empty list, so AddItem finds no room
    /// and returns the full amount.
    /// </summary>
    private void SetActiveList(ItemSaveList itemsList)
    {
        if (itemsList == ItemSaveList.inventory)
        {
            activeList = inventorySave;
            return;
        }
        if (itemsList == ItemSaveList.storage)
        {
            activeList = storageSave;
            return;
        }
        if (itemsList == ItemSaveList.overflow)
        {
            activeList = overflowSave;
            return;
        }
        activeList = new List<ScItemSave>();
    }

    /// <summary>
    /// Tops up, in list order, every record that CanStack accepts, and returns what is left. With
    /// stacks of 90 and 95, stackableMax 99 and 20 to add, 9 go to the first and 4 to the second,
    /// so 7 are returned. In a dry run the amounts are counted but not written.
    /// </summary>
    private int StackMatchingItems(ScItemData itemToAdd, int amount, bool addNow)
    {
        int remainingAmountToStack = amount;
        for (int i = 0; i < activeList.Count; i++)
        {
            if (activeList[i].CanStack(itemToAdd, stackableMax))
            {
                int maxSpace = stackableMax - activeList[i].itemAmt;
                if (remainingAmountToStack <= maxSpace)
                {
                    if (addNow)
                    {
                        activeList[i].AdjustItemAmount(remainingAmountToStack);
                    }
                    return 0;
                }
                else
                {
                    if (addNow)
                    {
                        activeList[i].AdjustItemAmount(maxSpace);
                    }
                    remainingAmountToStack -= maxSpace;
                }
            }
        }
        return remainingAmountToStack;
    }

    /// <summary>
    /// Returns the first index at or after startFromIndex whose record reports itself available, or
    /// -1 when none remains.
    /// </summary>
    private int FindOpenSlotIndex(int startFromIndex)
    {
        for (int i = startFromIndex; i < activeList.Count; i++)
        {
            if (activeList[i].IsSlotAvailable())
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The whole amount goes into the first overflow record with no item, without checking
    /// stackableMax. Returns false when every overflow record is occupied.
    /// </summary>
    public bool AddItemsToOverflow(ScItemData itemToAdd, int amountToAdd, TrackAction trackAction, bool createNotify)
    {
        for (int i = 0; i < overflowSave.Count; i++)
        {
            if (overflowSave[i].item == null)
            {
                overflowSave[i].UpdateItem(itemToAdd, amountToAdd);
                ScNotificationManager.Instance.InventoryOverflowActivate();
                if (createNotify) 
                { 
                    ScNotificationManager.Instance.AddNotificationWithItemByItem("notify_item_added", itemToAdd, false); 
                }
                ScTrackerManager.Instance.TrackNewItem(itemToAdd, amountToAdd, trackAction);
                return true; 
            }
        }
        return false;
    }

    /// <summary>
    /// Books unlock in the library and every other item reaching here unlocks as a HoloSim program.
    /// </summary>
    private void AddHoloSimItem(ScItemData itemToAdd, bool addNow)
    {
        if (addNow)
        {
            if (itemToAdd.itemType == ItemType.Book)
            {
                holoManager.UnlockLibraryBook(itemToAdd, true);
            }
            else
            {
                holoManager.UnlockHoloSimProgram(itemToAdd, true);
            }
        }
    }
    /// <summary>
    /// Credits become a player stat adjustment instead of a slot item.
    /// </summary>
    private void AddCredits(int amountToAdd, bool addNow)
    {
        if (addNow)
        {
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, amountToAdd);
        }
    }

    /// <summary>
    /// Recipe items unlock the craft and take no slot.
    /// </summary>
    private void AddCraftRecipeItem(ScItemData itemToAdd, bool addNow)
    {
        if (addNow)
        {
            craftManager.UnlockCraft(itemToAdd, true);
        }
    }
    /// <summary>
    /// Customization items unlock the look and take no slot.
    /// </summary>
    private void AddCustomizationItem(ScItemData itemToAdd, bool addNow)
    {
        if (addNow)
        {
            playerCustomize.UnlockCustomizationItem(itemToAdd);
        }
    }
    /// <summary>
    /// Unlockers are processed only when their store unlock list is not null.
    /// </summary>
    private void AddUnlockerItem(ScItemData itemToAdd, bool addNow)
    {
        if (addNow && itemToAdd.unlockerData.GetStoreItemsToUnlock() != null)
        {
            storeManager.ProcessItemUnlocker(itemToAdd);
        }
    }

    /// <summary>
    /// True when no overflow record holds an item, including when the list is empty.
    /// </summary>
    public bool IsOverflowResolved()
    {
        for (int i = 0; i < overflowSave.Count; i++)
        {
            if (overflowSave[i].item != null)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Tool changes can add or remove the microbe detector, so the HUD check follows them.
    /// </summary>
    private void NotifyInventoryListeners(ScItemData item)
    {
        InventoryChangeListeners?.Invoke(item);
        if (item != null && item.isTool)
        {
            CheckForMicrobeToolInInventory();
        }
    }
    #endregion

    #region Sort Functions

    /// <summary>
    /// Every inventory sort follows the same order. Matching stacks are merged first, locked tool
    /// slots are set aside, the rest is ordered and written back into the free positions, and
    /// records are rebound to the UI slots. OrderBy on item == null puts false before true, so
    /// filled slots come first.
    /// </summary>
    public void SortInventoryHighValue()
    {
        SortMatchingItems(true);
        List<ScItemSave> tempList = CreateSortInventoryShortList();
        tempList = tempList
            .OrderBy(item => item.item == null)                              //put empty slots to the bottom of the sorted list
            .ThenByDescending(item => item.GetValue())                       //sell value sort
            .ThenBy(item => item.GetName())                                  //name sort
            .ToList();
        SortInventoryIntegrate(tempList);
        SortItemSlotsToMatchSaveList(true);
    }
    /// <summary>
    /// Same pipeline as the high value sort, with sell value ascending instead.
    /// </summary>
    public void SortInventoryLowValue()
    {
        SortMatchingItems(true);
        List<ScItemSave> tempList = CreateSortInventoryShortList();
        tempList = tempList
            .OrderBy(item => item.item == null)                              //put empty slots to the bottom of the sorted list
            .ThenBy(item => item.GetValue())                                 //sell value sort
            .ThenBy(item => item.GetName())                                  //name sort
            .ToList();
        SortInventoryIntegrate(tempList);
        SortItemSlotsToMatchSaveList(true);
    }
    /// <summary>
    /// Orders by category, then type, then object name, all ascending.
    /// </summary>
    public void SortInventoryCategoryAZ()
    {
        SortMatchingItems(true);
        List<ScItemSave> tempList = CreateSortInventoryShortList();
        tempList = tempList
            .OrderBy(item => item.item == null)                              //put empty slots to the bottom of the sorted list
            .ThenBy(item => item.GetItemCategory())
            .ThenBy(item => item.GetItemType())
            .ThenBy(item => item.GetObjectName())
            .ToList();
        SortInventoryIntegrate(tempList);
        SortItemSlotsToMatchSaveList(true);
    }
    /// <summary>
    /// Category and type run descending while object name stays ascending.
    /// </summary>
    public void SortInventoryCategoryZA()
    {
        SortMatchingItems(true);
        List<ScItemSave> tempList = CreateSortInventoryShortList();
        tempList = tempList
            .OrderBy(item => item.item == null)                              //put empty slots to the bottom of the sorted list
            .ThenByDescending(item => item.GetItemCategory())
            .ThenByDescending(item => item.GetItemType())
            .ThenBy(item => item.GetObjectName())
            .ToList();
        SortInventoryIntegrate(tempList);
        SortItemSlotsToMatchSaveList(true);
    }
    /// <summary>
    /// Name only, ascending.
    /// </summary>
    public void SortInventoryAToZ()
    {
        SortMatchingItems(true);
        List<ScItemSave> tempList = CreateSortInventoryShortList();
        tempList = tempList
            .OrderBy(item => item.item == null)                              //put empty slots to the bottom of the sorted list
            .ThenBy(item => item.GetName())                                  //name sort
            .ToList();
        SortInventoryIntegrate(tempList);
        SortItemSlotsToMatchSaveList(true);
    }
    /// <summary>
    /// Name only, descending.
    /// </summary>
    public void SortInventoryZToA()
    {
        SortMatchingItems(true);
        List<ScItemSave> tempList = CreateSortInventoryShortList();
        tempList = tempList
            .OrderBy(item => item.item == null)                              //put empty slots to the bottom of the sorted list
            .ThenByDescending(item => item.GetName())                        //name sort
            .ToList();
        SortInventoryIntegrate(tempList);
        SortItemSlotsToMatchSaveList(true);
    }

    /// <summary>
    /// Inventory indices left in place by the current sort; CreateSortInventoryShortList fills it
    /// and SortInventoryIntegrate reads it.
    /// </summary>
    private List<int> sortLockedSlots = new List<int>();
    /// <summary>
    /// When the player's tool sort lock is on, slots holding tools are kept out of the list to be
    /// sorted and their indices are remembered.
    /// </summary>
    private List<ScItemSave> CreateSortInventoryShortList()
    {
        sortLockedSlots = new List<int>();
        List<ScItemSave> tempList = new List<ScItemSave>();
        bool lockTools = ScPlayerStats.Instance.GetLockToolSort();
        for (int i = 0; i < inventorySave.Count; i++)
        {
            if (inventorySave[i].item != null && lockTools && inventorySave[i].item.isTool)
            {
                //tool save locks it from the sort
                //inv manager saves the number so that it knows it needs to keep it on the sorted list.
                sortLockedSlots.Add(i);
            }
            else
            {
                tempList.Add(inventorySave[i]);
            }
        }
        return tempList;
    }
    
    /// <summary>
    /// Writes the sorted records back into every index not locked. With slot 2 locked and a sorted
    /// list of A, B, C and more, slot 0 gets A, slot 1 gets B, slot 2 is untouched and slot 3 gets
    /// C. The sorted list has exactly one entry per free index, so the counts line up.
    /// </summary>
    private void SortInventoryIntegrate(List<ScItemSave> sortedList)
    {
        int sortedListIndex = 0;
        for (int i = 0; i < inventorySave.Count; i++)
        {
            if (!sortLockedSlots.Contains(i))
            {
                inventorySave[i] = sortedList[sortedListIndex];
                sortedListIndex++;
            }
        }
    }



    /// <summary>
    /// Storage sorts reorder the whole list, with no locked slots.
    /// </summary>
    public void SortStorageHighValue()
    {
        SortMatchingItems(false);
        storageSave = storageSave
            .OrderBy(item => item.item == null)                              //put empty slots to the bottom of the sorted list
            .ThenByDescending(item => item.GetValue())                       //sell value sort
            .ThenBy(item => item.GetName())                                  //name sort
            .ToList();
        SortItemSlotsToMatchSaveList(false);
    }
    /// <summary>
    /// Storage counterpart of the low value sort.
    /// </summary>
    public void SortStorageLowValue()
    {
        SortMatchingItems(false);
        storageSave = storageSave
            .OrderBy(item => item.item == null)                              //put empty slots to the bottom of the sorted list
            .ThenBy(item => item.GetValue())                                 //sell value sort
            .ThenBy(item => item.GetName())                                  //name sort
            .ToList();
        SortItemSlotsToMatchSaveList(false);
    }
    /// <summary>
    /// Storage counterpart of the category A to Z sort.
    /// </summary>
    public void SortStorageCategoryAZ()
    {
        SortMatchingItems(false);
        storageSave = storageSave
            .OrderBy(item => item.item == null)                              //put empty slots to the bottom of the sorted list
            .ThenBy(item => item.GetItemCategory())
            .ThenBy(item => item.GetItemType())
            .ThenBy(item => item.GetObjectName())
            .ToList();
        SortItemSlotsToMatchSaveList(false);
    }
    /// <summary>
    /// Storage counterpart of the category Z to A sort.
    /// </summary>
    public void SortStorageCategoryZA()
    {
        SortMatchingItems(false);
        storageSave = storageSave
            .OrderBy(item => item.item == null)                              //put empty slots to the bottom of the sorted list
            .ThenByDescending(item => item.GetItemCategory())
            .ThenByDescending(item => item.GetItemType())
            .ThenBy(item => item.GetObjectName())
            .ToList();
        SortItemSlotsToMatchSaveList(false);
    }
    /// <summary>
    /// Storage counterpart of the name A to Z sort.
    /// </summary>
    public void SortStorageAToZ()
    {
        SortMatchingItems(false);
        storageSave = storageSave
            .OrderBy(item => item.item == null)                              //put empty slots to the bottom of the sorted list
            .ThenBy(item => item.GetName())                                  //name sort
            .ToList();
        SortItemSlotsToMatchSaveList(false);
    }
    /// <summary>
    /// Storage counterpart of the name Z to A sort.
    /// </summary>
    public void SortStorageZToA()
    {
        SortMatchingItems(false);
        storageSave = storageSave
            .OrderBy(item => item.item == null)                              //put empty slots to the bottom of the sorted list
            .ThenByDescending(item => item.GetName())                        //name sort
            .ToList();
        SortItemSlotsToMatchSaveList(false);
    }

    #region Combine Similar Stacks
    /// <summary>
    /// For each slot j from the end, its contents are poured into earlier slots i that hold the
    /// same item and have room. With stackableMax 99 and one item at amounts 60, empty, 70 and 50:
    /// the 50 gives 39 to slot 0 and its last 11 to slot 2, ending as 99, empty, 81, empty.
    /// </summary>
    private void SortMatchingItems(bool inventory)
    {
        //finds items in the inventory or storage bin that don't match categories and types but matches to the same base item and stacks them automatically.
        if (inventory)
        {
            for (int j = inventorySave.Count - 1; j > -1; j--)
            {
                ScItemSave currentItem = inventorySave[j];
                for (int i = 0; i < inventorySave.Count; i++)
                {
                    if (i >= j)
                        break;
                    ScItemSave checkingItem = inventorySave[i];
                    if (currentItem.item != null && currentItem.item == checkingItem.item)
                    {
                        //stackable left to right
                        if (checkingItem.item.stackable)
                        {
                            if (checkingItem.itemAmt < stackableMax)
                            {
                                StackItemFromOtherSlot(j, i);
                                continue;
                            }
                        }
                    }
                }
            }
            return;
        }
        for (int j = storageSave.Count - 1; j > -1; j--)
        {
            ScItemSave currentItem = storageSave[j];
            for (int i = 0; i < storageSave.Count; i++)
            {
                if (i >= j)
                    break;
                ScItemSave checkingItem = storageSave[i];
                if (currentItem.item != null && currentItem.item == checkingItem.item)
                {
                    //stackable left to right
                    if (checkingItem.item.stackable)
                    {
                        if (checkingItem.itemAmt < stackableMax)
                        {
                            // The offsets of 40 are needed because StackItemFromOtherSlot treats
                            // indices of 40 and up as storage.
                            StackItemFromOtherSlot(j + 40, i + 40);
                            continue;
                        }
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// After a reorder, the record now at index i is bound to the ScItemInSlot of the i-th UI slot,
    /// so the display follows the new order.
    /// </summary>
    private void SortItemSlotsToMatchSaveList(bool inventory)
    {
        if (inventory)
        {
            for (int i = 0; i < inventorySave.Count; i++)
            {
                ScItemInSlot itemInSlot = wndInventorySlotsList[i].transform.GetChild(0).GetComponent<ScItemInSlot>();
                inventorySave[i].SetUpItemSave(itemInSlot);
            }
            return;
        }
        for (int i = 0; i < storageSave.Count; i++)
        {
            ScItemInSlot itemInSlot = slotsPanelStorage.GetChild(i).GetChild(0).GetComponent<ScItemInSlot>();
            storageSave[i].SetUpItemSave(itemInSlot);
        }
    }
    #endregion

    /// <summary>
    /// Quick move for one slot, picking the source from the index space. An inventory slot moves to
    /// storage while the storage window is open; a storage slot moves to the inventory. All fitting
    /// clears the source, some fitting shrinks it, and nothing fitting lifts it onto the mouse.
    /// With 50 units of which 30 fit, AddItem returns 20 and AdjustItemAmount(20 − 50) leaves 20.
    /// </summary>
    public void SnapToList(int slotToMove)
    {
        int tempAmount;
        int postAmountConfirm;
        if (slotToMove < 40)
        {
            if (storageWndOpen)
            {
                tempAmount = inventorySave[slotToMove].itemAmt;
                postAmountConfirm = AddItem(ItemSaveList.storage, inventorySave[slotToMove].item, inventorySave[slotToMove].itemAmt, true);
                if (postAmountConfirm == 0)
                {
                    inventorySave[slotToMove].ClearItem();
                    return;
                }
                else if (tempAmount != postAmountConfirm)
                {
                    inventorySave[slotToMove].AdjustItemAmount(postAmountConfirm - tempAmount);
                    return;
                }
                AssignItemToMouse(slotToMove);
                return;
            }
            // With no storage window open, an inventory slot simply goes onto the mouse.
            AssignItemToMouse(slotToMove);
            return;
        }
        else if (slotToMove > 39 && slotToMove < 100)
        {
            ScItemSave storageItem = storageSave[slotToMove - 40];
            tempAmount = storageItem.itemAmt;
            postAmountConfirm = AddItem(ItemSaveList.inventory, storageItem.item, storageItem.itemAmt, true);
            if (postAmountConfirm == 0)
            {
                storageSave[slotToMove - 40].ClearItem();
                return;
            }
            else if (tempAmount != postAmountConfirm)
            {
                storageSave[slotToMove - 40].AdjustItemAmount(postAmountConfirm - tempAmount);
                return;
            }
            AssignItemToMouse(slotToMove);
            return;
        }
        else
        {
            ScItemSave overflowItem = overflowSave[slotToMove - 100];
            tempAmount = overflowItem.itemAmt;

            // Overflow items move only as a whole: a dry run checks the full amount fits before
            // the real add, otherwise the stack goes onto the mouse.
            int amtRemaining = AddItem(ItemSaveList.inventory, overflowItem.item, overflowItem.itemAmt, false);
            if (amtRemaining == 0)
            {
                AddItem(ItemSaveList.inventory, overflowItem.item, overflowItem.itemAmt, true);
                overflowSave[slotToMove - 100].ClearItem();
                return;
            }
            AssignItemToMouse(slotToMove);
            return;
        }
    }

    /// <summary>
    /// The record is copied onto the mouse item before the slot is cleared, then the details panel
    /// shows what is now held.
    /// </summary>
    public void AssignItemToMouse(int slotToMouse)
    {
        if (slotToMouse < 40)
        {
            ScMouse.Instance.ItemOnMouse.UpdateItem(inventorySave[slotToMouse]);
            inventorySave[slotToMouse].ClearItem();
        }
        else if (slotToMouse > 39 && slotToMouse < 100)
        {
            ScMouse.Instance.ItemOnMouse.UpdateItem(storageSave[slotToMouse - 40]);
            storageSave[slotToMouse - 40].ClearItem();
        }
        else
        {
            ScMouse.Instance.ItemOnMouse.UpdateItem(overflowSave[slotToMouse - 100]);
            overflowSave[slotToMouse - 100].ClearItem();
        }
        inventoryDetailPanel.UpdateDetails(ScMouse.Instance.ItemOnMouse);
    }
    /// <summary>
    /// Indices below 40 write the mouse item into the inventory and all others into storage offset
    /// by 40, after which the mouse is cleared.
    /// </summary>
    public void AssignItemToSlot(int slotToAssign)
    {
        if (slotToAssign < 40)
        {
            inventorySave[slotToAssign].UpdateItem(ScMouse.Instance.ItemOnMouse);
        }
        else
        {
            storageSave[slotToAssign - 40].UpdateItem(ScMouse.Instance.ItemOnMouse);
        }
        ScMouse.Instance.ItemOnMouse.ClearItem();
    }

    /// <summary>
    /// Swap Item on Mouse with Selected Slot.
    /// </summary>
    /// <param name="slot"></param>
    public void SwapItems(int slot)
    {
        // The mouse's item and amount are saved first, because the next step overwrites the mouse
        // with the slot's contents.
        ScItemData tempItem = ScMouse.Instance.ItemOnMouse.item;
        int tempAmt = ScMouse.Instance.ItemOnMouse.itemAmt;
        if (slot < 40)
        {
            ScMouse.Instance.ItemOnMouse.UpdateItem(inventorySave[slot]);
            inventorySave[slot].UpdateItem(tempItem, tempAmt);
        }
        else
        {
            ScMouse.Instance.ItemOnMouse.UpdateItem(storageSave[slot - 40]);
            storageSave[slot - 40].UpdateItem(tempItem, tempAmt);
        }
        inventoryDetailPanel.UpdateDetails(ScMouse.Instance.ItemOnMouse);
    }
    /// <summary>
    /// Stack Item on Mouse with receiving Slot.
    /// </summary>
    /// <param name="receivingSlot"></param>
    public void StackItem(int receivingSlot)
    {
        // The amount moved is capped by the room left in the receiving slot. With 90 there, 20 on
        // the mouse and stackableMax 99, 9 move and 11 stay on the mouse. The mouse is cleared
        // once it reaches 0.
        int amt = ScMouse.Instance.ItemOnMouse.itemAmt;
        if (receivingSlot < 40)
        {
            int recievingAmt = inventorySave[receivingSlot].itemAmt;

            if (amt + recievingAmt > stackableMax)
            {
                amt = stackableMax - recievingAmt;
            }
            inventorySave[receivingSlot].AdjustItemAmount(amt);
        }
        else
        {
            int recievingAmt = storageSave[receivingSlot - 40].itemAmt;
            if (amt + recievingAmt > stackableMax)
            {
                amt = stackableMax - recievingAmt;
            }
            storageSave[receivingSlot - 40].AdjustItemAmount(amt);
        }
        ScMouse.Instance.ItemOnMouse.AdjustItemAmount(-amt);
        if (ScMouse.Instance.ItemOnMouse.itemAmt == 0)
        {
            ScMouse.Instance.ItemOnMouse.ClearItem();
        }
    }
    /// <summary>
    /// Take Item from slot onto Mouse.
    /// </summary>
    /// <param name="givingSlot"></param>
    /// <param name="amtToStack"></param>
    public void StackOnMouse(int givingSlot, int amtToStack)
    {
        // Takes amtToStack from the slot, clears the slot if that empties it, and adds the same
        // amount to the mouse item.
        if (givingSlot < 40)
        {
            inventorySave[givingSlot].AdjustItemAmount(-amtToStack);
            if (inventorySave[givingSlot].itemAmt == 0)
            {
                inventorySave[givingSlot].ClearItem();
            }
        }
        else if (givingSlot > 39 && givingSlot < 100)
        {
            storageSave[givingSlot - 40].AdjustItemAmount(-amtToStack);
            if (storageSave[givingSlot - 40].itemAmt == 0)
            {
                storageSave[givingSlot - 40].ClearItem();
            }
        }
        else //(overflow)
        {
            overflowSave[givingSlot - 100].AdjustItemAmount(-amtToStack);
            if (overflowSave[givingSlot - 100].itemAmt == 0)
            {
                overflowSave[givingSlot - 100].ClearItem();
            }
        }
        ScMouse.Instance.ItemOnMouse.AdjustItemAmount(amtToStack);
    }
    /// <summary>
    /// Slot stack split without previosly having something on the mouse.
    /// </summary>
    /// <param name="slotToSplit"></param>
    /// <param name="amtToStack"></param>
    public void SplitStack(int slotToSplit, int amtToStack)
    {
        // The amount is taken from the slot first, and the slot's item is then read to set what
        // the mouse holds.
        if (slotToSplit < 40)
        {
            inventorySave[slotToSplit].AdjustItemAmount(-amtToStack);
            ScMouse.Instance.ItemOnMouse.UpdateItem(inventorySave[slotToSplit].item, amtToStack);
        }
        else if (slotToSplit > 39 && slotToSplit < 100)
        {
            storageSave[slotToSplit - 40].AdjustItemAmount(-amtToStack);
            ScMouse.Instance.ItemOnMouse.UpdateItem(storageSave[slotToSplit - 40].item, amtToStack);
        }
        else
        {
            overflowSave[slotToSplit - 100].AdjustItemAmount(-amtToStack);
            ScMouse.Instance.ItemOnMouse.UpdateItem(overflowSave[slotToSplit - 100].item, amtToStack);
        }
    }

    /// <summary>
    /// Delete 1 or the whole stack of items on the Mouse.
    /// </summary>
    /// <param name="deleteWholeStack"></param>
    public void DeleteItemsOnMouse(bool deleteWholeStack)
    {
        // A sellValue of -1 marks an item that cannot be deleted, and a common message box is
        // shown instead.
        if (ScMouse.Instance.ItemOnMouse.item != null)
        {
            if (ScMouse.Instance.ItemOnMouse.item.sellValue != -1)
            {
                //this event has the side effect of removing some items from the inv screen!
                NotifyInventoryListeners(ScMouse.Instance.ItemOnMouse.item);
                // A single remaining unit is cleared outright along with the details panel, rather
                // than taking the amount down to zero.
                if (deleteWholeStack || ScMouse.Instance.ItemOnMouse.itemAmt == 1)
                {
                    ScMouse.Instance.ItemOnMouse.ClearItem();
                    inventoryDetailPanel.ClearDetails();
                }
                else
                {
                    ScMouse.Instance.ItemOnMouse.AdjustItemAmount(-1);
                }
            }
            else
            {
                ScUIManager.Instance.CreateMessageBoxCommon(CommonMessages.can_not_sell_item);
            }
        }
    }
    /// <summary>
    /// Stacks Item in givingSlot with covering Item in receivingSlot without mouse functions.
    /// </summary>
    /// <param name="givingSlot"></param>
    /// <param name="receivingSlot"></param>
    public void StackItemFromOtherSlot(int givingSlot, int receivingSlot)
    {
        // The area is chosen by receivingSlot alone, so both indices must belong to the same area.
        // The move is capped by the room left: giving 50 to a slot holding 60 with stackableMax 99
        // moves 39 and leaves 11.
        int amt;
        int givingSlotAmt;
        int recievingSlotAmt;
        //inventory slots
        if (receivingSlot < 40)
        {
            amt = inventorySave[givingSlot].itemAmt;
            recievingSlotAmt = inventorySave[receivingSlot].itemAmt;
            if (amt + recievingSlotAmt > stackableMax)
            {
                amt = stackableMax - recievingSlotAmt;
            }
            inventorySave[receivingSlot].AdjustItemAmount(amt);
            inventorySave[givingSlot].AdjustItemAmount(-amt);
            if (inventorySave[givingSlot].itemAmt == 0)
            {
                inventorySave[givingSlot].ClearItem();
            }
        }
        else //storage slots only takes other storage slots.
        {
            amt = storageSave[givingSlot - 40].itemAmt;
            recievingSlotAmt = storageSave[receivingSlot - 40].itemAmt;
            if (amt + recievingSlotAmt > stackableMax)
            {
                amt = stackableMax - recievingSlotAmt;
            }
            storageSave[receivingSlot - 40].AdjustItemAmount(amt);
            storageSave[givingSlot - 40].AdjustItemAmount(-amt);
            if (storageSave[givingSlot - 40].itemAmt == 0)
            {
                storageSave[givingSlot - 40].ClearItem();
            }
        }
    }

    /// <summary>
    /// Maps a UI slot number back to its record: below 40 inventory, 40–99 storage minus 40, 100
    /// and up overflow minus 100.
    /// </summary>
    public ScItemSave GetSaveItemBySlot(int slotNumber)
    {
        if (slotNumber < 40)
        {
            return inventorySave[slotNumber];
        }
        else if (slotNumber > 39 && slotNumber < 100)
        {
            return storageSave[slotNumber - 40];
        }
        else
        {
            return overflowSave[slotNumber - 100];
        }
    }

    #region Item Search 
    /// <summary>
    /// The storageSave parameter here is a bin save object and hides the storageSave field in this
    /// and the following search, removal and count methods.
    /// </summary>
    public ScItemSave GetSaveItem(ScItemData itemData, bool includeGroupItems = false, ScStorageBinSave storageSave = null)
    {
        return GetSaveItemByGroup(itemData, includeGroupItems, noQualityVarietyQuery, storageSave);
    }
    /// <summary>
    /// In group mode it returns the cheapest record passing the query, from the inventory first and
    /// the bin only if the inventory has none. Otherwise it returns the first record holding
    /// exactly itemData, inventory before bin. Null means nothing was found.
    /// </summary>
    public ScItemSave GetSaveItemByGroup(ScItemData itemData, bool includeGroupItems, ScItemQualityVarietyQuery itemQuery, ScStorageBinSave storageSave)
    {
        if (includeGroupItems)
        {
            List<ScItemSave> storageItems = new List<ScItemSave>();
            List<ScItemSave> inventoryItems = GetItemsInGroupFromList(inventorySave, itemData, itemQuery);
            if (inventoryItems.Count > 0)
            {
                int cheapestIndex = GetCheapestIndex(inventoryItems);
                return inventoryItems[cheapestIndex];
            }
            if (storageSave != null)
            {
                storageItems = GetItemsInGroupFromList(storageSave.GetStorageBinList(), itemData, itemQuery);
                if (storageItems.Count > 0)
                {
                    int cheapestIndex = GetCheapestIndex(storageItems);
                    return storageItems[cheapestIndex];
                }
            }
            return null;
        }
        else
        {
            for (int i = 0; i < inventorySave.Count; i++)
            {
                if (inventorySave[i].item == itemData)
                {
                    return inventorySave[i];
                }
            }
            if (storageSave != null)
            { 
                List<ScItemSave> storageSaveList = storageSave.GetStorageBinList();
                for (int i = 0; i < storageSaveList.Count; i++)
                {
                    if (storageSaveList[i].item == itemData)
                    {
                        return storageSaveList[i];
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Keeps records whose item shares itemData's itemGroupID and passes the query; a null list
    /// gives an empty result.
    /// </summary>
    private List<ScItemSave> GetItemsInGroupFromList(List<ScItemSave> listToCheck, ScItemData itemData, ScItemQualityVarietyQuery itemQuery)
    {
        List<ScItemSave> groupItems = new List<ScItemSave>();
        if (listToCheck != null)
        {
            for (int i = 0; i < listToCheck.Count; i++)
            {
                if (listToCheck[i].item != null && listToCheck[i].item.itemGroupID == itemData.itemGroupID)
                {
                    if (PassQualityAndVarietyCheck(listToCheck[i].item, itemQuery))
                    {
                        groupItems.Add(listToCheck[i]);
                    }
                }
            }
        }
        return groupItems;
    }

    /// <summary>
    /// Ties keep the earlier index. An empty list would return 0, so callers only use it when the
    /// list has entries.
    /// </summary>
    private int GetCheapestIndex(List<ScItemSave> listFindCheapest)
    {
        int cheapestValue = 0;
        for (int i = 1; i < listFindCheapest.Count; i++)
        {
            if (listFindCheapest[i].item.sellValue < listFindCheapest[cheapestValue].item.sellValue)
            {
                cheapestValue = i;
            }
        }
        return cheapestValue;
    }
    #endregion

    #region Remove Items
    /// <summary>
    /// Starts from a record the caller already holds and uses the default query.
    /// </summary>
    public bool RemoveItems(ScItemSave savedItem, int amountToRemove, bool includeGroupItems, ScStorageBinSave storageSave = null)
    {
        return RemoveItemsByGroup(savedItem, amountToRemove, includeGroupItems, noQualityVarietyQuery, storageSave);
    }
    /// <summary>
    /// Looks up the starting record itself with the default query before removing.
    /// </summary>
    public bool RemoveItemsByData(ScItemData itemData, int amountToRemove, bool includeGroupItems = false, ScStorageBinSave storageSave = null)
    {
        ScItemSave tempSave = GetSaveItem(itemData, includeGroupItems, storageSave);
        return RemoveItemsByGroup(tempSave, amountToRemove, includeGroupItems, noQualityVarietyQuery, storageSave);
    }
    /// <summary>
    /// Same as RemoveItemsByData but with a caller-supplied quality and variety query for both the
    /// lookup and the removal.
    /// </summary>
    public bool RemoveItemsByDataByGroup(ScItemData itemData, int amountToRemove, bool includeGroupItems, ScItemQualityVarietyQuery itemQuery, ScStorageBinSave storageSave)
    {
        ScItemSave tempSave = GetSaveItemByGroup(itemData, includeGroupItems, itemQuery, storageSave);
        return RemoveItemsByGroup(tempSave, amountToRemove, includeGroupItems, itemQuery, storageSave);
    }

    /// <summary>
    /// Drains the starting record, then keeps asking GetSaveItemByGroup for the next match until
    /// the amount is covered. Needing 15 from records of 10 and 8, it takes all 10 and then 5 of
    /// the 8. When matches run out it returns false, and amounts already taken stay removed.
    /// Listeners are notified either way.
    /// </summary>
    private bool RemoveItemsByGroup(ScItemSave savedItem, int amountToRemove, bool includeGroupItems, ScItemQualityVarietyQuery itemQuery, ScStorageBinSave storageSave)
    {
        if (savedItem == null)
        {
            return false;
        }
        ScItemData itemData = savedItem.item;
        ScItemSave currentSaveItem = savedItem;
        int amountLeftToRemove = amountToRemove;
        while (amountLeftToRemove > 0)
        {
            if (currentSaveItem.itemAmt < amountLeftToRemove)
            {
                amountLeftToRemove -= currentSaveItem.itemAmt;
                RemoveItemFromOneSlot(currentSaveItem, currentSaveItem.itemAmt);
                currentSaveItem = GetSaveItemByGroup(itemData, includeGroupItems, itemQuery, storageSave);
                if (currentSaveItem == null)
                {
                    NotifyInventoryListeners(itemData);
                    return false;
                }
            }
            else
            {
                RemoveItemFromOneSlot(currentSaveItem, amountLeftToRemove);
                amountLeftToRemove = 0;
            }
        }
        NotifyInventoryListeners(itemData);
        return true;
    }

    /// <summary>
    /// Subtracts the amount and clears the record once it reaches zero.
    /// </summary>
    private void RemoveItemFromOneSlot(ScItemSave savedItem, int amountToConsume)
    {
        savedItem.AdjustItemAmount(-amountToConsume);
        if (savedItem.itemAmt == 0)
        {
            savedItem.ClearItem();
        }
    }
    #endregion

    /// <summary>
    /// Counts with the default query.
    /// </summary>
    public int AmountOfAnItemInInv(ScItemData itemData, bool includeGroupItems, ScStorageBinSave storageSave)
    {
        return AmountOfAnItemInInvByGroup(itemData, includeGroupItems, noQualityVarietyQuery, storageSave);
    }
    /// <summary>
    /// Sums the inventory count and, when a bin is given, the bin's count.
    /// </summary>
    public int AmountOfAnItemInInvByGroup(ScItemData itemData, bool includeGroupItems, ScItemQualityVarietyQuery itemQuery, ScStorageBinSave storageSave)
    {
        int inventoryAmt = GetAmtOfItemFromList(inventorySave, itemData, includeGroupItems, itemQuery);

        int storageAmt = 0;
        if (storageSave != null)
        {
            storageAmt = GetAmtOfItemFromList(storageSave.GetStorageBinList(), itemData, includeGroupItems, itemQuery);
        }
        return inventoryAmt + storageAmt;
    }

    /// <summary>
    /// Group mode adds up every record sharing itemData's itemGroupID that passes the query;
    /// otherwise only records holding exactly itemData count.
    /// </summary>
    private int GetAmtOfItemFromList(List<ScItemSave> listToCount, ScItemData itemData, bool includeGroupItems, ScItemQualityVarietyQuery itemQuery)
    {
        int amt = 0;
        if (includeGroupItems)
        {
            for (int i = 0; i < listToCount.Count; i++)
            {
                if (listToCount[i].item != null && listToCount[i].item.itemGroupID == itemData.itemGroupID)
                {
                    if (PassQualityAndVarietyCheck(listToCount[i].item, itemQuery))
                    {
                        amt += listToCount[i].itemAmt;
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < listToCount.Count; i++)
            {
                if (listToCount[i].item == itemData)
                {
                    amt += listToCount[i].itemAmt;
                }
            }
        }
        return amt;
    }

    #region PassQualityVarietyCheck
    /// <summary>
    /// Each check passes on its own when its flag is not required. With quality required and
    /// variety not, only itemQuality is compared with the query.
    /// </summary>
    public bool PassQualityAndVarietyCheck(ScItemData itemToCheck, ScItemQualityVarietyQuery itemQuery)
    {
        bool passedQualityCheck = !itemQuery.qualityRequired || itemToCheck.itemQuality == itemQuery.quality;
        bool passedVarietyCheck = !itemQuery.varietyRequired || itemToCheck.itemVariety == itemQuery.variety;
        return passedQualityCheck && passedVarietyCheck;
    }
    #endregion

    #region Misc Functions
    /// <summary>
    /// Totals amounts per key across the inventory and an optional bin, keyed by itemGroupID in
    /// group mode or by saveID otherwise. Two slots of one item at 30 and 12 give a single entry of
    /// 42.
    /// </summary>
    public Dictionary<string, int> GetItemsAmtsDictionary(bool includeGroupItems, ScStorageBinSave storageSave)
    {
        Dictionary<string, int> itemDictionary = new Dictionary<string, int>();
        for (int i = 0; i < inventorySave.Count; i++)
        { 
            if (inventorySave[i].item != null)
            {
                string id;
                if (includeGroupItems)
                {
                    id = inventorySave[i].item.itemGroupID;
                }
                else
                {
                    id = inventorySave[i].item.saveID;
                }

                if (itemDictionary.ContainsKey(id))
                {
                    itemDictionary[id] += inventorySave[i].itemAmt;
                }
                else
                {
                    itemDictionary.Add(id, inventorySave[i].itemAmt);
                }
            }
        }

        if (storageSave != null)
        {
            List<ScItemSave> storageSaveList = storageSave.GetStorageBinList();
            for (int i = 0; i < storageSaveList.Count; i++)
            {
                if (storageSaveList[i].item != null)
                {
                    string id;
                    if (includeGroupItems)
                    {
                        id = storageSaveList[i].item.itemGroupID;
                    }
                    else
                    {
                        id = storageSaveList[i].item.saveID;
                    }

                    if (itemDictionary.ContainsKey(id))
                    {
                        itemDictionary[id] += storageSaveList[i].itemAmt;
                    }
                    else
                    {
                        itemDictionary.Add(id, storageSaveList[i].itemAmt);
                    }
                }
            }
        }

        return itemDictionary;
    }

    /// <summary>
    /// Tells the HUD whether a microbe detector is in the inventory slots.
    /// </summary>
    public void CheckForMicrobeToolInInventory()
    {
        hudMicrobe.MicrobeToolInInventory(IsToolInInventory(Tools.MicrobeDetector));
    }
    /// <summary>
    /// Only inventorySave is scanned; storage and overflow records are not checked.
    /// </summary>
    public bool IsToolInInventory(Tools toolToCheck)
    {
        for (int i = 0; i < inventorySave.Count; i++)
        {
            if (inventorySave[i].item != null)
            {
                if (inventorySave[i].item.isTool && inventorySave[i].item.toolData.toolType == toolToCheck)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion
}
