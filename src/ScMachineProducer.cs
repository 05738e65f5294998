/*
 * Drives a placed machine that produces items from its own data without being fed, with
 * ScMachineProducerSave holding all progress and this component acting only as the view.
 * SetUpBuildingType binds the save to this object so the save can refresh power and stage visuals
 * when they change; DisableBuilding clears that link. Collecting a finished item adds it to the
 * inventory, spawns a temporary sprite for the pick-up animation, and only then clears the save
 * and restarts production.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ScMachineProducer : ScBuilding {

    [Header("MACHINE PRODUCER")]
    [SerializeField] GameObject producedObjPrefab;
    [SerializeField] GameObject powerSource;
    [SerializeField] GameObject powerOutIcon;
    [SerializeField] ScItemReadyIcon itemReadyIcon;
    string customAmount = string.Empty;
    string maxQuantityString = string.Empty;

    ScMachineProducerSave machineSave;
    
    public override void DisableBuilding() {
        machineSave.RemoveMachineObjReference();
    }

    public override void SetUpBuildingType() {
        // Read before the save is fetched so the placement-only steps run just for a new machine.
        bool isNew = buildablesManager.IsNewMachineSingle(uniqueId);
        machineSave = buildablesManager.GetMachineProducerSave(uniqueId, building);
        machineSave.SetUpMachineObjRef(this);
        if (isNew) {
            animator.SetTrigger("isPlaced");
            // Only machines with a positive power requirement are registered with the power
            // network, and RemoveBuildingTypeExtras unregisters them under the same check.
            if (building.buildData.powerRequired > 0) {
                buildablesManager.AddPowerMachine(uniqueId);
            }
        }
        SetUpPower();
        SetUpStage();
        CanMachineRun();
    }

    public void SetUpPower() {
        powerSource.SetActive(machineSave.IsPowered());
        powerOutIcon.SetActive(!machineSave.IsPowered());
        CanMachineRun();
    }

    public void SetUpStage() {
        if (machineSave.itemReady) {
            itemReadyIcon.ItemIsReady(machineSave.itemProduces, machineSave.amtItemProd);
        }
        else {
            itemReadyIcon.ItemNotReady();
        }
        CanMachineRun();
    }

    void CanMachineRun() {
        // Called from each setup method so the animator flags follow the save after any power or
        // stage change.
        animator.SetBool("hasItem", machineSave.itemInMachine != null);
        animator.SetBool("isWorking", machineSave.GetMachineState() == MachineState.MachineRunning);
    }
    
    public override void InteractPrimary() {
        // A ready item is collected on either click; otherwise primary shows a status box and
        // secondary starts a tear-down.
        if (machineSave.itemReady) {
            CollectProducedItem();
        }
        else {
            if (machineSave.IsPowered()) {
                if (machineSave.itemInMachine == null) {
                    CreateInfoBox(ItemInfoBoxKey.generic);
                }
                else {
                    CreateInfoBox(ItemInfoBoxKey.processing);
                }
            }
            else {
                CreateInfoBox(ItemInfoBoxKey.requires_power);
            }
        }
    }

    public override void InteractSecondary() {
        if (machineSave.itemReady) {
            CollectProducedItem();
        }
        else {
            StartTearDown();
        }
    }

    void CollectProducedItem() {
        // The inventory add is attempted first; if it fails, nothing is spawned and the save keeps
        // the item ready.
        if (ScInventoryManager.Instance.AddItemToInventory(machineSave.GetProducedItem(), machineSave.amtItemProd, TrackAction.Produced, false)) {
            ScItemData producedItem = machineSave.GetProducedItem();
            // Spawned under the same parent at the ready icon's position, so the pick-up animation
            // starts where the icon was.
            GameObject newProdObj = Instantiate(producedObjPrefab, itemReadyIcon.gameObject.transform.position, Quaternion.identity, transform.parent);
            SpriteRenderer producedObjSprite = newProdObj.GetComponent<SpriteRenderer>();
            producedObjSprite.sprite = producedItem.itemSprite;
            producedObjSprite.sortingLayerName = "ForegroundObjs";
            itemReadyIcon.ItemNotReady();
            StartCoroutine(PickUpProducedItem(newProdObj, producedItem));
        }
        else {
            ScNotificationManager.Instance.AddNotificationInventoryFull();
        }
    }
    
    IEnumerator PickUpProducedItem(GameObject producedObj, ScItemData producedItem) {
        yield return ScPlayerEquippedManager.Instance.StartPickUpAnimation(producedObj, producedItem, machineSave.amtItemProd, TrackAction.Produced);
        if (ScPlayerEquippedManager.Instance.interactionSuccessful) {
            machineSave.PickUpProducedItems();
            SetUpStage();
        }
        else {
            Debug.LogError("The player is not picking up the produced item properly and this should never happen. More checks are needed before we pick up or we need to restructure the sequence.");
        }
        // The spawned object is destroyed whether or not the pick-up succeeded.
        Destroy(producedObj);
    }

    public override bool CanTearDown() {
        // Tear-down is allowed only while no item sits in the machine.
        return machineSave.itemInMachine == null ? true : false;
    }

    public override void RemoveBuildingTypeExtras() {
        if (building.buildData.powerRequired > 0) {
            buildablesManager.RemovePowerMachine(uniqueId);
        }
        buildablesManager.DeleteMachineProducerSave(uniqueId);
    }
}
