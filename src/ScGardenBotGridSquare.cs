/*
 * Serializable record of one grid square's integer coordinates and the garden bot IDs over it.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Converters;

[System.Serializable]
public class ScGardenBotGridSquare
{
    [SerializeField] private int xCoord;
    [SerializeField] private int yCoord;    

    [SerializeField] private List<string> gardenBotIds = new List<string>();

    public ScGardenBotGridSquare(int xCoordinate, int yCoordinate, List<string> gardenBotList)
	{
        xCoord = xCoordinate;
        yCoord = yCoordinate;
        // The list passed in is stored as given rather than copied.
        gardenBotIds = gardenBotList;
	}

    public bool HasGardenBotSprinkler(int xCoordMap, int yCoordMap)
	{
        // True only for a matching position that has at least one bot, e.g. square (3,4) with one
        // ID queried at (3,4).
        return xCoord == xCoordMap && yCoord == yCoordMap && gardenBotIds.Count > 0;
	}
}
