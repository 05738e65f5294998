/*
 * Holds the player's save data: names, playtime, relationship IDs, house level, the captain
 * evaluation index, stat objects with pending stat changes, and the item IDs of the five equipped
 * tools. The Json constructor leaves the field initializer defaults in place for anything missing
 * from the saved data. The public constructor builds a fresh save from a stat array. The tool item
 * IDs are resolved into ScItemData through the item database by SetActiveToolData. The resolved
 * data is marked non-serialized, so it is rebuilt after a load, either lazily by GetActiveToolData
 * or when SetToolLevel is called.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ScPlayerStatsSave
{
    // SAVE DATA
    string playerName = "Captain";
    /// <summary>
    /// File-safe form of the player name, rebuilt by SetPlayerName. It keeps its old value when the
    /// rebuilt name would be empty.
    /// </summary>
    string playerNameSafe = "Captain";
    string shipName = "Shippy McShipface";
    string catName = "Kitty";
    float playtimeMins;

    bool isEngaged;                           // we use this to NOT show fade before we show captain eval at 9 - only show gray fade
    bool isMarried;
    string spouseID = string.Empty;
    string childOneID = string.Empty;
    string childTwoID = string.Empty;

    public Dictionary<PlayerStat, ScStatBase> statsDict = new Dictionary<PlayerStat, ScStatBase>();
    /// <summary>
    /// Amounts held per stat until they are applied elsewhere. A fresh save sets an entry of 0 for
    /// each stat, and ClearPendingStatsDict empties it.
    /// </summary>
    public Dictionary<PlayerStat, float> pendingStatsDict = new Dictionary<PlayerStat, float>();  // stat, amount

    public bool firstNightMessage;

    string toolShov = "item_145";
    string toolGun = "item_79";
    string toolWater = "item_174";
    string toolRest = "item_136";
    string toolMicro = "item_387";

    int houseLv = 1;
    bool lockToolSort;
    int captnEval;

    // NOT SERIALIZED
    [System.NonSerialized]
    ScItemData toolShovData;
    [System.NonSerialized]
    ScItemData toolGunData;
    [System.NonSerialized]
    ScItemData toolWaterData;
    [System.NonSerialized]
    ScItemData toolRestData;
    [System.NonSerialized]
    ScItemData toolMicroData;

    [JsonConstructor]
    ScPlayerStatsSave()
    {
        // Empty constructor for Json library use only
    }

    public ScPlayerStatsSave(ScStatBase[] characterStats)
    {
        playerName = "Captain";
        shipName = "Shippy McShipface";
        catName = "Kitty";

        isMarried = false;
        isEngaged = false;
        spouseID = string.Empty;
        childOneID = string.Empty;
        childTwoID = string.Empty;

        toolShov = "item_145";
        toolGun = "item_79";
        toolWater = "item_174";
        toolRest = "item_136";
        toolMicro = "item_387";

        // Dictionary.Add throws if two stats share the same statEnum.
        for (int i = 0; i < characterStats.Length; i++)
        {
            statsDict.Add(characterStats[i].statEnum, characterStats[i]);
            pendingStatsDict.Add(characterStats[i].statEnum, 0);
        }

        firstNightMessage = false;
    }

    #region Getters
    public string GetPlayerName()
    {
        return playerName;
    }
    public string GetPlayerFileName()
    {
        return playerNameSafe;
    }
    public string GetShipName()
    {
        return shipName;
    }
    public string GetCatName() => catName;
    public float GetPlaytimeMins() => playtimeMins;
    public bool IsEngaged() => isEngaged;
    public bool IsMarried() => isMarried;
    public string GetSpouseID() => spouseID;
    public string GetChildOneID() => childOneID;
    public string GetChildTwoID() => childTwoID;
    public int GetHouseLv() => houseLv;
    public bool GetLockToolSort() => lockToolSort;
    public int GetCaptnEvalIndex() => captnEval;
    #endregion

    #region Setters
    public void SetShipName(string newShipName) => shipName = newShipName;
    public void SetCatName(string newCatName) => catName = newCatName;
    #endregion


    #region Setup
    public float GetStat(PlayerStat playerStatToGet)
    {
        // The indexer throws KeyNotFoundException for a stat that was not in the array passed to
        // the constructor.
        return statsDict[playerStatToGet].baseValue;
    }

    public float GetStatPending(PlayerStat playerStatToGet)
    {
        if (pendingStatsDict.ContainsKey(playerStatToGet))
        {
            return pendingStatsDict[playerStatToGet];
        }
        else
        {
            return 0;
        }
    }

    public void AddStatPending(PlayerStat statReward, float amountToAdjust)
    {
        if (pendingStatsDict.ContainsKey(statReward))
        {
            // Amounts add up. For example, two calls of +5 and -2 leave 3 pending for that stat.
            pendingStatsDict[statReward] += amountToAdjust;
        }
        else
        {
            pendingStatsDict.Add(statReward, amountToAdjust);
        }
    }

    public void ClearPendingStatsDict()
    {
        // A new empty dictionary replaces the old one, so GetStatPending returns 0 for every stat
        // until amounts are added again.
        pendingStatsDict = new Dictionary<PlayerStat, float>();
    }

    public void SetPlayerName(string newName)
    {
        playerName = newName;

        ScSafeCharacterTableData scSafe = ScGameManager.Instance.GetSafeCharacterTable();

        string newSafeName = string.Empty;

        char[] chars = playerName.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            // Each character is mapped through the safe character table, and whitespace that
            // results is dropped. For example, a name with a space between two words comes out as
            // the two words joined.
            char newChar = scSafe.GetSafeReplacement(chars[i]);

            if (!char.IsWhiteSpace(newChar))
            {
                newSafeName += newChar.ToString();
            }
        }

        if (newSafeName != string.Empty) playerNameSafe = newSafeName;
    }
    public void SetIsEngaged(ScNPCData spouseData)
    {
        isEngaged = true;
        spouseID = spouseData.saveID;
    }
    public void SetIsMarried(string spouseIDToSet)
    {
        isMarried = true;
        spouseID = spouseIDToSet;
    }
    public void SetHasChild(int index, string childID)
    {
        // Any index other than 1 or 2 is ignored.
        if (index == 1) childOneID = childID;
        if (index == 2) childTwoID = childID;
    }
    public void SetHouseLevel(int houseLevel)
    {
        houseLv = houseLevel;
    }
    public void LockToolSort(bool lockTools)
    {
        lockToolSort = lockTools;
    }
    public void SetCaptnEvalIndex(int index)
    {
        captnEval = index;
    }

    public void SetToolLevel(Tools tool, string itemID)
    {
        switch (tool)
        {
            case Tools.Shovel:
                {
                    toolShov = itemID;
                    break;
                }
            case Tools.LaserGun:
                {
                    toolGun = itemID;
                    break;
                }
            case Tools.WateringPack:
                {
                    toolWater = itemID;
                    break;
                }
            case Tools.RestorationRay:
                {
                    toolRest = itemID;
                    break;
                }
            case Tools.MicrobeDetector:
                {
                    toolMicro = itemID;
                    break;
                }
        }

        // All five tools are resolved again, not just the one changed. A tool outside the switch
        // leaves the IDs unchanged but still refreshes the data.
        SetActiveToolData();
    }

    public ScItemData GetActiveToolData(Tools toolToGet)
    {
        // Only the laser gun entry is tested. When it is null, which is the case after a load, all
        // five entries are resolved together.
        if (toolGunData == null) SetActiveToolData();

        switch (toolToGet)
        {
            case Tools.Shovel:
                {
                    return toolShovData;
                }
            case Tools.LaserGun:
                {
                    return toolGunData;
                }
            case Tools.WateringPack:
                {
                    return toolWaterData;
                }
            case Tools.RestorationRay:
                {
                    return toolRestData;
                }
            case Tools.MicrobeDetector:
                {
                    return toolMicroData;
                }
        }

        return null;
    }

    public void AddPlaytimeMinutes(float minutesToAdd)
    {
        playtimeMins += minutesToAdd;
    }
    #endregion

    #region Sort Tool Data On Load
    public void SetActiveToolData()
    {
        toolShovData = ScItemDatabase.Instance.GetItemData(toolShov);
        toolGunData = ScItemDatabase.Instance.GetItemData(toolGun);
        toolWaterData = ScItemDatabase.Instance.GetItemData(toolWater);
        toolRestData = ScItemDatabase.Instance.GetItemData(toolRest);
        toolMicroData = ScItemDatabase.Instance.GetItemData(toolMicro);
    }
    #endregion
}
