/*
 * Base building for an animal-feed store that is backed by the player's AnimalFeed stat rather
 * than by stock of its own. A primary interaction with the matching item moves up to the stat's
 * free room into the stat after a put-into animation. A secondary interaction takes out up to the
 * manager's pickup amount, adds it to the inventory and lowers the stat once the pick-up animation
 * succeeds. Subclasses call SetUpBuildingStrings during setup and override FeedSystemFull and
 * FeedSystemEmpty to choose which message box appears.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class ScFeedSystem : ScBuilding
{
    [Header("FEED SYSTEM FIELDS")]
    [SerializeField] protected ScItemData itemToCollect;
    /// <summary>
    /// Template object cloned under the same parent for each pick-up animation.
    /// </summary>
    [SerializeField] private GameObject itemToCollectObject;
    /// <summary>
    /// Shows the floating +amount or -amount text.
    /// </summary>
    [SerializeField] protected TextMeshPro iconText;

    //strings
    protected string addText = "+$amount $itemName";
    protected string removeText = "<style=Negative>-$amount</style> $itemName";

    /// <summary>
    /// Message boxes loaded by SetUpBuildingStrings; the message methods read them, so that method
    /// has to run before any interaction.
    /// </summary>
    protected ScGeneralText amountMessageText;
    protected ScGeneralText emptyMessageText;
    protected ScGeneralText fullMessageText;
    protected ScGeneralText noCapacityMessageText;

    public override void DisableBuilding()
    {
        
    }

    public override void SetUpBuildingType()
    {

    }

    protected void SetUpBuildingStrings()
    {
        // A second call changes nothing, because after the first pass the $itemName token is gone.
        addText = addText.Replace("$itemName", itemToCollect.itemName);
        removeText = removeText.Replace("$itemName", itemToCollect.itemName);

        amountMessageText = building.GetItemInfoBox(ItemInfoBoxKey.generic);
        fullMessageText = building.GetItemInfoBox(ItemInfoBoxKey.full_capacity);
        emptyMessageText = building.GetItemInfoBox(ItemInfoBoxKey.empty_capacity);
        noCapacityMessageText = building.GetItemInfoBox(ItemInfoBoxKey.invalid_amount);
    }

    public override void InteractPrimary()
    {
        SetEquipItem();

        if (equipItem.item != null)
        {
            if (equipItem.item == itemToCollect)
            {
                // Starts from the whole equipped stack and caps it to the stat's free room; for
                // example 12 items with feed at 45 of 50 puts in 5.
                int capacityLeft = equipItem.itemAmt;

                ScStatBase feedStat = ScPlayerStats.Instance.GetStat(PlayerStat.AnimalFeed);
                float statCapacity = feedStat.maxValue - feedStat.baseValue;

                if (capacityLeft > statCapacity)
                {
                    // The cast truncates, so 4.7 of free room allows 4 items.
                    capacityLeft = (int)statCapacity;
                }

                if (capacityLeft > 0)
                {
                    StartCoroutine(AddPlantMaterialToSupply(capacityLeft));
                }
                else
                {
                    // A maximum below 1 means there is no feed storage at all, which a subclass
                    // may report differently from a store that is merely full.
                    FeedSystemFull(feedStat.maxValue < 1f);
                }
            }
            else
            {
                CreateInfoBox(ItemInfoBoxKey.invalid_item);
            }
        }
        else
        {
            // With empty hands it only shows the current amount as base/max.
            DefaultAmountMessage();
        }
    }

    public override void InteractSecondary()
    {
        RemovePlantMaterialFromSupply();
    }

    private IEnumerator AddPlantMaterialToSupply(int amountToPutIn)
    {   
        // The stat changes only if the animation reports success, and the inventory is not touched
        // here.
        yield return ScPlayerEquippedManager.Instance.StartPutIntoAnimation(amountToPutIn);

        if (ScPlayerEquippedManager.Instance.interactionSuccessful)
        {            
            //do not add items to inventory or remove items
            //do not mark everything as dirty
            //only update the feed amount in my db and the system will do the rest
            //(recalculate, resave)

            //update text - for expanding inventory or expanding inventory to put more in here
            iconText.text = addText.Replace("$amount", amountToPutIn.ToString());

            animator.SetTrigger("isPlaced");

            ScPlayerStats.Instance.AdjustStat(PlayerStat.AnimalFeed, amountToPutIn);
        }
    }

    public void RemovePlantMaterialFromSupply()
    {
        // Takes the manager's per-take amount, limited to what the stat holds; for example an
        // amount of 10 with 3 stored takes 3.
        int itemAmountLeft = buildablesManager.GetPlantPickupAmt();

        ScStatBase feedStat = ScPlayerStats.Instance.GetStat(PlayerStat.AnimalFeed);
        if (feedStat.baseValue < itemAmountLeft)
        {
            itemAmountLeft = (int)feedStat.baseValue;
        }

        // Feed below 1 truncates to 0 in the cap above, so a fractional remainder counts as empty.
        if (itemAmountLeft == 0)
        {
            FeedSystemEmpty(feedStat.maxValue < 1f);

            return;
        }


        // The inventory is filled before the stat is lowered; if that fails nothing changes and a
        // full-inventory notice shows.
        if (ScInventoryManager.Instance.AddItemToInventory(itemToCollect, itemAmountLeft, TrackAction.Retrieve, false))
        {
            // The clone is activated explicitly so it shows even when the template is inactive.
            GameObject produceObj = Instantiate(itemToCollectObject, itemToCollectObject.transform.parent);
            produceObj.SetActive(true);
            SpriteRenderer bodyRenderer = produceObj.GetComponent<SpriteRenderer>();
            bodyRenderer.sprite = itemToCollect.itemSprite;
            bodyRenderer.sortingLayerName = "ForegroundObjs";
            
            StartCoroutine(PickUpItems(produceObj, itemToCollect, itemAmountLeft));
        }
        else
        {
            ScNotificationManager.Instance.AddNotificationInventoryFull();
        }
    }

    private IEnumerator PickUpItems(GameObject producedObj, ScItemData producedItem, int amount)
    {
		//update text - for expanding inventory or expanding inventory to put more in here
		iconText.text = removeText.Replace("$amount", amount.ToString());
        // Text and animation are set before waiting, whereas the add path sets them only after
        // success.
        animator.SetTrigger("isPlaced");

        yield return ScPlayerEquippedManager.Instance.StartPickUpAnimation(producedObj, producedItem, amount, TrackAction.Retrieve);
        if (ScPlayerEquippedManager.Instance.interactionSuccessful)
        {
            // Feed leaves the stat only when the animation reports success.
            ScPlayerStats.Instance.AdjustStat(PlayerStat.AnimalFeed, -amount);
        }

        // The temporary object is removed in either outcome.
        Destroy(producedObj);
    }

    /// <summary>
    /// Hooks with no base behaviour; the flag is true when the feed maximum is below 1.
    /// </summary>
    protected virtual void FeedSystemFull(bool capacityBelowOne)
	{

	}

    protected virtual void FeedSystemEmpty(bool capacityBelowOne)
    {

    }

    private void DefaultAmountMessage()
    {
        ScGeneralText box = ScUIManager.Instance.ReplaceSmartText(amountMessageText, "$amount", GetSmartAmountString());
        ScUIManager.Instance.CreateTextBox(box, null);
    }

    protected void FullMessage()
    {
        ScGeneralText box = ScUIManager.Instance.ReplaceSmartText(fullMessageText, "$amount", GetSmartAmountString());
        ScUIManager.Instance.CreateTextBox(box, null);
    }

    protected void EmptyMessage()
    {
        ScGeneralText box = ScUIManager.Instance.ReplaceSmartText(emptyMessageText, "$amount", GetSmartAmountString());
        ScUIManager.Instance.CreateTextBox(box, null);
    }

    protected void NoCapacityMessage()
    {
        ScGeneralText box = ScUIManager.Instance.ReplaceSmartText(noCapacityMessageText, "$amount", GetSmartAmountString());
        ScUIManager.Instance.CreateTextBox(box, null);
    }

    private string GetSmartAmountString()
	{
        ScStatBase feedStat = ScPlayerStats.Instance.GetStat(PlayerStat.AnimalFeed);
        // Formats as base/max, for example 45/50, using the default ToString of the float values.
        return feedStat.baseValue.ToString() + "/" + feedStat.maxValue.ToString();
	}

    public override bool CanTearDown()
    {
        // The base store can be torn down; subclasses override this.
        return true;
    }

    public override void RemoveBuildingTypeExtras()
    {

    }
}
