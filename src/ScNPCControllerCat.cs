/*
 * Cat version of the NPC controller. Primary interaction shows only relationship-level dialogue.
 * When that dialogue offers options, the cat listens for the choice and plays the pet or play
 * animation action. Secondary interaction handles only giftable items under the birthday, weekly
 * and daily limits, with no quest, event, special-item or crew checks. During an action the NPC is
 * held and the MiniSequence controls call is made with true until NPCActionFinished releases both.
 */
using UnityEngine;

public class ScNPCControllerCat : ScNPCController
{
    [Header("CAT SPECIFIC")]
    [SerializeField] private int petActionInt;
    [SerializeField] private int playActionInt;

    /// <summary>
    /// Option labels of the current dialogue. They are matched against the strings "Pet" and "Play"
    /// in InteractWithCat.
    /// </summary>
    private string optionOneString = string.Empty;
    private string optionTwoString = string.Empty;

    private bool subscribeCatOptions;

    protected override void OnDisable()
    {
        base.OnDisable();

        if (subscribeCatOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= CatDialogueOptionsListener;
            subscribeCatOptions = false;
        }
    }

    public override void InteractPrimary()
    {
        UpdateNPCSetState();
        if (IsSleeping()) { return; }

        ScTrackerManager.Instance.NPCInteractingWith(npcData, false);
        ChooseDialogue();
    }

    public override void InteractSecondary()
    {
        UpdateNPCSetState();
        if (IsSleeping()) { return; }

        PlayInteractSFX();

        ScItemSave equippedItem = ScPlayerEquippedManager.Instance.GetEquipItem();
        if (equippedItem.item != null && equippedItem.item.giftable)
        {
            if (isBirthday && npcSave.CanGiveBirthdayGift())
            {
                npcSave.UpdateBirthdayGiftTotal(); 
                StartCoroutine(ReceiveGift(equippedItem.item)); 
                return;
            }

            if (!npcSave.CanGiveGiftTheWeek()) { ScNotificationManager.Instance.AddGiftDailyMaxNotification(npcData, true); return; }
            if (!npcSave.CanGiveGiftToday()) { ScNotificationManager.Instance.AddGiftDailyMaxNotification(npcData, false); return; }
            StartCoroutine(ReceiveGift(equippedItem.item));
        }
    }

    protected override void ChooseDialogue()
    {
        ScGeneralText dialogue = null;

        PlayInteractSFX();

        // Only the friendship-level dialogue is used; if it is null, nothing is shown.
        dialogue = npcData.GetDailyDialogue(npcSave.GetNPCSaveFriendLevel().GetDialogueKey());

        if (dialogue != null)
        {
            SetDialogueStrings(dialogue);
            SetNPCFocusToInteraction();
            StartDialogue(dialogue, true);
            // The listener is attached only when the dialogue set an option string, so dialogue
            // without options needs no cleanup.
            if (optionOneString != string.Empty)
            {
                ScUIManager.Instance.OptionSelectedListeners += CatDialogueOptionsListener;
                subscribeCatOptions = true;
            }
            
        }
    }

    private void SetDialogueStrings(ScGeneralText catDialogue)
    {
        // Reset first so dialogue without options leaves both strings empty.
        optionOneString = string.Empty;
        optionTwoString = string.Empty;

        for(int i = 0; i < catDialogue.TextSet.Length; i++)
        {
            if (catDialogue.TextSet[i].OptionOne != null)
            {
                // The first text entry with a first option supplies both labels, so that entry
                // must also have a second option.
                optionOneString = catDialogue.TextSet[i].OptionOne.OptionText;
                optionTwoString = catDialogue.TextSet[i].OptionTwo.OptionText;
                return;
            }
        }
    }

    private void CatDialogueOptionsListener(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -= CatDialogueOptionsListener;
        subscribeCatOptions = false;
        // Option 1 maps to the first label and any other value to the second.
        if (optionSelected == 1) { InteractWithCat(optionOneString); }
        else { InteractWithCat(optionTwoString); }
    }

    public void InteractWithCat(string dialogueSelected)
    {
        // The cat is held and the MiniSequence call is made with true until NPCActionFinished
        // releases them.
        npcMovement.ReceivingGift(true);
        ScGameManager.Instance.TimeAndControls(true, GameControllers.MiniSequence);
        switch(dialogueSelected)
        {
            case "Pet":
                PlayNPCAction(petActionInt);
                break;
            case "Play":
                PlayNPCAction(playActionInt);
                break;
            default:
                // Unknown labels fall back to the pet action, so every choice plays some action.
                PlayNPCAction(petActionInt);
                Debug.LogWarning("K: You have added a cat interaction string in text that does not have an animation set up to it, defaulting to pet action.");
                break;
        }
    }

    public override void NPCActionFinished()
    {
        base.NPCActionFinished();
        // Releases what InteractWithCat set up, after the base class clears playAction.
        npcMovement.ReceivingGift(false);
        ScGameManager.Instance.TimeAndControls(false, GameControllers.MiniSequence);
    }
}
