/*
 * Drives a debug panel that lists items from ScItemDatabase by category and adds the chosen items
 * to the inventory. LoadItemType picks and sorts a list of items, and SetUpItemBuyBoxes fills a
 * reusable pool of ScDebugBuyItem boxes with it. Each box calls back into ChangeItem, ClearItem or
 * BuyItem when it is selected, deselected or clicked. The amount typed in the input field and the
 * track action chosen with the four toggle buttons are shared state that is read at purchase time.
 * SetUpDebugItemController resets both, so it should run before the panel is used.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Linq;
public class ScDebugBuyController : MonoBehaviour
{
    [SerializeField] TMP_InputField amountToBuyInputField;
    [SerializeField] ScWndInventoryDetails inventoryDetails;
    [SerializeField] TextMeshProUGUI categorySubHeader;

    [SerializeField] GameObject debugBuyItemBox;
    [SerializeField] GameObject itemContent;
    /// <summary>
    /// Pool of boxes created so far. It only grows, and boxes past the end of the current list are
    /// hidden rather than destroyed.
    /// </summary>
    [SerializeField] List<ScDebugBuyItem> exisitingBoxes = new List<ScDebugBuyItem>();

    [SerializeField] ScSelectableUI btnTrackProduced;
    [SerializeField] ScSelectableUI btnTrackPurchase;
    [SerializeField] ScSelectableUI btnTrackFound;
    [SerializeField] ScSelectableUI btnTrackReward;
    /// <summary>
    /// Set by the four TrackAction methods and passed to the inventory by BuyItem;
    /// TrackAchievementForItem ignores it.
    /// </summary>
    TrackAction currentAction;

    //NOTE: ONly used for crafts
    CraftType craftType;

    /// <summary>
    /// Unlike the input field, categorySubHeader is not null-checked here, so an unassigned
    /// reference throws a NullReferenceException.
    /// </summary>
    public void SetUpDebugItemController()
    {
        //K: Set amount to 1
        if (amountToBuyInputField != null)
        {
            amountToBuyInputField.text = "1";
        }

        //K: Set tracking to Purchase
        TrackActionPurchase();

        //K: Ensure subheading is empty
        categorySubHeader.text = string.Empty;
    }

    public void SetCraftType(int craftIndex)
    {
        // The int is cast without a range check. It only matters for the next LoadItemType call
        // with ItemType.Craft, which filters the crafts by craftType.
        craftType = (CraftType)craftIndex;
    }

    public void LoadItemType(int itemTypeInt)
    {
        List<ScItemData> itemsForList = new List<ScItemData>();
        ItemType _itemType = (ItemType)itemTypeInt;
        // An int that matches no case leaves itemsForList empty and the subheader unchanged, so
        // every box ends up hidden.
        switch(_itemType)
        {
            case ItemType.Default:
                categorySubHeader.text = "Default";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Default);
                break;
            case ItemType.AnimalProduct:
                categorySubHeader.text = "Animal Products";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.AnimalProduct);
                break;
            case ItemType.Artifact:
                categorySubHeader.text = "Artifacts";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Artifact);
                break;
            case ItemType.Crop:
                categorySubHeader.text = "Crops";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Crop);
                break;
            case ItemType.Customization:
                categorySubHeader.text = "Customization";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Customization);
                break;
            case ItemType.Decoration:
                categorySubHeader.text = "Decoration";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Decoration);
                break;
            case ItemType.Forged:
                categorySubHeader.text = "Forged";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Forged);
                break;
            case ItemType.Gem:
                categorySubHeader.text = "Gems";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Gem);
                break;
            case ItemType.Gemstone:
                categorySubHeader.text = "Gemstone";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Gemstone);
                break;
            case ItemType.Machine:
                categorySubHeader.text = "Machines";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Machine);
                break;
            case ItemType.MachineProduct:
                categorySubHeader.text = "Machine Products";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.MachineProduct);
                break;
            case ItemType.Microbe:
                categorySubHeader.text = "Microbe";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Microbe);
                break;
            case ItemType.Recipe:
                categorySubHeader.text = "Recipe";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Recipe);
                break;
            case ItemType.RelicPiece:
                categorySubHeader.text = "Relic Pieces";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.RelicPiece);
                break;
            case ItemType.Resource:
                categorySubHeader.text = "Resource";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Resource);
                break;
            case ItemType.Seeds:
                categorySubHeader.text = "Seeds";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Seeds);
                break;
            case ItemType.Tool:
                categorySubHeader.text = "Tools";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Tool);
                break;
            case ItemType.Craft:
                categorySubHeader.text = "Crafts";
                // Crafts are filtered rather than taken whole. Only crafts that are not unlocked
                // at start and whose craft type equals the one last set by SetCraftType are
                // listed.
                itemsForList = new List<ScItemData>();
                List<ScItemData> allCrafts = ScItemDatabase.Instance.GetItemListByType(ItemType.Craft);
                for (int i = 0; i < allCrafts.Count; i++)
                {
                    if (!allCrafts[i].craftData.UnlockAtStart() && allCrafts[i].craftData.GetCraftType() == craftType)
                    {
                        itemsForList.Add(allCrafts[i]);
                    }
                }
                break;
            case ItemType.Unlocker:
                categorySubHeader.text = "Unlockers";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Unlocker);
                break;
            case ItemType.Booster:
                categorySubHeader.text = "Boosters";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Booster);
                break;
            case ItemType.Book:
                categorySubHeader.text = "Books";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.Book);
                break;
            case ItemType.HoloSimProgram:
                categorySubHeader.text = "Holo-Sim Program";
                itemsForList = ScItemDatabase.Instance.GetItemListByType(ItemType.HoloSimProgram);
                break;
        }

        //K: Order by name (Alphabetically)
        itemsForList = itemsForList.OrderBy(item => item.name).ToList();

        //K: Set up all the buttons
        SetUpItemBuyBoxes(itemsForList);
    }

    #region Set Up Item Boxes
    /// <summary>
    /// Reuses boxes by index. For example, with 5 existing boxes and 3 items, boxes 0 to 2 show the
    /// items and boxes 3 and 4 get null and hide. With 7 items, two new boxes are created first and
    /// then all 7 are filled.
    /// </summary>
    public void SetUpItemBuyBoxes(List<ScItemData> itemsForList)
    {
        while(exisitingBoxes.Count < itemsForList.Count)
        {
            CreateItemDebugBox();
        }

        for(int i = 0; i < exisitingBoxes.Count; i++)
        {
            if (i < itemsForList.Count)
            {
                exisitingBoxes[i].SetUpItemData(itemsForList[i]);
            }
            else
            {
                exisitingBoxes[i].SetUpItemData(null);
            }
        }
    }

    void CreateItemDebugBox()
    {
        GameObject itemObj = Instantiate(debugBuyItemBox, itemContent.transform);

        ScDebugBuyItem itemBox = itemObj.GetComponent<ScDebugBuyItem>();
        // The back-reference has to be set before the box is selected or clicked, since its
        // handlers call into this controller.
        itemBox.NewDebugItemBox(this);
        exisitingBoxes.Add(itemBox);
    }
    #endregion

    #region Purchase
    
    /// <summary>
    /// Always records the item as Produced, whatever track action is chosen. When the room check
    /// fails, the amount goes to overflow instead of being dropped.
    /// </summary>
    public void TrackAchievementForItem(ScItemData itemToAdd)
    {
        // int.Parse throws a FormatException when the field is empty or not a whole number, so
        // nothing is added in that case.
        int amount = int.Parse(amountToBuyInputField.text);

        //K: Check if there is room in the inventory, if so add to inventory
        if (ScInventoryManager.Instance.AddItemToInventory(itemToAdd, amount, TrackAction.Produced, false))
        {
            // The first call, with false, is used only for its result as a room check; this second
            // call, with true, performs the add.
            ScInventoryManager.Instance.AddItemToInventory(itemToAdd, amount, TrackAction.Produced, true);
        }
        else //K: Otherwise add to overflow
        {
            ScInventoryManager.Instance.AddItemsToOverflow(itemToAdd, amount, TrackAction.Produced, false);
        }

        Debug.Log("K: Debug tracking item: " + itemToAdd.name + " as: " + itemToAdd.itemType.ToString() + " amount: " + amount.ToString());
    }

    /// <summary>
    /// ChangeItem and ClearItem are called by the boxes on select and deselect, to show or clear
    /// that item in the details window.
    /// </summary>
    public void ChangeItem(ScItemData activeItemData)
    {
        inventoryDetails.SetItemDetails(activeItemData);
    }

    public void ClearItem()
    {
        inventoryDetails.ClearDetails();
    }

    /// <summary>
    /// Uses the same check-then-add pattern as TrackAchievementForItem, but tags the add with
    /// currentAction and has no overflow fallback. If there is no room, the purchase is only
    /// logged.
    /// </summary>
    public void BuyItem(ScItemData itemToBuy)
    {
        int amount = int.Parse(amountToBuyInputField.text);

        //K: Check if there is room in the inventory
        if (ScInventoryManager.Instance.AddItemToInventory(itemToBuy, amount, currentAction, false))
        {
            //K: If there is room in the inventory, then add the item to inventory
            ScInventoryManager.Instance.AddItemToInventory(itemToBuy, amount, currentAction, true);
        }
        else
        {
            Debug.Log("K: Not enough room in inventory for this debug purchase");
        }
    }
    #endregion

    #region Track Type
    /// <summary>
    /// Each of the four track methods sets currentAction, focuses its own button and unfocuses the
    /// other three, so the buttons act as a single choice.
    /// </summary>
    public void TrackActionPurchase()
    {
        currentAction = TrackAction.Purchased;

        btnTrackPurchase.FocusSelectable(true);
        btnTrackProduced.FocusSelectable(false);
        btnTrackFound.FocusSelectable(false);
        btnTrackReward.FocusSelectable(false);
    }

    public void TrackActionProduce()
    {
        currentAction = TrackAction.Produced;

        btnTrackPurchase.FocusSelectable(false);
        btnTrackProduced.FocusSelectable(true);
        btnTrackFound.FocusSelectable(false);
        btnTrackReward.FocusSelectable(false);
    }

    public void TrackActionFound()
    {
        currentAction = TrackAction.Found;

        btnTrackPurchase.FocusSelectable(false);
        btnTrackProduced.FocusSelectable(false);
        btnTrackFound.FocusSelectable(true);
        btnTrackReward.FocusSelectable(false);
    }

    public void TrackActionReward()
    {
        currentAction = TrackAction.Reward;
        
        btnTrackPurchase.FocusSelectable(false);
        btnTrackProduced.FocusSelectable(false);
        btnTrackFound.FocusSelectable(false);
        btnTrackReward.FocusSelectable(true);
    }
    #endregion
}
