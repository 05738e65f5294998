/*
 * Fuel collector. When the player holds the fuel item, primary interaction deposits the whole
 * equipped stack and secondary deposits one, each through the shared put-into animation. On
 * success it shows the amount, plays the placed animation and adds that amount to the player's
 * fuel stat. Any other held item, or none, shows the default message.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class ScFuelDeposit : ScInteractable
{
    [SerializeField] private Animator machineAnim;
    [SerializeField] private TextMeshPro addedText;
    [SerializeField] private ScItemData fuelItemData;

    [SerializeField] private string defaultMessageKey;
    [SerializeField] private string itemAddedKey;
    
    private string genericAddText;

    private void Start()
    {
        // Caches the first text entry of the localized item-added string once; the string holds a
        // $amount placeholder that is filled in for each deposit.
        genericAddText = ScLocalizationManager.Instance.GetText(itemAddedKey).TextSet[0].Text;
    }

    public override void InteractPrimary()
    {
        ScItemSave item = ScPlayerEquippedManager.Instance.GetEquipItem();

        if (item.item != null && item.item == fuelItemData)
        {
            StartCoroutine(PutItemInCollector(item.itemAmt));
        }
        else
        {
            DefaultMessage();
        }
    }
    
    public override void InteractSecondary()
    {
        ScItemSave item = ScPlayerEquippedManager.Instance.GetEquipItem();

        if (item.item != null && item.item == fuelItemData)
        {
            StartCoroutine(PutItemInCollector(1));
        }
        else
        {
            DefaultMessage();
        }
    }

    private void DefaultMessage()
    {
        ScUIManager.Instance.CreateTextBox(defaultMessageKey);
    }

    private IEnumerator PutItemInCollector(int amountToPutIn)
    {
        yield return ScPlayerEquippedManager.Instance.StartPutIntoAnimation(amountToPutIn);

        // A failed animation changes nothing: no text, animation or fuel.
        if (ScPlayerEquippedManager.Instance.interactionSuccessful)
        {
            UpdateTextWithAmount(amountToPutIn);
            machineAnim.SetTrigger("isPlaced");
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Fuel, amountToPutIn);
        }
    }
    
    private void UpdateTextWithAmount(int amount)
    {
        // Example: after 12 units are deposited, every $amount in the cached text becomes 12.
        addedText.text = genericAddText.Replace("$amount", amount.ToString());
    }
}
