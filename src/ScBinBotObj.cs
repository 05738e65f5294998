/*
 * Sell bin that works only while a specific bin-bot NPC is in its trigger zone or has been passed
 * to TryOpen. With the bot present, primary interaction puts the whole equipped stack into the bin
 * list after the put-into animation. With an empty hand, it offers to give back the last binned
 * item instead. Secondary interaction opens the store sell-bin window. The list is loaded from the
 * buildables manager in Start and written back in OnDisable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScBinBotObj : ScInteractable
{
    [SerializeField] private ScNPCData binBotData;

    [SerializeField] private string canNotSellKey;
    [SerializeField] private string openBinKey;
    [SerializeField] private string sellBinEmptyKey;
    [SerializeField] private string sellBinClosed;

    [SerializeField] private ScSoundData sfxItemInBin;
        
    private ScItemSave itemInHands;
    
    private ScBuildablesManager buildingManager;
    
    /// <summary>
    /// Replaced in Start by the manager's list. Entries are appended at the end and every removal
    /// takes the last one, so it behaves as a stack.
    /// </summary>
    private List<ScItemSave> sellBinList = new List<ScItemSave>();
    
    /// <summary>
    /// Holds at most one bot controller; another controller with the same data is ignored until
    /// this one leaves. npcPresent mirrors whether this is set.
    /// </summary>
    private ScNPCController npcInZone;
    private bool npcPresent;
    
    /// <summary>
    /// True while ReturnLastItem waits on the UI option event, so OnDisable can unsubscribe it.
    /// </summary>
    private bool optionSubscribed;

    private void OnDisable()
    {
        if (optionSubscribed)
        {
            ScUIManager.Instance.OptionSelectedListeners -= ReturnLastItem;
        }
            
        // Writes the bin contents back to the buildables manager on every disable, so items added
        // here are kept beyond this component.
        buildingManager.SaveSellBinList(sellBinList);
    }

    private void Start()
    {
        buildingManager = ScGameManager.Instance.GetBuildablesManager();
        sellBinList = buildingManager.GetSellBinList();
    }

    public void TryOpen(ScNPCController npcController)
    {
        // Only a controller whose NPC data is the bin-bot asset is accepted, and only when no
        // controller is already held.
        if ((npcInZone == null) && (npcController.GetNPCData() == binBotData))
        {
            npcInZone = npcController;
            npcPresent = true;
        }
    }
    
    public void TryClose(ScNPCController npcController)
    {
        if (npcInZone == npcController)
        {
            npcInZone = null;
            npcPresent = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "NPC")
        {
            ScNPCController enteringNpc = collision.GetComponent<ScNPCController>();

            if (npcInZone == null && enteringNpc != null && enteringNpc.GetNPCData() == binBotData)
            {
                npcInZone = enteringNpc;
                npcPresent = true;
            }
        }
    }
    
    private void OnTriggerExit2D(Collider2D collision)
    {
        // Exit only clears the slot when the leaving collider belongs to the controller being
        // held.
        if (collision.gameObject.tag == "NPC" && npcInZone == collision.GetComponent<ScNPCController>())
        {
            npcInZone = null;
            npcPresent = false;
        }
    }

    public override void InteractPrimary()
    {
        if (npcPresent)
        {
            SellItem(true);
        }
        else
        {
            ScUIManager.Instance.CreateTextBox(sellBinClosed);
        }
    }

    public override void InteractSecondary()
    {
        if (npcPresent)
        {
            OpenStoreSellBinWindow();
        }
    }
    
    private void OpenStoreSellBinWindow()
    {
        ScUIManager.Instance.OpenStoreSellBin(this);
    }
        
    private void SellItem(bool sellWholeStack)
    {
        ScItemSave item = ScPlayerEquippedManager.Instance.GetEquipItem();
            
        // Empty hand: instead of selling, either offer the last binned item back, with
        // ReturnLastItem subscribed to the answer, or say the bin is empty.
        if (item.item == null)
        {
            if (sellBinList.Count > 0)
            {
                ScGeneralText viewBinDialogue = binBotData.GetDialogue(openBinKey);
                    
                ScUIManager.Instance.CreateTextBox(viewBinDialogue, binBotData);
                    
                ScUIManager.Instance.OptionSelectedListeners += ReturnLastItem;
                optionSubscribed = true;
            }
            else
            {
                ScGeneralText emptyBin = binBotData.GetDialogue(sellBinEmptyKey);
                    
                ScUIManager.Instance.CreateTextBox(emptyBin, binBotData);
            }

            return;
        }
            
        // A sellValue of -1 marks an item that cannot be sold.
        if (item.item.sellValue == -1)
        {
            ScGeneralText canNotSellDialogue = binBotData.GetDialogue(canNotSellKey);
            ScUIManager.Instance.CreateTextBox(canNotSellDialogue, binBotData);
            return;
        }

        // Example: holding a stack of 5 gives amountToSell 5 when sellWholeStack is true and 1
        // when it is false.
        int amountToSell = 1;

        if (sellWholeStack)
        {
            amountToSell = item.itemAmt;
        }

        // A new item save carries the item and amount, so the bin entry is a separate object from
        // the equipped item save.
        ScItemSave sellItem = new ScItemSave(true, null);
        sellItem.UpdateItem(item.item, amountToSell);
            
        StartCoroutine(PutItemInBin(sellItem, amountToSell));
    }

    private IEnumerator PutItemInBin(ScItemSave sellItem, int amountToSell)
    {
        // The bin entry, sound and NPC reaction only happen if the animation reports success;
        // otherwise nothing is added.
        yield return ScPlayerEquippedManager.Instance.StartPutIntoAnimation(amountToSell);

        if (ScPlayerEquippedManager.Instance.interactionSuccessful)
        {
            AddItemToBinBoxList(sellItem);
            sfxItemInBin.PlaySound();
            npcInZone.TriggerReaction();
        }
    }

    public void AddItemToBinBoxList(ScItemSave sellItem)
    {
        sellBinList.Add(sellItem);
    }

    /// <summary>
    /// Answer to the return-last-item dialogue. It removes itself first so it fires once. Option 2
    /// forces the newest binned entry into the player's selected slot and pops it from the list.
    /// </summary>
    public void ReturnLastItem(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -= ReturnLastItem;
        optionSubscribed = false;
        
        if (optionSelected == 2)
        {
            int lastIndex = sellBinList.Count - 1;

            ScItemSave itemInBin = sellBinList[lastIndex];

            int curSlotNumber = ScPlayerEquippedManager.Instance.GetSelectedSlotNumber();
            
            ScInventoryManager.Instance.ForceItemInSlot(curSlotNumber, itemInBin);

            sellBinList.Remove(sellBinList[lastIndex]);
        }
    }

    /// <summary>
    /// Returns null for an empty bin, otherwise the newest entry, without removing it.
    /// </summary>
    public ScItemSave GetLastItemInBin()
    {
        int lastIndex = sellBinList.Count - 1;

        return lastIndex >= 0 ? sellBinList[lastIndex] : null;
    }

    /// <summary>
    /// Removes the entry that GetLastItemInBin would return.
    /// </summary>
    public void LastItemReturned()
    {
        int lastIndex = sellBinList.Count - 1;
        
        sellBinList.Remove(sellBinList[lastIndex]);
    }
}
