/*
 * Lets the player fill an empty feeder slot while holding a specific item. Both interaction inputs
 * run the same check. A match plays a put-into animation, and only on success does the parent
 * feeder record this slot's index and the feed sprite turn on. The sprite's active state doubles
 * as the slot's filled flag.
 */
using System.Collections;
using UnityEngine;

public class ScAnimalFeederSlot : ScInteractable
{
    [SerializeField] private ScAnimalFeeder animalFeederParent;
    [SerializeField] private int slotIndex;

    [SerializeField] private GameObject feedSprite;

    private const string PLANT_MATERIAL_ITEM_ID = "item_113";
        
    public override string GetHelpText()
    {
        // Help text is empty once the slot is filled or when no help data is set.
        return helpTextData == null || feedSprite.activeSelf ? string.Empty : helpTextData.GetInputGuideString();
    }
    public void TurnOnFeed(bool feedPresent)
    {
        feedSprite.SetActive(feedPresent);
    }
    
    public override void InteractPrimary()
    {
        CheckForPlantMaterial();
    }
    
    public override void InteractSecondary()
    {
        CheckForPlantMaterial();
    }
    
    private void CheckForPlantMaterial()
    {
        // A filled slot ignores interaction.
        if (!feedSprite.activeSelf)
        {
            ScItemSave activeEquipment = ScPlayerEquippedManager.Instance.GetEquipItem();

            if (activeEquipment.item != null && activeEquipment.item.saveID == PLANT_MATERIAL_ITEM_ID)
            {
                StartCoroutine(AddFeedToSlot());
            }
            else
            {
                animalFeederParent.DisplayFeederGenericText();
            }
        }
    }

    private IEnumerator AddFeedToSlot()
    {
        // The success flag is read only after the animation has finished.
        yield return ScPlayerEquippedManager.Instance.StartPutIntoAnimation(1);

        if (ScPlayerEquippedManager.Instance.interactionSuccessful)
        {
            animalFeederParent.AddFeedToSlot(slotIndex);
            TurnOnFeed(true);
        }
    }
}
