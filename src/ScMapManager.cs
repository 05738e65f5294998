/*
 * Keeps per-scene map state: a dictionary of ScMapSave keyed by scene name, discovery-item groups
 * keyed by save ID, and a lookup of map object data built from the ID database. SetUpManager fills
 * these from serialized assets and caches other managers. LoadSave then swaps in the player's
 * saved dictionaries, and AdvanceDayMap queues tile breakage for each day. A map save is created
 * the first time a scene is asked for. It also runs building move mode: StartMoveMode stores the
 * building and subscribes CancelMoveMode to the scene manager's curtain-down event, and
 * MoveBuilding ends the mode. A registry of live custom tilemaps is kept so they can be refreshed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class ScMapManager : MonoBehaviour, IManager
{
    [SerializeField] private ScSaveIDDatabase mapObjDatabase = null;
    [SerializeField] private ScMapConverter mapConverter = null;
    [SerializeField] private ScSpecialObjData[] activateSpecialObjAtStart = null;
    [SerializeField] private ScDiscoverItemsData[] discoverItemsData = null;    
    [SerializeField] private ScDestructionData defaultDestructionData = null;

    /// <summary>
    /// Keyed by scene name. AdvanceDayMap looks scenes up with ToString on the destruction data's
    /// scene values, so those names have to match these keys.
    /// </summary>
    private Dictionary<string, ScMapSave> mapBySceneSave = new Dictionary<string, ScMapSave>();
    private Dictionary<string, ScDiscoverItemsSave> discoverItemsDict = new Dictionary<string, ScDiscoverItemsSave>();
    /// <summary>
    /// Filled once by BuildMapObjDataDatabase. ScMapTileSave resolves floor and environment objects
    /// from their saved IDs through GetMapObjData, which reads this dictionary.
    /// </summary>
    private Dictionary<string, ScMapObjData> mapObjDataDictionary = new Dictionary<string, ScMapObjData>();
    /// <summary>
    /// Set from the default asset in SetUpManager. AdvanceDayMap reads the affected scenes and the
    /// break amounts from it.
    /// </summary>
    private ScDestructionData activeDestructionData = null;
    /// <summary>
    /// Move-mode state captured by StartMoveMode and consumed by MoveBuilding. moveBuildingLastPos
    /// is where CancelMoveMode puts the building back.
    /// </summary>
    private ScItemData moveBuilding = null;
    private string moveBuildingID = null;
    private WalkDirection moveBuildingFaceDirection = WalkDirection.NE;
    private Vector3 moveBuildingLastPos;
    private ScMapGenerator mapGenerator = null;
    private ScPlayerCustomize playerCustom = null;
    private ScSceneManager sceneManager = null;
    private ScPlayerRaycaster playerRaycaster = null;
    /// <summary>
    /// True while CancelMoveMode is subscribed to the scene manager, so OnDisable only unsubscribes
    /// when a subscription exists.
    /// </summary>
    private bool subscribeSceneBefore = false;
    /// <summary>
    /// Live tilemap components added by RegisterCustomTilemap. RefreshActiveTilemaps walks this
    /// list.
    /// </summary>
    private List<ScTilemapRefresh> customTilemaps = new List<ScTilemapRefresh>();

    public Dictionary<string, ScMapSave> GetMapSaveDict()
    {
        return mapBySceneSave;
    }

    public Dictionary<string, ScDiscoverItemsSave> GetDiscoverItemsSaveDict()
    {
        return discoverItemsDict;
    }

    public ScMapGenerator GetMapGenerator()
    {
        return mapGenerator;
    }

    private void OnDisable()
    {
        // Make sure to remove build mode on any new scene
        if (subscribeSceneBefore)
        {
            sceneManager.BeforeCurtainDownListeners -= CancelMoveMode;
            subscribeSceneBefore = false;
        }
    }

    #region Manager Setup Methods
    /// <summary>
    /// Builds start-up state from the serialized assets, then caches the other managers from
    /// ScGameManager. sceneManager and playerRaycaster stay null until this runs, and move mode and
    /// SetUpMoveSupportSprite depend on them.
    /// </summary>
    public void SetUpManager()
    {
        SetUpSpecialObjs();
        SetUpDiscoveryItems();
        BuildMapObjDataDatabase();
        activeDestructionData = defaultDestructionData;

        playerCustom = ScGameManager.Instance.GetPlayerCustomizationManager();
        sceneManager = ScGameManager.Instance.GetSceneManager();
        playerRaycaster = ScGameManager.Instance.GetPlayerRaycaster();
    }

    private void BuildMapObjDataDatabase()
    {
        List<ScSaveIDData> tempMapObjData = mapObjDatabase.GetAllData();

        for (int i = 0; i < tempMapObjData.Count; i++)
        {
            // Every database entry must be a ScMapObjData or the cast throws, and a repeated
            // saveID makes Add throw.
            ScMapObjData mapObj = (ScMapObjData)tempMapObjData[i];
            mapObjDataDictionary.Add(mapObj.saveID, mapObj);
        }
    }

    public IEnumerator LoadSave(ScPlayerSave saveData)
    {
        // Replaces the whole dictionary, so map saves created during setup, such as those for
        // start-up special objects, are dropped in favour of the save's own. Each loaded map is
        // then flagged to rebuild its tiles.
        mapBySceneSave = saveData.GetMapSaveDict();
        // WARNING ALL PLAYER SAVE STUFF MUST BE MAPPED AT THIS POINT.
        foreach (string key in mapBySceneSave.Keys)
        {
            mapBySceneSave[key].SetRefreshTileMaps(true);
        }

        // Each loaded group is relinked to the discoverItemsData asset with the same saveID. A
        // group with no matching asset is left without a reference.
        discoverItemsDict = saveData.GetDiscoverItemsSaveDict();

        foreach (string key in discoverItemsDict.Keys)
        {
            for (int i = 0; i < discoverItemsData.Length; i++)
            {
                if (discoverItemsData[i].saveID == key)
                {
                    discoverItemsDict[key].SetDiscoveryItemsDataReference(discoverItemsData[i]);
                    break;
                }
            }
        }

        // All of the work runs on the first step; the single yield only lets callers drive this as
        // a coroutine.
        yield return null;
    } 
    #endregion

    public IEnumerator AdvanceDayMap(int advanceDays)
    {
        // The number of times to make anything blow up
        for (int i = 0; i < advanceDays; i++)
        {
            // Refresh the day-to-day discover groups
            foreach (string discoveryGroup in discoverItemsDict.Keys)
            {
                discoverItemsDict[discoveryGroup].RegenerateDiscoverItems();
            }

            // Read inside the day loop, so the scene list and GetAmountToBreak are queried once
            // per day. If GetAmountToBreak returns 5 each time, advancing 3 days adds 15 to each
            // affected map's break queue.
            var scenes = activeDestructionData.GetScenesToEffect();

            // Reset and generate new tiles for changing maps
            for (int j = 0; j < scenes.Length; j++)
            {
                // Scenes with no map save are skipped rather than created.
                if (mapBySceneSave.ContainsKey(scenes[j].ToString()))
                {
                    int amountToBreak = activeDestructionData.GetAmountToBreak();
                    mapBySceneSave[scenes[j].ToString()].BreakNewTiles(amountToBreak);
                }
            }
        }

        yield return null;
    }

    public ScMapObjData GetMapObjData(string mapObjID)
    {
        // Returns null after logging a warning when the ID is unknown, so callers such as
        // ScMapTileSave's lazy getters can receive null.
        if (mapObjDataDictionary.ContainsKey(mapObjID))
        {
            return mapObjDataDictionary[mapObjID];
        }

        Debug.LogWarning("K: Missing ScMapObjData for this: " + mapObjID + " Add the data file to Scriptable Objects/MapObjData");

        return null;
    }

    public void UpdateMapGenerator(ScMapGenerator mapGen)
    {
        mapGenerator = mapGen;
    }

    private void SetUpDiscoveryItems()
    {
        for (int i = 0; i < discoverItemsData.Length; i++)
        {
            ScDiscoverItemsSave newDiscoverSave = new ScDiscoverItemsSave(discoverItemsData[i]);

            // A repeated saveID among the assets makes Add throw.
            discoverItemsDict.Add(discoverItemsData[i].saveID, newDiscoverSave);
        }
    }

    public ScDiscoverItemsSave GetDiscoveryItemsSave(string discoveryGroup)
    {
        // Indexes the dictionary directly, so an unknown group throws KeyNotFoundException instead
        // of returning null.
        return discoverItemsDict[discoveryGroup];
    }

    private void SetUpSpecialObjs()
    {
        for (int i = 0; i < activateSpecialObjAtStart.Length; i += 1)
        {
            ActivateSpecialObj(activateSpecialObjAtStart[i]);
        }
    }

    public ScSpecialObjSave GetSpecialObjSave(string sceneName)
    {
        // A scene seen for the first time gets an empty ScMapSave stored for it. Activating or
        // deactivating a special object therefore always has a save to write into.
        if (mapBySceneSave.ContainsKey(sceneName))
        {
            return mapBySceneSave[sceneName].GetSpecialObjectSave();
        }

        ScMapSave newMapSave = new ScMapSave();

        mapBySceneSave.Add(sceneName, newMapSave);

        return newMapSave.GetSpecialObjectSave();
    }

    public void ActivateSpecialObj(ScSpecialObjData mapFeatureData)
    {
        GetSpecialObjSave(mapFeatureData.GetPlacedItemScene()).ActivateSpecialObj(mapFeatureData);
    }

    public void DeactivateSpecialObj(ScSpecialObjData specialObjData)
    {
        GetSpecialObjSave(specialObjData.GetPlacedItemScene()).DisableSpecialObj(specialObjData);
    }

    public ScMapSave GetMapSave(string sceneName)
    {
        // Uses the same lazy creation as GetSpecialObjSave: asking for an unvisited scene adds an
        // empty save with no tiles.
        if (mapBySceneSave.ContainsKey(sceneName))
        {
            return mapBySceneSave[sceneName];
        }

        ScMapSave newMapSave = new ScMapSave();

        mapBySceneSave.Add(sceneName, newMapSave);

        return mapBySceneSave[sceneName];
    }

    public void UnlockUpgradeOnTileMap(string mapName, string upgradeID)
    {
        // A scene with no generated tiles has a null grid and is skipped; this includes a save
        // that GetMapSave has just created. Each tile clears its lock only if that lock came from
        // this upgradeID.
        ScMapTileSave[][] tiles = GetMapSave(mapName).GetAllTiles();

        if (tiles == null)
        {
            return;
        }

        for (int x = 0; x < tiles.Length; x++)
        {
            for (int y = 0; y < tiles[x].Length; y++)
            {
                tiles[x][y].CheckIfUpgradeUnlocked(upgradeID);
            }
        }
    }

    public void DeleteMapTiles(string sceneName)
    {
        if (mapBySceneSave.ContainsKey(sceneName))
        {
            // This command wipes the object as if the player never made any changes. When re-entering this scene a new-generated copy is saved.
            mapBySceneSave[sceneName].DeleteAllMapTiles();
        }
    }

    /// <summary>
    /// Each call adds one subscription, and each MoveBuilding call removes one.
    /// </summary>
    public void StartMoveMode(ScItemData buildingToMove, Vector3 currentPos, string buildingID, WalkDirection buildingFaceDirection)
    {
        // Move mode should be canceled before any new scene.
        sceneManager.BeforeCurtainDownListeners += CancelMoveMode;
        subscribeSceneBefore = true;

        ScGameManager.Instance.TimeAndControls(true, GameControllers.MoveMode);

        moveBuilding = buildingToMove;
        moveBuildingLastPos = currentPos;
        moveBuildingID = buildingID;
        moveBuildingFaceDirection = buildingFaceDirection;

        ScUIManager.Instance.MoveBuildingMode(true);
        ScPlayerEquippedManager.Instance.SetMoveBuildingMode(true, moveBuilding);
    }

    public void CancelMoveMode()
    {
        // Puts the building back at the position recorded by StartMoveMode, with its original
        // facing. Move mode then ends the same way it does after a normal placement.
        MoveBuilding(moveBuildingLastPos);
    }

    public void MoveBuilding(Vector3 newPos)
    {
        // Unsubscribes first, so a cancel triggered by the curtain-down event does not run again
        // on the next scene change.
        sceneManager.BeforeCurtainDownListeners -= CancelMoveMode;
        subscribeSceneBefore = false;

        // Place the building onto the new tiles
        mapGenerator.PlaceBuilding(newPos, moveBuilding, moveBuildingID, moveBuildingFaceDirection, -1, true);

        ScUIManager.Instance.MoveBuildingMode(false);
        ScPlayerEquippedManager.Instance.SetMoveBuildingMode(false, null);
        ScGameManager.Instance.TimeAndControls(false, GameControllers.MoveMode);

        // Only the building reference is cleared. The ID, facing and last position stay until the
        // next StartMoveMode overwrites them.
        moveBuilding = null;
    }

    public void SetUpMoveSupportSprite(Sprite supportSprite, bool useRadMaterial)
    {
        playerRaycaster.ActivateHoverBoxSupport(supportSprite, useRadMaterial);
    }

    public bool DoesPodHaveBuiltData(string podMapName, List<string> buildingsToIgnore)
    {
        // Track if all the tiles are in their default state
        if (mapBySceneSave.ContainsKey(podMapName))
        {
            ScMapTileSave[][] tiles = mapBySceneSave[podMapName].GetAllTiles();

            if (tiles == null)
            {
                return false;
            }

            for (int i = 0; i < tiles.Length; i++)
            {
                for (int j = 0; j < tiles[i].Length; j++)
                {
                    // Check each one to see if anything has been built on it.
                    // unless it's in the list of ignored objects
                    if (tiles[i][j].DoesTileHaveSomethingBuilt() && !IsBuildingOnIgnoreList(tiles[i][j].GetBuildingData(), buildingsToIgnore))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        else
        {
            // If this scene doesn't have save data nothing has ever been built in it
            return false;
        }
    }

    public bool IsBuildingOnIgnoreList(ScItemData buildingData, List<string> buildingIdsToIgnore)
    {
        // Matches by saveID. A null buildingData is never treated as ignored.
        if (buildingData != null && buildingIdsToIgnore.Contains(buildingData.saveID))
            return true;

        return false;
    }

    public ScCustomTilemapSave GetCustomTilemapSave(ScCustomTilemapData tilemapData)
    {
        return playerCustom.GetCustomTilemap(tilemapData);
    }

    public void RegisterCustomTilemap(ScTilemapRefresh tilemapRefresh)
    {
        // A repeated registration is ignored, so each tilemap is updated at most once per
        // RefreshActiveTilemaps call.
        if (!customTilemaps.Contains(tilemapRefresh))
        {
            customTilemaps.Add(tilemapRefresh);
        }
    }
    
    public void UnregisterCustomTilemap(ScTilemapRefresh tilemapRefresh)
    {
        if (customTilemaps.Contains(tilemapRefresh))
        {
            customTilemaps.Remove(tilemapRefresh);
        }
    }

    public void RefreshActiveTilemaps(ScCustomTilemapData tilemapToRefresh, CustomParts tileSetChange)
    {
        for (int i = 0; i < customTilemaps.Count; i++)
        {
            // Only registered tilemaps whose IsTilemapMatch accepts this data and part are
            // updated.
            if(customTilemaps[i].IsTilemapMatch(tilemapToRefresh, tileSetChange))
            {
                customTilemaps[i].UpdateCustomTilemap();
            }
        }
    }

    public void FixTileMapBoundaries(ScMapSave mapSave, int newXStart, int newYStart, int columns, int rows)
    {
        // Hands the map save to the converter together with the new grid origin and size.
        mapConverter.ConvertMap(mapSave, newXStart, newYStart, columns, rows);
    }
}
