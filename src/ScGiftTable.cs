/*
 * Table that hands out its loot up to amtToGive times per instance. Either interaction shows the
 * available or maxed text box, and while gifts remain it listens for the chosen option so that
 * option 2 grants the loot and counts it.
 */
using UnityEngine;

public class ScGiftTable : ScInteractable
{
    [SerializeField] private ScLoot lootToGift;
    [SerializeField] private int amtToGive;

    [SerializeField] private string giftAvailableKey;
    [SerializeField] private string giftMaxKey;

    private int giftsGiven;

    private bool subscribeOptions;

    private void OnDisable()
	{
        // Drops the option listener if the object is disabled before a choice is made.
        if (subscribeOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= ConfirmTakeGift;
            subscribeOptions = false;
        }
    }

	public override void InteractPrimary()
    {
        InteractWithGiftTable();
    }        

	public override void InteractSecondary()
    {
        InteractWithGiftTable();
    }

    private void InteractWithGiftTable()
	{
        if (giftsGiven < amtToGive)
        {
            ScUIManager.Instance.OptionSelectedListeners += ConfirmTakeGift;
            subscribeOptions = true;
            ScUIManager.Instance.CreateTextBox(giftAvailableKey);
        }
        else
		{
            ScUIManager.Instance.CreateTextBox(giftMaxKey);
        }
    }

    public void ConfirmTakeGift(int optionSelected)
    {
        // Unsubscribes on any option, so each offer gets exactly one answer.
        ScUIManager.Instance.OptionSelectedListeners -= ConfirmTakeGift;
        subscribeOptions = false;

        if (optionSelected == 2)
        {
            GiveGift();
        }
    }

    private void GiveGift()
	{        
        ScUIManager.Instance.CreateTextBoxForLoot(lootToGift, TrackAction.Reward, BoxType.Reward);
        giftsGiven++;
    }
}
