/*
 * Holds the saved state of a fed machine: the input item and count, the output item, and the
 * current cycle timer. AdvanceProgress counts minutes down while the state is MachineRunning and
 * calls ProductionCycleComplete for each finished cycle, which consumes one batch of input, moves
 * the pending output into amtItemProd and either rolls the next cycle or rechecks the state.
 * machineObj is a runtime-only link, not serialized, used to refresh the placed machine when power
 * or output changes.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

[Serializable]
public class ScMachineSingleSave : ScMachineSave { //extending the base class - a producer must not use anything the other machine saves do, if it has a lot in common it should be its own save file still but inherit from base class
    [NonSerialized] public ScMachineSingle machineObj;

    [JsonConstructor]
    protected ScMachineSingleSave() { }

    public ScMachineSingleSave(ScItemData machineDataToSet) {
        machItemId = machineDataToSet.saveID;
        machineItemData = machineDataToSet;
        itemInMachine = null;
        itemInMachId = string.Empty;
        itemReady = false;
    }

    public void SetUpMachineObjRef(ScMachineSingle machineSingle) {
        machineObj = machineSingle;
    }

    public void RemoveMachineObjReference() {
        machineObj = null;
    }

    public override void SetPower(int powerFromSource) {
        base.SetPower(powerFromSource);
        if (machineObj) {
            machineObj.SetUpPower();
        }
    }

    public override bool IsMachineRunning() {
        // Running needs an input item, power and a positive count; IsMachineIdle is its exact
        // negation.
        return itemInMachine != null && IsPowered() && amtItemInMach > 0;
    }

    public override bool IsMachineIdle() {
        return itemInMachine == null || !IsPowered() || !(amtItemInMach > 0);
    }

    public override void AdvanceProgress(float timePassed) {
        float timeLeftToSpend = timePassed;
        while (timeLeftToSpend > 0) {
            if (machState == MachineState.MachineRunning) {
                // Example: with minutesLeft 30 and 100 to spend, the first cycle completes and 70
                // remain; ContinueProduction resets minutesLeft, so further cycles can complete in
                // the same call while input lasts.
                if (minutesLeft - timeLeftToSpend <= 0) {
                    timeLeftToSpend -= minutesLeft;
                    minutesLeft = 0;
                    ProductionCycleComplete(); // change state of machine, generate produced item
                    if (machineObj) {
                        machineObj.SetUpStage();
                    }
                }
                else {
                    minutesLeft -= timeLeftToSpend;
                    timeLeftToSpend = 0;
                }
            }
            else {
                timeLeftToSpend = 0;
            }
        }
    }

    public void ProductionCycleComplete() {
        itemReady = true;
        // One batch is consumed per cycle; with batch 3 and 8 inside, 5 remain, and the 2 left
        // over are dropped to leave 3.
        amtItemInMach -= machineItemData.buildData.amtItemsRequiredToRun;
        if (amtItemInMach % machineItemData.buildData.amtItemsRequiredToRun != 0) {
            int amtToRemove = amtItemInMach % machineItemData.buildData.amtItemsRequiredToRun;
            Debug.LogWarning("K: A machine save does not have a divisable amount remaining based on the amount required for this machine. I am dropping the following amount from the machine so the amount remaining is divisable again." + amtToRemove.ToString());
            amtItemInMach -= amtToRemove;
        }
        // Output accumulates, so earlier uncollected output is kept when another cycle completes.
        amtItemProd += amtItemProdPend;
        amtItemProdPend = 0;
        //whats next is either running or idle
        if (amtItemInMach > 0) {
            ContinueProduction();
        }
        else {
            CheckForMachineStateChange();
        }
    }

    public void ContinueProduction() {
        ScLoot loot = produceGuide.RollProduceItem();
        // THIS CODE ASSUMES THE ITEM BEING PRODUCED NEVER CHANGES, THIS IS NOT A QUEUED MACHINE SAVE SCHEME
        if (loot.GetLootItem() != itemProduces) {
            Debug.LogError("K: This machine is using queued production but the item in the machine produces a variety of items from a loot table which we can not handle with queued machines yet. Example: Meterorites can produce minerals or fuel but anything in a queued machine the item must always be the same.");
        }
        // minutesLeft is 60 times produceDuration, and the rolled amount stays pending until the
        // next cycle completes.
        amtItemProdPend = loot.GetAmtInStack();
        minutesLeft = produceGuide.produceDuration * 60f;
        daysLeft = produceGuide.produceDuration;
        //whats next is either running or idle
        CheckForMachineStateChange();
    }

    public void PickUpProducedItems(int pickedAmt) {
        // If more output exists than was picked, only the picked part is removed and itemReady
        // stays set.
        if (amtItemProd > pickedAmt) {
            amtItemProd -= pickedAmt;
        }
        else {
            // With nothing left to collect, a running machine just clears the output, while a
            // stopped one resets its input state.
            if (machState == MachineState.MachineRunning) {
                itemReady = false;
                amtItemProd = 0;
            }
            else {
                ResetItemInMachine();
            }
        }
    }
}
