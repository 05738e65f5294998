/*
 * Runs an interactable box that takes one friendship card from the player for one NPC. The box
 * stays active only when a director's debug unlock is on or the owner NPC is on the crew.
 * Interacting checks the equipped item against the accepted cards and shows one of three localized
 * messages with the NPC name filled in, building each message once and reusing it. Confirming
 * subscribes a one-shot option listener, and option 2 runs the put-in animation, then plays hearts
 * and grants friendship points, holding time and controls if the friendship level will rise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;


public class ScEventFriendBox : ScInteractable
{
    [SerializeField] private ScEventDirector eventDirector = null;
    [SerializeField] private ScCinematicDirector cineDirector = null;
    [SerializeField] private ScNPCData npcOwner = null;
    [SerializeField] private Animator boxAnim = null;
    [SerializeField] private TextMeshPro addedText = null;
    [SerializeField] private GameObject vfxHearts = null;
    [SerializeField] private ScItemData[] cardFriendshipData = null;
    [SerializeField] private string defaultMessageKey = null;
    [SerializeField] private string confirmBoxKey = null;
    [SerializeField] private string itemAddedKey = null;
    [SerializeField] private string cardMaxKey = null;
    #region Cache
    private string genericAddText;
    private ScGeneralText customDefault;
    private ScGeneralText customConfirm;
    private ScGeneralText customMax;
    private bool cardReceived = false;
    private ScNPCManager npcManager;
    private ScItemData cardData;
    #endregion

    private bool subscribeTextOptions;

    private void OnDisable()
    {
        // The listener is removed only while a confirm prompt is still attached, so a disabled box
        // stops receiving option events.
        if (subscribeTextOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= ConfirmFriendshipCardSubmit;
            subscribeTextOptions = false;
        }
    }

    void Start()
    {
        npcManager = ScGameManager.Instance.GetNPCManager();
        // Only the first entry of the localized text set is used for the added label.
        genericAddText = ScLocalizationManager.Instance.GetText(itemAddedKey).TextSet[0].Text;
        addedText.text = genericAddText;
        TurnOnFriendBox();
    }

    /// <summary>
    /// Turn on the friendship box if the owner is on the crew.
    /// </summary>
    public void TurnOnFriendBox()
    {
        // A debug unlock on either director forces the box on. Otherwise the box is turned off
        // when the owner is not on the crew, and left as it is when they are.
        if (cineDirector != null && cineDirector.DebugUnlockNPCs())
        {
            gameObject.SetActive(true);
        }
        else if (eventDirector != null && eventDirector.DebugUnlockNPCs())
        {
            gameObject.SetActive(true);
        }
        else if (!npcManager.GetNPCSave(npcOwner).OnCrew())
        {
            gameObject.SetActive(false);
        }
    }

    public override void InteractPrimary()
    {
        InteractWithFriendBox();
    }

    public override void InteractSecondary()
    {
        InteractWithFriendBox();
    }

    void InteractWithFriendBox()
    {
        ScItemSave equippedItem = ScPlayerEquippedManager.Instance.GetEquipItem();

        // The item must match one entry in cardFriendshipData by saveID. An empty array rejects
        // every item and shows the default message.
        if (equippedItem.item != null && CanAcceptItem(equippedItem))
        {
            // Once a card has been accepted, any later card gets the max message instead of a new
            // prompt.
            if (cardReceived)
            {
                if(customMax == null)
                {
                    customMax = ScUIManager.Instance.ReplaceSmartText(ScLocalizationManager.Instance.GetText(cardMaxKey), "$npcName", npcOwner.GetName());
                }
                ScUIManager.Instance.CreateTextBox(customMax, null);
            }
            else
            {
                // The card is kept so FriendshipBoxAnimation can work out the bonus for the card
                // that was confirmed, not whatever is equipped later.
                cardData = equippedItem.item;
                // ConfirmFriendshipCardSubmit removes this listener on any option, and OnDisable
                // removes it if the box is disabled first.
                ScUIManager.Instance.OptionSelectedListeners += ConfirmFriendshipCardSubmit;
                subscribeTextOptions = true;
                if (customConfirm == null)
                {
                    customConfirm = ScUIManager.Instance.ReplaceSmartText(ScLocalizationManager.Instance.GetText(confirmBoxKey), "$npcName", npcOwner.GetName());
                }
                ScUIManager.Instance.CreateTextBox(customConfirm, null);
            }
        }
        else
        {
            if(customDefault == null)
            {
                customDefault = ScUIManager.Instance.ReplaceSmartText(ScLocalizationManager.Instance.GetText(defaultMessageKey), "$npcName", npcOwner.GetName());
            }
            ScUIManager.Instance.CreateTextBox(customDefault, null);
        }
    }

    private bool CanAcceptItem(ScItemSave equippedItem)
    {
        for(int i = 0; i < cardFriendshipData.Length; i++)
        {
            if(equippedItem.item.saveID == cardFriendshipData[i].saveID)
            {
                return true;
            }
        }
        return false;
    }

    public void ConfirmFriendshipCardSubmit(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -= ConfirmFriendshipCardSubmit;
        subscribeTextOptions = false;
        // Only option 2 places the card. Any other choice just closes the prompt without changes.
        if (optionSelected == 2)
        {
            StartCoroutine(PutItemInCollector());
        }
    }

    IEnumerator PutItemInCollector()
    {
        yield return ScPlayerEquippedManager.Instance.StartPutIntoAnimation(1);
        // cardReceived is set only after the put-in animation reports success, so a failed
        // hand-off leaves the box free to accept a card.
        if (ScPlayerEquippedManager.Instance.interactionSuccessful)
        {
            boxAnim.SetTrigger("isPlaced");
            cardReceived = true;
            StartCoroutine(FriendshipBoxAnimation());
        }
    }

    IEnumerator FriendshipBoxAnimation()
    {
        // Check if friendship level change will occur after accepting friendship card gift. If yes, pause game until dialogue is finished automatically.
        NPCFriendshipLevel[] npcFriendLevels = new NPCFriendshipLevel[]{NPCFriendshipLevel.Friend, NPCFriendshipLevel.BestFriend};
        // The bonus is read before any points are granted, so the pre-check sees the level as it
        // was before the gift.
        int friendPtsBonus = npcManager.GetFriendPtsBonusItem(cardData);
        bool pauseEventTime = false;

        if (npcManager.PreCheckFriendshipStatusIncrease(npcOwner, friendPtsBonus, npcFriendLevels))
        {
            pauseEventTime = true;
            ScGameManager.Instance.TimeAndControls(true, GameControllers.MiniSequence);
        }

        vfxHearts.SetActive(true);
        // The hearts play for 1.2 seconds before the points are given.
        yield return new WaitForSeconds(1.2f);
        npcManager.GiveFriendPtsBonusInEvent(npcOwner, cardData);

        // Time and controls are handed back only if this coroutine took them.
        if (pauseEventTime)
        {
            ScGameManager.Instance.TimeAndControls(false, GameControllers.MiniSequence);
        }
    }
}
