/*
 * Serializable save state of one machine, written with Newtonsoft Json. Only string ids are
 * stored; the item data objects and the produce guide are rebuilt by SetUpItemReference. After
 * loading, SetUpMachineSave must run first, because it stores the buildables manager.
 * SetMachineState needs that manager to register the machine with the day or hour listeners. A
 * machine moves between idle and running through CheckForMachineStateChange. Subclasses decide
 * when it is running or idle, and how time advances its progress.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

[Serializable]
public abstract class ScMachineSave
{
    public string machItemId = string.Empty;
    public string itemInMachId = string.Empty;

    public string itemProdId = string.Empty; 
    /// <summary>
    /// Runtime-only references rebuilt from the id strings above; they are empty right after
    /// deserialization.
    /// </summary>
    [NonSerialized] public ScItemData machineItemData;
    [NonSerialized] public ScItemData itemInMachine;
    [NonSerialized] public ScItemData itemProduces;
    public MachineState machState;
    public int powerAmt;
    public float minutesLeft;
    /// <summary>
    /// Selects whether the machine listens for day ticks (using daysLeft) or hour ticks (using
    /// minutesLeft).
    /// </summary>
    public bool processByDays;
    public float daysLeft;
    public int amtItemInMach;
    public bool itemReady;
    public bool itemMature;

    public int amtItemProd;
    public int amtItemProdPend;

    [NonSerialized] public ScBuildablesManager buildablesManager;
    [NonSerialized] public ScItemProduceGuide produceGuide;

    #region Abstracts
    public abstract bool IsMachineRunning();
    public abstract bool IsMachineIdle();
    public abstract void AdvanceProgress(float timePassed);
    #endregion

    public ScItemData GetProducedItem()
    {
        return itemProduces;
    }

    public MachineState GetMachineState()
    {
        return machState;
    }

    public bool IsPowered()
    {
        // Powered when the supplied power is at least the machine item's requirement; this needs
        // machineItemData to be resolved first.
        return powerAmt >= machineItemData.buildData.powerRequired;
    }

    [JsonConstructor]
    protected ScMachineSave()
    {

    }

    public void SetUpMachineSave(ScBuildablesManager buildManager)
    {

        buildablesManager = buildManager;
        SetUpItemReference();

        // A loaded running machine has to register its tick listener again; an idle one needs no
        // registration.
        if(machState == MachineState.MachineRunning)
        {
            SetMachineState(machState);
        }

    }

    public virtual void SetUpItemReference()
    {
        // Each reference is looked up only if its id is set and the reference is still empty, so
        // repeated calls do not repeat lookups.
        if (machItemId != string.Empty && machineItemData == null)
        {
            machineItemData = ScItemDatabase.Instance.GetItemData(machItemId);
        }

        if (itemInMachId != string.Empty && itemInMachine == null)
        {
            itemInMachine = ScItemDatabase.Instance.GetItemData(itemInMachId);
            // The produce guide depends on the machine's type, so machineItemData must be resolved
            // before this line.
            produceGuide = itemInMachine.GetProductionGuideForMachine(machineItemData.buildData.machineType);
        }

        if (itemProdId != string.Empty && itemProduces == null)
        {
            itemProduces = ScItemDatabase.Instance.GetItemData(itemProdId);
        }
    }

    public void PrepSaveForRemoval()
    {
        // Setting the machine to idle removes it from its day or hour listeners before it is
        // deleted.
        SetMachineState(MachineState.MachineIdle);
    }

    public virtual void CheckForMachineStateChange()
    {
        // Only idle and running are switched here; any other state is left as it is.
        switch (machState)
        {
            case MachineState.MachineIdle:
                if (IsMachineRunning())
                {
                    SetMachineState(MachineState.MachineRunning);
                }
                break;
            case MachineState.MachineRunning:
                if (IsMachineIdle())
                {
                    SetMachineState(MachineState.MachineIdle);
                }
                break;
        }
    }

    public void SetMachineState(MachineState machineStateToSet)
    {
        machState = machineStateToSet;

        // Idle unregisters the machine and any other state registers it, each with the day or hour
        // list chosen by processByDays.
        if (machState == MachineState.MachineIdle)
        {
            if (processByDays == true)
            {
                buildablesManager.RemoveMachineFromDayListeners(this);
            }else
            {
                buildablesManager.RemoveMachineFromHourListeners(this);
            }
        }
        else
        {
            if (processByDays == true)
            {
                buildablesManager.AddMachineToDayListeners(this);
            }
            else
            {
                buildablesManager.AddMachineToHourListeners(this);
            }
        }
    }

    public virtual void SetPower(int powerFromSource)
    {
        //if there are changes, then let the state know
        if(powerFromSource != powerAmt)
        {
            powerAmt = powerFromSource;
            CheckForMachineStateChange();
        }
    }

    public virtual void PutNewItemInMachine(ScItemData newItem, int amountToAdd)
    {
        itemInMachine = newItem;
        itemInMachId = newItem.saveID;
        amtItemInMach += amountToAdd;
        produceGuide = itemInMachine.GetProductionGuideForMachine(machineItemData.buildData.machineType);
        // Both timers start from the same duration: for produceDuration 2, minutesLeft becomes 120
        // and daysLeft becomes 2. Which one counts down depends on processByDays.
        minutesLeft = produceGuide.produceDuration * 60f;
        daysLeft = produceGuide.produceDuration;

        // The produced item is rolled before the state check, so a machine that starts running
        // already knows its output.
        SetProducedItem();

        CheckForMachineStateChange();
    }

    public virtual void SetProducedItem()
    {
        // The guide's roll must return a single-item entry, since GetLootItem gives a placeholder
        // for tables; the pending amount comes from that entry's stack range.
        ScLoot dropLoot = produceGuide.RollProduceItem();
        itemProduces = dropLoot.GetLootItem();
        itemProdId = itemProduces.saveID;
        amtItemProdPend = dropLoot.GetAmtInStack();
    }

    public virtual void PutMoreOfItemInMachine(int amountToAdd)
    {
        // Adds to the count only; the timers and the produced item stay as they were.
        amtItemInMach += amountToAdd;
    }

    public virtual void ResetItemInMachine()
    {
        itemInMachine = null;
        produceGuide = null;
        itemInMachId = string.Empty;
        amtItemInMach = 0;
        itemReady = false;
        itemProduces = null;
        itemProdId = string.Empty;
        amtItemProd = 0;
        amtItemProdPend = 0;
        itemMature = false;

        // Clears every item and product field, then rechecks the state so a subclass can send the
        // machine back to idle.
        CheckForMachineStateChange();
    }
}
