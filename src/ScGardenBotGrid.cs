/*
 * Serializable record linking one covered map tile save to the IDs of the garden bots over it; it
 * starts with one ID, further IDs are appended, and removing an absent ID does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;

[System.Serializable]
public class ScGardenBotGrid
{
    [SerializeField] private ScMapTileSave mapTileCovered;
    [SerializeField] private List<string> gardenBotIDs;
    
    public ScMapTileSave GetMapTileSave()
	{
        return mapTileCovered;
	}

    public List<string> GetGardenBotIDList()
	{
        return gardenBotIDs;
	}

    public ScGardenBotGrid(ScMapTileSave mapTileSaveCovered, string gardenBotGuidID)
	{
        mapTileCovered = mapTileSaveCovered;
        gardenBotIDs = new List<string>() { gardenBotGuidID };        
	}

    public void AddGardenBotToList(string gardenBotGuidID)
	{
        // No duplicate check is made, so the same ID can appear twice.
        gardenBotIDs.Add(gardenBotGuidID);
	}

    public void RemoveGardenBotFromList(string gardenBotGuidID)
	{
        if(gardenBotIDs.Contains(gardenBotGuidID))
		{
            gardenBotIDs.Remove(gardenBotGuidID);
		}
	}
}
