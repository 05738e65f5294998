/*
 * Tabletop object variants and their save record. The basic variant can replace a sprite with the
 * item's own sprite on setup. When flagged as a manual light, the single variant cycles its active
 * state through the light script's colors on each primary interaction and stores the state in the
 * save, which restores it on the next setup. ScTableTopSave keeps the ids, table slot index and
 * state, and resolves item data lazily from its id.
 */
using UnityEngine;
using Newtonsoft.Json;

public class ScTableTopObjBasic : ScTableTopObj
{
    [SerializeField] private bool replaceSprite;
    [SerializeField] private SpriteRenderer spriteToReplace;

    public override void SetUpTableTopType()
    {
        if (replaceSprite)
        {
            spriteToReplace.sprite = tableTopSave.GetTableTopItemData().itemSprite;
        }
    }

    public override void InteractPrimary()
    {}

    public override void RemoveTableTopTypeExtras()
    {
    }
}

public class ScTableTopObjSingle : ScTableTopObj
{
    [SerializeField] private bool manualLight;
    [SerializeField] private ScLightManualSwitch manualLightScript;

    private int activeState;
    private int numOfStates;

    public override void SetUpTableTopType()
    {
        activeState = tableTopSave.GetActiveState();

        if (manualLight)
        {
            // numOfStates is set only when manualLight is true, which is also the only case in
            // which InteractAsLight runs.
            numOfStates = manualLightScript.NumberOfLightColors();
            manualLightScript.ManualLightChange(activeState);
        }
    }

    public override void InteractPrimary()
    {
        if (manualLight)
        {
            InteractAsLight();
        }
    }

    private void InteractAsLight()
    {
        // The state wraps only after passing numOfStates, so it runs from 0 to numOfStates
        // inclusive: with 3 colors the sequence is 0, 1, 2, 3, 0.
        activeState++;
        if (activeState > numOfStates)
        {
            activeState = 0;
        }

        tableTopSave.SetTableTopActiveState(activeState);
        manualLightScript.ManualLightChange(activeState);
    }

    public override void RemoveTableTopTypeExtras()
    {
    }
}

[System.Serializable]
public class ScTableTopSave
{
    private string tableTopId;
    private string tableTopItemId;
    private int tableIndex;
    private int activeState;

    /// <summary>
    /// Rebuilt from tableTopItemId by GetTableTopItemData after loading.
    /// </summary>
    [System.NonSerialized] private ScItemData tableItemData;

    [JsonConstructor]
    private ScTableTopSave()
    {
    }

    public string GetTableTopID()
    {
        return tableTopId;
    }

    public int GetTableIndex()
    {
        return tableIndex;
    }

    public int GetActiveState()
    {
        return activeState;
    }

    public ScTableTopSave(string uniqueID, int indexOnTable, ScItemData decoData)
    {
        tableTopId = uniqueID;
        tableTopItemId = decoData.saveID;
        tableItemData = decoData;
        tableIndex = indexOnTable;
        activeState = 0;
    }

    public ScItemData GetTableTopItemData()
    {
        if (tableItemData == null)
        {
            tableItemData = ScItemDatabase.Instance.GetItemData(tableTopItemId);
        }

        return tableItemData;
    }

    public void SetTableTopActiveState(int optionSelected)
    {
        activeState = optionSelected;
    }
}
