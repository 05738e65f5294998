using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;

/// <summary>
/// Persisted table state: ids, active layout and placed items. decoItemData is not serialized and
/// is looked up again by decoItemId.
/// </summary>
[System.Serializable]
public class ScDecorTableSave
{
    private string decorationId;
    private string decoItemId;

    private int activeLayout;

    [System.NonSerialized] 
    private ScItemData decoItemData;

    private List<ScTableTopSave> itemsOnTable = new List<ScTableTopSave>();

    /// <summary>
    /// Used by Json.NET on load. The field initializer keeps itemsOnTable non-null when the json
    /// has no entry for it.
    /// </summary>
    [JsonConstructor]
    private ScDecorTableSave() { }

    public int GetActiveLayout()
	{
        return activeLayout;
	}

    /// <summary>
    /// Returns the live list, not a copy.
    /// </summary>
    public List<ScTableTopSave> GetAllTableTopSaves()
	{
        return itemsOnTable;
	}

    public int GetTableTopItemsCount()
	{
        return itemsOnTable.Count;
	}

    public ScDecorTableSave(string decoID, ScItemData decoData)
    {        
        decorationId = decoID;
        decoItemId = decoData.saveID;

        decoItemData = decoData;

        activeLayout = 0;

        itemsOnTable = new List<ScTableTopSave>();
    }

    public void ChangeLayout(int newIndex)
	{
        activeLayout = newIndex;
	}

    public void AddTableTopSaveToTable(ScTableTopSave newTableTopSave)
	{
        itemsOnTable.Add(newTableTopSave);
	}

    public void RemoveItemsFromTable(ScTableTopSave tableItemSave)
	{
        // Removing a save that is not on the table does nothing.
        if (itemsOnTable.Contains(tableItemSave))
        {
            itemsOnTable.Remove(tableItemSave);
        }
    }

    /// <summary>
    /// Provide the snapshot of this decoration's item data
    /// </summary>
    public void SetItemData(ScItemData decoData)
    {
        decoItemData = decoData;

        // An existing id is kept; it is only filled in when missing.
        if (string.IsNullOrEmpty(decoItemId))
        {
            decoItemId = decoData.saveID;
        }
    }

    /// <summary>
    /// This is used to get the building item data after it has been reloaded from json
    /// </summary>
    public ScItemData GetBuildingItemData()
    {
        //this serializes and makes the object null since it does not
        //serialize scriptable objects but just their data
        //since we are processing/reading it again, we want to just get
        //the data back
        if (decoItemData == null)
        {
            // After deserialization the item is looked up by its saved id the first time it is
            // needed.
            decoItemData = ScItemDatabase.Instance.GetItemData(decoItemId);
        }

        return decoItemData;
    }
}
