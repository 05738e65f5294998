/*
 * Holds one scene's saved map: the tile grid, picked-up items, special objects, the grid origin, a
 * queue of tiles to break and a list of IDs added after release. ScMapManager keeps one per scene
 * and adds to the break queue each day. The refresh flag that ScMapManager sets on load is read
 * back through RelinkMapTileSaves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class ScMapSave
{
    private List<ScItemPickupSave> pickupItemsList = new List<ScItemPickupSave>();
    private ScSpecialObjSave specialObjSave = null; 
    // Activates once in the beginning to rebuild the map for any property refreshes for deserlized context. Clears and generates new tiles for any player crafted build.
    private bool refreshTileMaps = true;
    private int gridXStart = 0;
    private int gridYStart = 0;

    /// <summary>
    /// Indexed [x][y], the order in which ScMapManager walks it. Null until SaveAllTilesMap runs,
    /// and null again after DeleteAllMapTiles.
    /// </summary>
    private ScMapTileSave[][] allTiles;
    /// <summary>
    /// A running count that BreakNewTiles adds to and only ClearBrokenTilesQueue resets. With daily
    /// amounts of 4 and 6 it reads 10 until cleared.
    /// </summary>
    private int tilesToBreak;
    private List<string> postReleaseAdds = new List<string>();

    #region Constructors
    /// <summary>
    /// Used both for new saves and for deserialization, so a loaded save starts with a fresh
    /// special-object save and zero queued breaks before its deserialized members are assigned.
    /// </summary>
    [JsonConstructor]
    public ScMapSave()
    {
        specialObjSave = new ScSpecialObjSave();
        tilesToBreak = 0;
    }
    #endregion

    #region Getters
    public ScSpecialObjSave GetSpecialObjectSave()
    {
        return specialObjSave;
    }

    public ScMapTileSave[][] GetAllTiles()
    {
        return allTiles;
    }

    public int GetAmountTilesToBreak()
    {
        return tilesToBreak;
    }
    #endregion

    public void SaveAllTilesMap(ScMapTileSave[][] mapTiles)
    {
        allTiles = mapTiles;
    }

    public void DeleteAllMapTiles()
    {
        allTiles = null;
    }

    public void BreakNewTiles(int amount)
    {
        tilesToBreak += amount;
    }

    public void ClearBrokenTilesQueue()
    {
        tilesToBreak = 0;
    }

    public void SetRefreshTileMaps(bool refresh)
    {
        refreshTileMaps = refresh;
    }

    public bool RelinkMapTileSaves()
    {
        return refreshTileMaps;
    }

    public void AddPickupItemSave(ScItemPickupSave pickupItem)
    {
        // Recreates the list when it is null, so adding never fails on a missing list.
        if (pickupItemsList == null)
        {
            RefreshPickupItemsList();
        }

        pickupItemsList.Add(pickupItem);
    }

    public List<ScItemPickupSave> GetItemPickupsSaved()
    {
        if (pickupItemsList == null)
        {
            RefreshPickupItemsList();
        }

        return pickupItemsList;
    }

    public void RefreshPickupItemsList()
    {
        pickupItemsList = new List<ScItemPickupSave>();
    }

    public int GetGridXStart()
    {
        return gridXStart;
    }

    public int GetGridYStart()
    {
        return gridYStart;
    }

    public void SetGridStartingCoord(int xCoordStart, int yCoordStart)
    {
        gridXStart = xCoordStart;
        gridYStart = yCoordStart;
    }

    public bool HasPostRelease(string mapID)
    {
        return postReleaseAdds.Contains(mapID);
    }

    public void AddPostRelease(string newID)
    {
        // Duplicates are not checked here; HasPostRelease only tests membership.
        postReleaseAdds.Add(newID);
    }
}
