/*
 * Runs an incubator building that takes one eligible item, lets the active animal pod save track
 * it, and plays a hatching mini-sequence once the save reports it ready. Every interaction reads
 * and writes the ScAnimalPodSave fetched in SetUpBuildingType, so that method must run before any
 * interaction. Hatching is split across three calls: Hatch locks time and controls and starts the
 * egg animation, HatchingAnimComplete shows a text box and subscribes to the UI's text-completed
 * event, and FinishMiniSequence unsubscribes, hatches the egg in the save and restores controls.
 */
using System.Collections;
using UnityEngine;

public enum EggState { None, Processing, ReadyToHatch }

public class ScIncubator : ScBuilding {

    [Header("INCUBATOR FIELDS")]
    [SerializeField] MachineType machineType;
    [SerializeField] Animator eggAnim;
    [SerializeField] string hatchingKey;
    [SerializeField] ScCinematicData eggHatchCine;


    EggState currentEggState;
    
    ScAnimalPodSave podSave;
    ScAnimalManager animalManager;
    ScPlayerController playerController;
    /// <summary>
    /// Blocks a second Hatch while the save still reports readyToHatch during the running sequence.
    /// </summary>
    bool isHatching;
    /// <summary>
    /// Records whether FinishMiniSequence is subscribed, so DisableBuilding removes it only when it
    /// was added.
    /// </summary>
    bool subscribeTextFinished;

    public override void DisableBuilding() {
        // Removes the handler if the building is disabled mid-sequence, so the UI event no longer
        // calls back into this incubator.
        if (subscribeTextFinished) {
            ScUIManager.Instance.TextCompletedListeners -= FinishMiniSequence;
            subscribeTextFinished = false;
        }
    }

    public override void SetUpBuildingType() {
        animalManager = ScGameManager.Instance.GetAnimalManager();
        podSave = animalManager.GetActivePodSave();
        SetUpEgg();
    }

    public void SetUpEgg() {
        // The animator integer follows the enum order: no item gives 0, an item still processing
        // gives 1, an item ready to hatch gives 2.
        currentEggState = EggState.None;
        if (podSave.itemInIncubator != null) {
            if (podSave.readyToHatch) {
                currentEggState = EggState.ReadyToHatch;
            }
            else { 
                currentEggState = EggState.Processing;
            }
        }
        eggAnim.SetInteger("eggState", (int)currentEggState);
    }
    
    public override void InteractPrimary() {
        SetEquipItem();
        // Ready-to-hatch takes priority; an empty incubator accepts the equipped item, and a busy
        // one only shows the processing box.
        if (podSave.readyToHatch && !isHatching) {
            Hatch();
        }
        else if (podSave.itemInIncubator == null) {
            if (equipItem.item != null) {
                TryAddItem();
            }
            else {
                CreateInfoBox(ItemInfoBoxKey.generic);
            }
        }
        else {
            CreateInfoBox(ItemInfoBoxKey.processing);
        }
    }

    void TryAddItem() {
        ScItemProduceGuide guide = equipItem.item.GetProductionGuideForMachine(machineType);
        if (guide != null) {
            if (podSave.GetSpacesAvailable() > 0) {
                ScItemData itemToIncubate = equipItem.item;
                // A random-animal guide swaps the equipped item for one rolled from its loot
                // table, then the guide is looked up again for the rolled item; if this incubator
                // has no guide for it, nothing is stored.
                if (guide.IsRandomAnimal()) {
                    itemToIncubate = guide.RollProduceItem().GetLootItem();
                    guide = itemToIncubate.GetProductionGuideForMachine(machineType);
                    if (guide == null) {
                        Debug.LogWarning("The incubator is trying to accept a random animal BUT the animal chosen from the loot table is not accepted by this incubator, aborting action: " + itemToIncubate.name);
                        return;
                    }
                }
                
                ScAnimalData animalData = guide.GetSpecificAnimal();
                string roomName = animalData.GetAnimalPlaceholderName();
                // The save is updated before the put-in animation; the coroutine only drives the
                // visuals afterward.
                podSave.PutItemIntoIncubator(itemToIncubate, animalData, roomName);
                StartCoroutine(AddToIncubator());
            }
            else {
                CreateInfoBox(ItemInfoBoxKey.full_capacity);
            }
        }
        else {
            CreateInfoBox(ItemInfoBoxKey.invalid_item);
        }
    }

    IEnumerator AddToIncubator() {
        // Passes 1 because the incubator takes a single item at a time.
        yield return ScPlayerEquippedManager.Instance.StartPutIntoAnimation(1);
        if (ScPlayerEquippedManager.Instance.interactionSuccessful) {
            animator.SetTrigger("isHit");
            SetUpEgg();
        }
    }

    void Hatch() {
        isHatching = true;
        // Time and controls stay locked until FinishMiniSequence releases them by passing false.
        ScGameManager.Instance.TimeAndControls(true, GameControllers.MiniSequence);
        eggAnim.SetTrigger("isHatching");
    }

    public void HatchingAnimComplete() {
        playerController = ScGameManager.Instance.GetPlayerController();
        playerController.ExpressionAlert(ExpressionIcons.Alert);
        ScUIManager.Instance.CreateTextBox(hatchingKey);
        ScUIManager.Instance.TextCompletedListeners += FinishMiniSequence;
        subscribeTextFinished = true;
    }

    public void FinishMiniSequence() {
        // Unsubscribing first keeps the handler from running again on the next completed text box.
        ScUIManager.Instance.TextCompletedListeners -= FinishMiniSequence;
        subscribeTextFinished = false;
        playerController.ExpressionAlert(ExpressionIcons.None);
        podSave.HatchEgg();
        isHatching = false;
        ScGameManager.Instance.TimeAndControls(false, GameControllers.MiniSequence);
        ScGameManager.Instance.GetCinematicManager().AddCinematicToSaveList(eggHatchCine);
    }
    
    public override bool CanTearDown() {
        return false;
    }

    public override void RemoveBuildingTypeExtras() {
    }
}
