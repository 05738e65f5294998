/*
 * Holds the saved state of a self-producing machine and advances it over time. SetUpSelfProduction
 * picks the guide from the machine's own item data, rolls the first output and sets the timer;
 * AdvanceProgress counts minutes down and completes cycles; PickUpProducedItems clears the
 * finished output and rolls the next cycle. machineObj is a runtime-only link, not serialized,
 * used to refresh the placed machine's visuals when power or progress changes.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

[Serializable]
public class ScMachineProducerSave : ScMachineSave { //extending the base class - a producer must not use anything the other machine saves do, if it has a lot in common it should be its own save file still but inherit from base class
    [NonSerialized] public ScMachineProducer machineObj;

    [JsonConstructor]
    protected ScMachineProducerSave() { }

    public ScMachineProducerSave(ScItemData machineDataToSet) {
        machItemId = machineDataToSet.saveID;
        machineItemData = machineDataToSet;
    }

    public override void SetUpItemReference() {
        // Resolves item references from their saved ids after loading; MachineType.None selects
        // the guide for the machine's own output rather than for an input item.
        if (machItemId != string.Empty && machineItemData == null) {
            machineItemData = ScItemDatabase.Instance.GetItemData(machItemId);
            produceGuide = machineItemData.GetProductionGuideForMachine(MachineType.None);
        }
        if (itemProdId != string.Empty && itemProduces == null) {
            itemProduces = ScItemDatabase.Instance.GetItemData(itemProdId);
        }
    }

    public void SetUpMachineObjRef(ScMachineProducer machineProducer) {
        machineObj = machineProducer;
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
        // Running means powered with no finished output waiting; a ready item stalls the machine
        // until it is picked up.
        return IsPowered() && !itemReady;
    }

    public override bool IsMachineIdle() {
        return IsPowered() && itemReady;
    }

    public void SetUpSelfProduction() {
        produceGuide = machineItemData.GetProductionGuideForMachine(MachineType.None);
        // minutesLeft is 60 times produceDuration, so a duration of 2 starts the countdown at 120.
        minutesLeft = produceGuide.produceDuration * 60f;
        daysLeft = produceGuide.produceDuration;
        ScLoot loot = produceGuide.RollProduceItem();
        itemProduces = loot.GetLootItem();
        itemProdId = itemProduces.saveID;
        // The rolled amount is held as pending and only moves to amtItemProd when the cycle
        // completes.
        amtItemProdPend = loot.GetAmtInStack();
        CheckForMachineStateChange();
    }
    
    public override void AdvanceProgress(float timePassed) {
        float timeLeftToSpend = timePassed;
        // Example: with minutesLeft 30 and timePassed 100, the cycle completes after 30 and 70
        // remain to spend; the loop then ends unless the state check leaves the machine running.
        while (timeLeftToSpend > 0) {
            if (machState == MachineState.MachineRunning) {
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
        // Added rather than assigned, so any earlier uncollected amount is kept.
        amtItemProd += amtItemProdPend;
        amtItemProdPend = 0;
        CheckForMachineStateChange();
    }

    public void PickUpProducedItems() {
        itemReady = false;
        amtItemProd = 0;
        ContinueProduction();
    }

    public void ContinueProduction() {
        ScLoot loot = produceGuide.RollProduceItem();
        // THIS CODE ASSUMES THE ITEM BEING PRODUCED NEVER CHANGES, THIS IS NOT A QUEUED MACHINE SAVE SCHEME
        if (loot.GetLootItem() != itemProduces) {
            Debug.LogError("K: This machine is using queued production but the item in the machine produces a variety of items from a loot table which we can not handle with queued machines yet. Example: Meterorites can produce minerals or fuel but anything in a queued machine the item must always be the same.");
        }
        amtItemProdPend = loot.GetAmtInStack();
        minutesLeft = produceGuide.produceDuration * 60f;
        daysLeft = produceGuide.produceDuration;
        //whats next is either running or idle
        CheckForMachineStateChange();
    }
}
