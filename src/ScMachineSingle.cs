/*
 * Drives a placed machine that is fed stacks of an input item and turns them into produced items
 * in batches, with ScMachineSingleSave holding the contents, timer and output. Primary and
 * secondary clicks share one decision tree: collect a ready output first, otherwise add the
 * equipped item, otherwise show status or start a tear-down. Primary adds one batch of
 * amtItemsRequiredToRun, while secondary adds as many whole batches of the stack as fit. Each
 * successful add or pick-up updates the save first, then runs a player animation coroutine and
 * refreshes the stage visuals; the save also calls back through SetUpPower and SetUpStage while
 * linked.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class ScMachineSingle : ScBuilding {

    [Header("MACHINE SINGLE")]
    [SerializeField] MachineType machineType;
    [SerializeField] GameObject producedObjPrefab;
    [SerializeField] GameObject powerSource;
    [SerializeField] GameObject powerOutIcon;
    [SerializeField] ScItemReadyIcon itemReadyIcon;
    /// <summary>
    /// Rebuilt on each status box: holds the current count plus maxQuantityString when the machine
    /// shows a capacity.
    /// </summary>
    string customAmount = string.Empty;
    string maxQuantityString = string.Empty;

    ScMachineSingleSave machineSave;

    public override void DisableBuilding() {
        machineSave.RemoveMachineObjReference();
    }

    public override void SetUpBuildingType() {
        // Read before the save is fetched so the placement-only steps run just for a new machine.
        bool isNew = buildablesManager.IsNewMachineSingle(uniqueId);
        machineSave = buildablesManager.GetMachineSingleSave(uniqueId, building);
        machineSave.SetUpMachineObjRef(this);
        if (isNew) {
            animator.SetTrigger("isPlaced");
            if (building.buildData.powerRequired > 0) {
                buildablesManager.AddPowerMachine(uniqueId);
            }
        }
        SetUpPower();
        SetUpStage();
        CanMachineRun();
        SetUpCustomText();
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
        animator.SetBool("hasItem", machineSave.itemInMachine != null);
        animator.SetBool("isWorking", machineSave.GetMachineState() == MachineState.MachineRunning);
    }

    void SetUpCustomText() {
        // A capacity suffix is shown only when capacity differs from the batch size; with batch 3
        // and capacity 10 it becomes "/10", so a status box with 4 inside reads "4/10".
        if (building.buildData.amtItemsRequiredToRun != building.buildData.amtItemsMachineCanHold) {
            maxQuantityString = "/" + building.buildData.amtItemsMachineCanHold.ToString();
        }
    }

    public override void InteractPrimary() {
        if (machineSave.itemReady) {
            CollectProducedItem();
        }
        else {
            SetEquipItem();
            // With an item in hand, an empty machine starts a new input and a filled one tops up
            // the same item.
            if (equipItem.item != null) {
                if (machineSave.itemInMachine == null) {
                    TryAddNewItem(false, true);
                }
                else {
                    TryAddMoreOfItem(false, true);
                }
            } else {
                if (machineSave.IsPowered()) {
                    if (machineSave.itemInMachine == null) {
                        CreateInfoBox(ItemInfoBoxKey.generic);
                    }
                    else {
                        CreateInfoBoxWithCustomText();
                    }
                }
                else {
                    CreateInfoBox(ItemInfoBoxKey.requires_power);
                }
            }
        }
    }

    public override void InteractSecondary() {
        if (machineSave.itemReady) {
            CollectProducedItem();
        }
        else {
            SetEquipItem();
            if (equipItem.item != null) {
                if (machineSave.itemInMachine == null) {
                    // Secondary click passes addWholeStack true and primaryClick false, so an
                    // unacceptable item leads to a tear-down instead of an info box.
                    TryAddNewItem(true, false);
                }
                else {
                    TryAddMoreOfItem(true, false);
                }
            }
            else {
                // Empty hands on secondary click start a tear-down; CanTearDown still refuses
                // while the machine holds input.
                StartTearDown();
            }
        }
    }

    public bool TryAddNewItem(bool addWholeStack, bool primaryClick) {
        // The equipped item must have a production guide for this machineType.
        if (equipItem.item.GetProductionGuideForMachine(machineType) != null) {
            if (AmountOfSpaceInMachine() > 0) {
                int amtToAdd = GetAmountToAdd(addWholeStack);
                // Zero means the equipped stack is smaller than one batch, reported with the batch
                // size in the info box.
                if (amtToAdd > 0) {
                    machineSave.PutNewItemInMachine(equipItem.item, amtToAdd);
                    StartCoroutine(PutItemIntoMachine(amtToAdd));
                    return true;
                }
                else {
                    CreateInfoBoxCustom(ItemInfoBoxKey.invalid_amount, string.Empty, building.buildData.amtItemsRequiredToRun.ToString());
                    return false;
                }
            }
            else {
                CreateInfoBox(ItemInfoBoxKey.full_capacity);
                return false;
            }
        }
        else if (primaryClick) {
            CreateInfoBox(ItemInfoBoxKey.invalid_item);
            return false;
        }
        else {
            StartTearDown();
            return false;
        }
    }

    public bool TryAddMoreOfItem(bool addWholeStack, bool primaryClick) {
        // Compared by reference, so only the exact item already inside can be added.
        if (equipItem.item == machineSave.itemInMachine) {
            if (AmountOfSpaceInMachine() > 0) {
                int amtToAdd = GetAmountToAdd(addWholeStack);
                if (amtToAdd > 0) {
                    machineSave.PutMoreOfItemInMachine(amtToAdd);
                    StartCoroutine(PutItemIntoMachine(amtToAdd));
                    return true; // resolve the item into the machine and continue as normal. 
                }
                else {
                    CreateInfoBoxCustom(ItemInfoBoxKey.invalid_amount, string.Empty, building.buildData.amtItemsRequiredToRun.ToString());
                    return false;
                }
            }
            else {
                CreateInfoBox(ItemInfoBoxKey.full_capacity);
                return false;
            }
        }
        else if (primaryClick) {
            CreateInfoBoxWithCustomText();
            return false;
        }
        else {
            StartTearDown();
            return false;
        }
    }

    public int AmountOfSpaceInMachine() {
        // Capacity minus current contents; with capacity 10 and 2 inside, 8 remain.
        return building.buildData.amtItemsMachineCanHold - machineSave.amtItemInMach;
    }

    /// <summary>
    /// Example with batch 3, capacity 10 and 2 inside (space 8): a stack of 7 adds 6 as a whole
    /// stack (7 minus remainder 1) or 3 as one batch; a stack of 2 adds 0.
    /// </summary>
    public int GetAmountToAdd(bool wholeStack) {
        int runAmt = building.buildData.amtItemsRequiredToRun;
        int spaceAmt = AmountOfSpaceInMachine();
        int amtToAdd = 0;
        if (equipItem.itemAmt >= runAmt) {
            if (wholeStack) {
                int remainder = equipItem.itemAmt % building.buildData.amtItemsRequiredToRun;
                amtToAdd = Mathf.Clamp(equipItem.itemAmt - remainder, runAmt, spaceAmt);
            }
            else {
                amtToAdd = Mathf.Clamp(runAmt, runAmt, spaceAmt);
            }
        }
        return amtToAdd;
    }

    public void CreateInfoBoxWithCustomText() {
        customAmount = string.Empty;
        // Only machines with a capacity suffix show a count; otherwise the custom amount stays
        // empty.
        if (maxQuantityString != string.Empty) {
            customAmount = machineSave.amtItemInMach.ToString() + maxQuantityString;
        }
        CreateInfoBoxCustom(ItemInfoBoxKey.processing, machineSave.itemInMachine.itemName, customAmount);
    }

    IEnumerator PutItemIntoMachine(int amtToAdd) {
        yield return ScPlayerEquippedManager.Instance.StartPutIntoAnimation(amtToAdd);
        if (ScPlayerEquippedManager.Instance.interactionSuccessful) {
            animator.SetTrigger("isHit");
            SetUpStage();
        }
    }

    void CollectProducedItem() {
        if (ScInventoryManager.Instance.AddItemToInventory(machineSave.GetProducedItem(), machineSave.amtItemProd, TrackAction.Produced, false)) {
            ScItemData producedItem = machineSave.GetProducedItem();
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
        // The amount is captured before the animation, so anything produced while it plays stays
        // in the save for the next pick-up.
        int amtToPickUp = machineSave.amtItemProd;
        yield return ScPlayerEquippedManager.Instance.StartPickUpAnimation(producedObj, producedItem, amtToPickUp, TrackAction.Produced);
        if (ScPlayerEquippedManager.Instance.interactionSuccessful) {
            // Passes the captured amount so the save can keep any output added during the
            // animation.
            machineSave.PickUpProducedItems(amtToPickUp);
            SetUpStage();
        }
        else {
            Debug.LogError("The player is not picking up the produced item properly and this should never happen. More checks are needed before we pick up or we need to restructure the sequence.");
        }
        Destroy(producedObj);
    }

    public override bool CanTearDown() {
        return machineSave.itemInMachine == null ? true : false;
    }

    public override void RemoveBuildingTypeExtras() {
        if (building.buildData.powerRequired > 0) {
            buildablesManager.RemovePowerMachine(uniqueId);
        }
        // Any input still inside is dropped as an item at the machine before its save is deleted.
        if (machineSave.itemInMachine != null) {
            objectSpawner.DropSingleItem(machineSave.itemInMachine, machineSave.amtItemInMach, transform.position, TrackAction.Retrieve);
        }
        buildablesManager.DeleteMachineSingleSave(uniqueId);
    }
}
