/*
 * Builds or restores a tile-based map scene and keeps a grid of ScMapTileSave records in step with
 * what is placed on it. Start collects managers from the game manager and runs LoadMap as a
 * coroutine. LoadMap either fills a new grid from the editable tilemap and rolls random world
 * objects onto it, or loads the saved grid and refills only the tiles queued for breaking. It then
 * spawns every saved object, hands the grid to the A* path finder, and tells the scene controller
 * the map is ready. The jagged array thisMap, indexed [column][row] from the tilemap origin
 * (xstart, ystart), is the shared state that every placement, removal and lookup method reads and
 * writes. Environment, building and flat placements stamp one GUID on every cell they cover, so
 * removal can clear the whole footprint by that ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class ScMapGenerator : MonoBehaviour
{
    /// <summary>
    /// Supplies the scene's door controller and is told through MapGenerated once loading has
    /// finished.
    /// </summary>
    [SerializeField] protected ScSceneController sceneController;
    /// <summary>
    /// Auto-build states for this component are set up only when a new map is generated; the
    /// post-release set below is set up on every load. Both are used only when canBuildOnMap is
    /// true.
    /// </summary>
    [SerializeField] protected ScMapAutoBuild mapPreBuilt;
    [SerializeField] protected ScMapAutoBuild mapPostBuilt;
    /// <summary>
    /// Gives the grid bounds and the ScTileEditable at each cell. After CompressBounds, its origin
    /// becomes xstart/ystart.
    /// </summary>
    [SerializeField] protected Tilemap tilemapEditable;
    [SerializeField] protected bool canBuildOnMap;
    [SerializeField] protected BuildEnvironment mapEnviron;
    /// <summary>
    /// When false, InstantiateAllObjsOnTiles creates no floor tiles, even for cells that hold floor
    /// data.
    /// </summary>
    [SerializeField] protected bool isFloorEditable;
    [SerializeField] protected ScSpecialObjBhvrMapPreSpawn[] preSpawnMapObjs;

    /// <summary>
    /// Each entry has its own locked tilemap. Any cell painted there is locked on the grid until
    /// that upgrade reports complete.
    /// </summary>
    [SerializeField] protected ScUpgradeBhvrMapExpansion[] lockedExpansions;

    [SerializeField] protected Tilemap walkableMap;

    /// <summary>
    /// A cell counts as roamable for animals only when this tilemap has a tile there. If the field
    /// is unassigned, no cell is roamable.
    /// </summary>
    [SerializeField] protected Tilemap aiSmartMap;

    /// <summary>
    /// Optional. SetUpAStar and PlaceBuilding skip path-finding work when it is not assigned.
    /// </summary>
    [SerializeField] protected ScAStarPathFinder aStarPathFinder;

    [Header("SPAWN SETTINGS")]
    [SerializeField] private ScMapSpawnObjsData spawnPercentages;

    [Header("ONLY FOR NORMAL MAPS NOT PLANET MAP GEN")]
    [SerializeField] private ScMapRarityData rarityMap;

    [SerializeField] protected bool savePickupItems;

    [Header ("ONLY FOR SAVED MAPS")]
    [SerializeField] protected bool saveMap;
    /// <summary>
    /// Its string form is the key used to fetch the save from the map manager and to check
    /// pre-spawn activation.
    /// </summary>
    [SerializeField] public SceneName mapName;
    protected ScMapSave mapSave;
    /// <summary>
    /// Cell [i][j] maps to tilemap cell (i + xstart, j + ystart). Every method assumes the inner
    /// arrays are all the same length, reading rows from thisMap[0] or thisMap[i].
    /// </summary>
    protected ScMapTileSave[][] thisMap;
    protected int xstart;
    protected int ystart;
    protected int columns;
    protected int rows;

    /// <summary>
    /// Chooses the branch in GenerateReducedBreakableList: probability rolls over all environment
    /// tiles for a new map, or a fixed count of random picks for a saved one.
    /// </summary>
    protected bool newMap;


    /// <summary>
    /// Holds Dig tiles found during setup plus any tile that ends up under an object able to hide a
    /// door.
    /// </summary>
    protected List<ScMapTileSave> availForDoorTiles = new List<ScMapTileSave>();

    /// <summary>
    /// Tiles whose editable tile has no floor object data.
    /// </summary>
    protected List<ScMapTileSave> noFloorTiles = new List<ScMapTileSave>();

    /// <summary>
    /// Candidate tiles for world objects. For a new map it is filled during setup. For a saved map
    /// BreakNewTiles fills it, and GenerateReducedBreakableList removes each tile as it is picked.
    /// </summary>
    protected List<ScMapTileSave> environTiles = new List<ScMapTileSave>();

    protected List<ScMapTileSave> allGroundTiles = new List<ScMapTileSave>();


    /// <summary>
    /// The number of tiles the save asks to refill. It also caps how many tiles are picked in
    /// GenerateReducedBreakableList.
    /// </summary>
    protected int setAmountTilesToBreak;

    protected ScMapRarityData rarityData;
    /// <summary>
    /// Upper bound of a rarity roll. Rolls at or above it add nothing to the quotas below.
    /// </summary>
    protected float totalRarityChance;
    /// <summary>
    /// The rare and level 4/3/2 counters are quotas raised by RollForRarity and used up by
    /// successful placements in CreateWorldObjects.
    /// </summary>
    protected int rareItemsLeft;
    protected int lvFourLeft;
    protected int lvThreeLeft;
    protected int lvTwoLeft;

    protected ScItemData movingBuilding;
    protected int movingBuildingID;

    protected ScMapManager mapManager;
    protected ScLocationManager locManager;
    protected ScSceneManager sceneManager;
    protected ScUpgradeManager upgradeManager;
    protected ScObjectSpawner objectSpawner;
    protected ScPlayerRaycaster playerRaycaster;
    protected ScBuildablesManager buildablesManager;
    public bool CanBuildOnMap()
    {
        return canBuildOnMap;
    }
    public BuildEnvironment GetMapEnviron()
    {
        return mapEnviron;
    }
    public ScDoorController GetDoorController()
    {
        return sceneController.GetDoorControllerForScene();
    }
    public Tilemap GetWalkableTilemap()
    {
        return walkableMap;
    }

    /// <summary>
    /// The managers must be fetched before LoadMap runs, because it reads mapManager immediately
    /// when saveMap is set.
    /// </summary>
    public void Start()
    {

        playerRaycaster = ScGameManager.Instance.GetPlayerRaycaster();

        mapManager = ScGameManager.Instance.GetMapManager();
        locManager = ScGameManager.Instance.GetLocationManager();
        buildablesManager = ScGameManager.Instance.GetBuildablesManager();


        StartCoroutine(LoadMap());

    }
    protected virtual IEnumerator LoadMap()
    {
        // Reset for each load so that a reload does not carry over the previous branch or break
        // count.
        newMap = false;
        setAmountTilesToBreak = 0;
        objectSpawner = GetComponent<ScObjectSpawner>();
        // Bounds must be known before the save is read, so the saved array size can be compared
        // against them.
        GetMapBoundaries();

        if (saveMap)
        {
            mapSave = mapManager.GetMapSave(mapName.ToString());
            thisMap = mapSave.GetAllTiles();
            ResolveMapBoundaryDifferences();
        }
        // A missing saved grid falls back to full generation, just as when saving is turned off.
        if(!saveMap || thisMap == null)
        {
            newMap = true;
            yield return StartCoroutine(CreateNewMap());
        }
        else
        {
            if(mapSave.RelinkMapTileSaves()) //returns true if it is the first time we are entering the map since the release has changed
            {
               
                // Re-reads each saved cell's tile fields and upgrade locks from the current
                // tilemaps.
                RefreshSavedMap();

                if (canBuildOnMap)
                {
                    yield return StartCoroutine(CreatePostReleaseBuildings());
                }

                mapSave.SetRefreshTileMaps(false);
            }

            // Runs on every saved-map load. It does nothing unless the save has queued tiles to
            // refill.
            yield return StartCoroutine(BreakNewTiles());
        }

        // Runs only after the grid is final, so new and refilled objects are spawned alongside the
        // saved ones.
        yield return StartCoroutine(InstantiateAllObjsOnTiles());

        if (canBuildOnMap)
        {
            // Pre-built states are set up only for a fresh map. Post-built states are set up on
            // each load, and both sets are then turned off.
            if(newMap)
            {
                mapPreBuilt.SetUpAutoBuiltStates();
            }

            mapPostBuilt.SetUpAutoBuiltStates();

            mapPreBuilt.TurnOffBuildings();
            mapPostBuilt.TurnOffBuildings();
        }

        // The path finder gets the grid only after every object has been placed, so occupied cells
        // are already marked.
        SetUpAStar();


        if (savePickupItems)
        {
            objectSpawner.SpawnSavedPickupItems(mapSave);
        }
        sceneController.MapGenerated();
      
    }

    public void SetUpAStar()
    {
        if(aStarPathFinder)
        {
            aStarPathFinder.SetUpAStarPathFinder(thisMap, xstart, ystart);
        }
    }

    /// <summary>
    /// CompressBounds shrinks the bounds to the painted cells. The clamp keeps the grid at least
    /// 1x1: a size of 0 is below the minimum of 1 and becomes 1, while a size of 20 stays 20.
    /// </summary>
    protected void GetMapBoundaries()
    {

        tilemapEditable.CompressBounds();

        xstart = tilemapEditable.origin.x;
        ystart = tilemapEditable.origin.y;
        columns = Mathf.Clamp(tilemapEditable.size.x, 1, tilemapEditable.size.x);
        rows = Mathf.Clamp(tilemapEditable.size.y, 1, tilemapEditable.size.y);

       
    }

    /// <summary>
    /// Runs only when the saved array size differs from the tilemap. Each axis takes the larger of
    /// the two sizes. The save is rebuilt only if it is smaller on some axis. Example: saved 30x20
    /// and tilemap 32x18 gives 32x20 and a conversion. Saved 30x20 and tilemap 28x20 keeps 30x20
    /// with no conversion.
    /// </summary>
    protected void ResolveMapBoundaryDifferences()
    {
        if (thisMap != null && (thisMap.Length != columns || thisMap[0].Length != rows))
        {
            //boundaries have changed from our saved array
            //make new array to our boundary sizes

            bool converted = thisMap.Length < columns || thisMap[0].Length < rows;

            columns = Mathf.Max(thisMap.Length, columns);
            rows = Mathf.Max(thisMap[0].Length, rows);

            if(converted)
            {
                Debug.Log($"Map Conversion Starting, Array Size Pre-Change: {thisMap.Length} {thisMap[0].Length}");
                // The save's arrays are resized to the merged size, and thisMap is re-read from
                // the save so both refer to the new grid.
                mapManager.FixTileMapBoundaries(mapSave, xstart, ystart, columns, rows);
                thisMap = mapSave.GetAllTiles();
                Debug.Log($"Map Conversion Complete, Array Size Post-Change: {thisMap.Length} {thisMap[0].Length}");
            }
        }

    }

    /// <summary>
    /// Order matters here. Upgrade statuses are set before the tiles are linked, because linking
    /// checks whether each upgrade is complete. Buildings and pre-spawned objects are placed before
    /// the world object rolls, so whatever they mark on the grid is seen by the fit checks.
    /// </summary>
    protected virtual IEnumerator CreateNewMap()
    {
        SetUpMapArray();
        
        SetUpLockedExpansions();
        SetUpEditableTiles();
        if (canBuildOnMap)
        {
            yield return StartCoroutine(CreatePreBuiltBuildings());
            yield return StartCoroutine(CreatePostReleaseBuildings());
        }
        if(preSpawnMapObjs != null)
        {
            yield return StartCoroutine(CreatePreSpawnMapObjs());
        }

        yield return StartCoroutine(CreateWorldObjects());

        if (saveMap)
        {
            // The origin is saved with the grid so later loads can map indices back to cells.
            mapSave.SetGridStartingCoord(xstart, ystart);
            mapSave.SaveAllTilesMap(thisMap);
        }
       yield return null;
    }
    protected void SetUpMapArray()
    {
        thisMap = new ScMapTileSave[columns][];
        for (int i = 0; i < thisMap.Length; i++)
        {
            thisMap[i] = new ScMapTileSave[rows];
        }
    }

    protected void SetUpLockedExpansions()
    {
        if(lockedExpansions != null)
        {
            for (int i = 0; i < lockedExpansions.Length; i++)
            {
                lockedExpansions[i].SetUpgradeStatus();
            }
        }
    }
    /// <summary>
    /// Creates a fresh save for each cell and sorts tiles that have a ScTileEditable into the lists
    /// used later. A cell can land in more than one list. Cells with no editable tile stay in the
    /// grid but join no list.
    /// </summary>
    protected void SetUpEditableTiles()
    {
        int treeCount = 0;
        int grassCount = 0;
        for (int i = 0; i < columns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                thisMap[i][j] = new ScMapTileSave(i, j);

                // Fills the new save's fields from the tilemaps and applies any upgrade lock
                // before the editable checks below read it.
                LinkMapTileSaveToMap(i, j);

                Vector3Int newPos = new Vector3Int(i + xstart, j + ystart, 0);

                ScTileEditable worldTile = tilemapEditable.GetTile<ScTileEditable>(newPos);

                if (worldTile)
                {

                    if(worldTile.IsFloorType())
                    {
                        allGroundTiles.Add(thisMap[i][j]);
                    }
                    
                    if (worldTile.GetFloorObjectData())
                    {
                        
                        if (worldTile.GetMapType() == TileMapType.Grass)
                        {
                            grassCount++;
                        }

                        if (worldTile.GetMapType() == TileMapType.Dig)
                        {
                            // Dig tiles with floor object data are door candidates from the start.
                            availForDoorTiles.Add(thisMap[i][j]);
                           treeCount++;
                        }
                        
                    }
                    else
                    {
                        noFloorTiles.Add(thisMap[i][j]);
                    }
                   
                    if (worldTile.HasEnvironmentObjData())
                    {                        
                        // Only tiles still editable after linking can receive world objects, so
                        // locked cells are left out.
                        if(thisMap[i][j].IsTileEditable())
                        {
                            environTiles.Add(thisMap[i][j]);
                        }
                    }
                }
            }
        }
    }

    protected void RefreshSavedMap()
    {
        SetUpLockedExpansions();
        for (int i = 0; i < thisMap.Length; i++)
        {
            for (int j = 0; j < thisMap[i].Length; j++)
            {
                LinkMapTileSaveToMap(i, j);
            }
        }
    }


    /// <summary>
    /// Reads the editable tile and the roam flag at the matching cell and pushes them into the
    /// save. It then locks the cell once for each unfinished expansion whose locked tilemap covers
    /// it.
    /// </summary>
    protected void LinkMapTileSaveToMap(int i, int j)
    {       
        Vector3Int newPos = new Vector3Int(i + xstart, j + ystart, 0);
        ScTileEditable worldTile = tilemapEditable.GetTile<ScTileEditable>(newPos);

        bool canAnimalRoam = aiSmartMap != null && aiSmartMap.GetTile<Tile>(newPos) != null;

        thisMap[i][j].UpdateEditableTileFields(i, j, worldTile, canAnimalRoam);

        if(lockedExpansions != null)
        {
            for (int t = 0; t < lockedExpansions.Length; t++)
            {
                if (!lockedExpansions[t].IsUpgradeComplete() && lockedExpansions[t].GetLockedMap().GetTile<Tile>(newPos))
                {
                    thisMap[i][j].LockTileByUpgrade(lockedExpansions[t].GetUpgradeData().saveID);
                }
            }
        }
    }
    /// <summary>
    /// Every breakable cell in the grid becomes a candidate. CreateWorldObjects, with newMap false,
    /// then picks at most the saved count at random. The queue is cleared only after that pass
    /// ends.
    /// </summary>
    protected IEnumerator BreakNewTiles()
    {
        setAmountTilesToBreak = mapSave.GetAmountTilesToBreak();
        if (setAmountTilesToBreak > 0)
        {
            for (int i = 0; i < thisMap.Length; i++)
            {
                for (int j = 0; j < thisMap[i].Length; j++)
                {
                    //only breakable tiles will be added
                    if (thisMap[i][j].CanBreakTile())
                    {
                        environTiles.Add(thisMap[i][j]);
                    }
                }
            }
          
            //sends the new tiles to break into the world obj creation pipeline.. 
            yield return StartCoroutine(CreateWorldObjects());
            mapSave.ClearBrokenTilesQueue();
        }
       
    }

   
    /// <summary>
    /// Each listed tile gets at most one object, tried in this order: rare, level 4, level 3, level
    /// 2, and finally level 1. A quota is checked before its try and used up only when the try
    /// succeeds. Example: with one rare left but no rare piece that fits, the tile falls through to
    /// level 4 and the rare quota stays at one for a later tile.
    /// </summary>
    protected IEnumerator CreateWorldObjects()
    {
       
        //weight the rolls by the amount of available tiles
        //tiles are only added to the list if they aren't restricted by player state or if
        //there are level 1 placeable objects available

        SetRarityData();
        List<ScMapTileSave> reducedBreakableList = GenerateReducedBreakableList();

        for (int i = 0; i < reducedBreakableList.Count; i++)
        {
            // Rechecked because a multi-cell object placed on an earlier tile in this pass may
            // have changed this one.
            if (reducedBreakableList[i].IsTileEditable())
            {
                int xMapIndex = reducedBreakableList[i].GetMapXIndex();
                int yMapIndex = reducedBreakableList[i].GetMapYIndex();

                Vector3Int cellPos = new Vector3Int(xMapIndex + xstart, yMapIndex + ystart, 0);
                ScTileEditable tile = tilemapEditable.GetTile<ScTileEditable>(cellPos);

                if(tile == null)
                {
                    Debug.LogError($"K: GET NOVA A null tile made it into the breakable list: ArrayX: {xMapIndex} ArrayY: {yMapIndex} Coord: {cellPos} tile: {tile} mapTileSave.IsTileEditable: {reducedBreakableList[i].IsTileEditable()} mapTileSave.CanBreak: {reducedBreakableList[i].CanBreakTile()}");
                    continue;
                }

                // The && short-circuits, so no placement is tried for a quota that is already used
                // up.
                if (rareItemsLeft > 0 && TryPlaceRareObject(tile, xMapIndex, yMapIndex))
                {
                    rareItemsLeft--;
                }
                else if (lvFourLeft > 0 && TryPlaceObject(4, tile, xMapIndex, yMapIndex))
                {
                    lvFourLeft--;
                }
                else if (lvThreeLeft > 0 && TryPlaceObject(3, tile, xMapIndex, yMapIndex))
                {
                    lvThreeLeft--;       
                }
                else if(lvTwoLeft > 0 && TryPlaceObject(2, tile, xMapIndex, yMapIndex))
                {
                    lvTwoLeft--;
                }
                else
                {                   
                    // Level 1 has no quota. A failure here is logged with details on why each
                    // level 1 piece was rejected.
                    if(!TryPlaceObject(1, tile, xMapIndex, yMapIndex))
                    {
                        
                        ScMapObjData[] objData = tile.GetEnvironObjData(1);
                        
                        if (objData.Length == 0)
                        {
                            Debug.LogWarning("K: A world object failed to spawn at this tile: " + xMapIndex + "," + yMapIndex + " All editable tiles that accept world obj must have at least 1: level 1 piece with a 1x1 diamenions. See below for obj.");
                        }
                        for (int u = 0; u < objData.Length; u++)
                        {
                            Vector3 objDimensions = objData[u].GetDimensions();

                            if (!CanTilesAcceptWorldObject(xMapIndex, yMapIndex, objDimensions, objData[u].GetBuildSurface(), objData[u].GetBuildLayer(), tile.GetMapType()))
                            {
                               
                                Debug.LogWarning("K: This object failed to be placed at: " + xMapIndex + "," + yMapIndex + " even though it's a 1x1: " + objData[u].name + " diamenions: " + objDimensions + " Tile Save state: "+ thisMap[xMapIndex][yMapIndex].GetTileState());
                                Debug.LogWarning("K: Build Surface Details: Object: " + objData[u].GetBuildSurface() + " Tile Save: " + thisMap[xMapIndex][yMapIndex].GetBuildSurface());
                                Debug.LogWarning("K: Build Layer Details: Object: " + objData[u].GetBuildLayer() + " Tile Save Occupied By: " + thisMap[xMapIndex][yMapIndex].GetTileOccupiedBy());
                                Debug.LogWarning("K: Map Surface Details: Tile: " + tile.GetMapType() + " Tile Save Map Type: " + thisMap[xMapIndex][yMapIndex].GetMapType());
                                Debug.LogWarning("K: Can Build on Tile Result: " + thisMap[xMapIndex][yMapIndex].CanBuildOnTile(objData[u].GetBuildSurface(), objData[u].GetBuildLayer()));
                                Debug.LogWarning("K: Map Types Match: " + thisMap[xMapIndex][yMapIndex].DoMapTypesMatch(tile.GetMapType()));


                            }
                        }
                    }
                }
            }
        }

        // Quotas left over mean the rolls asked for more objects than suitable tiles could hold.
        // They are only logged.
        if(lvFourLeft > 0 || lvThreeLeft > 0 || lvTwoLeft > 0 || rareItemsLeft > 0)
        {
            Debug.Log($"K: '{mapName.ToString()}' this map was not able to spawn the number of rare or level items requested because the map could not find suitable locations for them: Rare Items Left: {rareItemsLeft} Level 4 Left:  {lvFourLeft} Level 3 Left: {lvThreeLeft} Level 2 Left: {lvTwoLeft}");
        }

        yield return null;
    }

    /// <summary>
    /// New map: each editable environment tile is kept independently with the world object chance,
    /// and every kept tile also rolls rarity. Saved map: the restoration ray level limits which
    /// outcomes a roll can reach. Example: at level 2 the total is rarity plus level 2, so a roll
    /// can only add a rare or a level 2 quota. Levels outside 1 to 3 use all levels. The result is
    /// shuffled so the quotas are not spent in grid order.
    /// </summary>
    List<ScMapTileSave> GenerateReducedBreakableList()
    {
        List<ScMapTileSave> newWorldObjsList = new List<ScMapTileSave>();
        if (newMap)
        {
            totalRarityChance = rarityData.GetRarityChance() + spawnPercentages.GetAllLvPercents();

            for (int i = 0; i < environTiles.Count; i++)
            {
                if (environTiles[i].IsTileEditable() && UnityEngine.Random.value < spawnPercentages.GetWorldObjPercent())
                {
                    newWorldObjsList.Add(environTiles[i]);
                    RollForRarity();
                }
            }
        }
        else
        {
            totalRarityChance = 0;

            int toolLvCheck = ScPlayerStats.Instance.GetPlayerStatsSave().GetActiveToolData(Tools.RestorationRay).toolData.toolLevel;

            switch (toolLvCheck)
            {
                case 1:
                    totalRarityChance = rarityData.GetRarityChance();
                    break;
                case 2:
                    totalRarityChance = rarityData.GetRarityChance() + spawnPercentages.GetLvTwoObjPercent();
                    break;
                case 3:
                    totalRarityChance = rarityData.GetRarityChance() + spawnPercentages.GetLvTwoAndThreePercent();
                    break;
                default:
                    totalRarityChance = rarityData.GetRarityChance() + spawnPercentages.GetAllLvPercents();
                    break;

            }

            for (int i = 0; i < setAmountTilesToBreak; i++)
            {
                if (environTiles.Count <= 0)
                {
                    break;
                }

                // Integer Random.Range excludes its maximum, so the index is always valid.
                ScMapTileSave randomT = environTiles[UnityEngine.Random.Range(0, environTiles.Count)];

                newWorldObjsList.Add(randomT);
                RollForRarity();
                // Removing the pick means a tile is never chosen twice. The loop stops early if
                // the candidates run out before the count is reached.
                environTiles.Remove(randomT);
            }
        }
        return ShuffleList(newWorldObjsList);
    }

    /// <summary>
    /// Shuffles in place and returns the same list. Walking down from the last index, each slot is
    /// swapped with a random index below it, since integer Random.Range excludes i. Example with 3
    /// items: i=2 swaps with 0 or 1, then i=1 swaps with 0.
    /// </summary>
    protected virtual List<ScMapTileSave> ShuffleList(List<ScMapTileSave> listToShuffle)
    {
        for (int i = listToShuffle.Count - 1; i > 0; i--)
        {
            int k = UnityEngine.Random.Range(0, i);
            ScMapTileSave value = listToShuffle[i];
            listToShuffle[i] = listToShuffle[k];
            listToShuffle[k] = value;
        }

        return listToShuffle;
    }

  

    /// <summary>
    /// Quotas are zeroed at the start of each pass so a refill pass does not inherit a previous
    /// pass's leftovers.
    /// </summary>
    protected virtual void SetRarityData()
    {
        rarityData = rarityMap;

        rareItemsLeft = 0;
        lvFourLeft = 0;
        lvThreeLeft = 0;
        lvTwoLeft = 0;

    }
    /// <summary>
    /// One uniform roll is checked against cumulative thresholds. Example with rarity 0.05, level 2
    /// at 0.10, 2-and-3 at 0.20 and total 0.30: a roll of 0.03 adds a rare, 0.12 a level 2, 0.18 a
    /// level 3, 0.25 a level 4, and 0.40 adds nothing.
    /// </summary>
    protected virtual void RollForRarity()
    {
        float rarityRoll = UnityEngine.Random.value;
        if (rarityRoll < totalRarityChance)
        {
            if (rarityRoll < rarityData.GetRarityChance())
            {
                rareItemsLeft++;
            }
            else if (rarityRoll < rarityData.GetRarityChance() + spawnPercentages.GetLvTwoObjPercent())
            {
                lvTwoLeft++;
            }
            else if (rarityRoll < rarityData.GetRarityChance() + spawnPercentages.GetLvTwoAndThreePercent())
            {
                lvThreeLeft++;
            }
            else
            {
                lvFourLeft++;
            }
        }
    }
    /// <summary>
    /// Uses the rare pieces for this tile's map type. The first piece in array order whose
    /// footprint fits is placed, so array order acts as priority.
    /// </summary>
    private bool TryPlaceRareObject(ScTileEditable tile, int xMapIndex, int yMapIndex)
    {
        ScMapObjData[] objData = rarityData.GetRareArray(tile.GetMapType());
        if (objData != null)
        {
            for (int i = 0; i < objData.Length; i++)
            {
                Vector3 objDimensions = objData[i].GetDimensions();

                if (CanTilesAcceptWorldObject(xMapIndex, yMapIndex, objDimensions, objData[i].GetBuildSurface(), objData[i].GetBuildLayer(), tile.GetMapType()))
                {
                    PlaceEnvironmentObj(xMapIndex, yMapIndex, objData[i]);
                    
                    if(objData[i].CanFindDoorUnderObject())
                    {
                        AddTileToPotentialDoorList(thisMap[xMapIndex][yMapIndex]);
                    }
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same first-fit rule as the rare path, but uses this tile's own piece list for the given
    /// level.
    /// </summary>
    private bool TryPlaceObject(int level, ScTileEditable tile, int xMapIndex, int yMapIndex)
    {
        ScMapObjData[] objData = tile.GetEnvironObjData(level);
        if (objData != null)
        {
            for (int i = 0; i < objData.Length; i++)
            {
                Vector3 objDimensions = objData[i].GetDimensions();

                if (CanTilesAcceptWorldObject(xMapIndex, yMapIndex, objDimensions, objData[i].GetBuildSurface(), objData[i].GetBuildLayer(), tile.GetMapType()))
                {
                    PlaceEnvironmentObj(xMapIndex, yMapIndex, objData[i]);
                  
                    if (objData[i].CanFindDoorUnderObject())
                    {
                        AddTileToPotentialDoorList(thisMap[xMapIndex][yMapIndex]);
                    }
                    return true;
                }
              
                
            }
        }

        return false;
    }

    /// <summary>
    /// The Contains check keeps the door list free of duplicates when several objects land on the
    /// same anchor tile.
    /// </summary>
    void AddTileToPotentialDoorList(ScMapTileSave tileSave)
    {
      
        if(availForDoorTiles.Contains(tileSave) == false)
        {
            availForDoorTiles.Add(tileSave);
        }
    }

    /// <summary>
    /// Yielding the builder's enumerator runs it as a nested coroutine, so generation waits until
    /// it finishes.
    /// </summary>
    public IEnumerator CreatePreBuiltBuildings()
    {
        yield return mapPreBuilt.BuildPreBuiltItems(this);

    }

    public IEnumerator CreatePostReleaseBuildings()
    {

        yield return mapPostBuilt.BuildPostReleaseBuildings(this, mapSave, mapName.ToString());

    }

    /// <summary>
    /// Each pre-spawn holder is active only while it spawns. Holders that are inactive for this
    /// map, and those that have finished spawning, are both turned off.
    /// </summary>
    public IEnumerator CreatePreSpawnMapObjs()
    {
        for (int i = 0; i < preSpawnMapObjs.Length; i++)
        {
            ScMapPreSpawn mapPreSpawn = preSpawnMapObjs[i].GetPreSpawnMap();
            if (preSpawnMapObjs[i].CheckIfPreMapSpawnIsActive(mapName.ToString(), mapManager))
            {

                mapPreSpawn.gameObject.SetActive(true);
                yield return mapPreSpawn.SpawnPreBuiltMapObjs(this);
                preSpawnMapObjs[i].DisableSpecialObjMapSpawn();
            }

            mapPreSpawn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The footprint is anchored at (i, j) and extends in +x and +y. Every covered cell must allow
    /// this surface and layer, and must match the map type unless None is passed. Example: a 2x2
    /// piece at column 9 in a 10-column grid fails because 9 + 2 &gt; 10. The caller must keep i
    /// within the grid, since thisMap[i] is read before any check.
    /// </summary>
    protected virtual bool CanTilesAcceptWorldObject(int i, int j, Vector3 pieceSize, BuildSurface buildType, BuildLayer buildLayer, TileMapType mapType)
    {
        if ((i + pieceSize.x <= thisMap.Length) && (j + pieceSize.y <= thisMap[i].Length))
        {
            for (int x = 0; x < pieceSize.x; x++)
            {
                for (int y = 0; y < pieceSize.y; y++)
                {
                    if (thisMap[i + x][j + y].CanBuildOnTile(buildType, buildLayer) == false)
                    {
                        return false;
                    }
                    if (mapType != TileMapType.None && thisMap[i + x][j + y].DoMapTypesMatch(mapType) == false)
                    {
                        return false;
                    }

                }
            }

        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Cells marked NonEditable are skipped entirely. Ground and flat objects are created
    /// regardless of occupancy. World objects, buildings and enemies are created only for unlocked,
    /// occupied cells, and each creator checks its own data.
    /// </summary>
    protected virtual IEnumerator InstantiateAllObjsOnTiles()
    {
        for (int i = 0; i < columns; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                if (thisMap[i][j].GetTileState() != TileState.NonEditable)
                {

                    if (isFloorEditable && thisMap[i][j].GetFloorData() != null)
                    {
                        CreateFloorTile(i, j);
                    }

                    if (thisMap[i][j].GetGroundData() != null)
                    {
                        CreateGroundObj(i, j);
                    }
                    if (thisMap[i][j].GetFlatObjData() != null)
                    {
                        CreateFlatObj(i, j);
                    }


                   
                    if (thisMap[i][j].IsTileUnlockedAndIsOccupied())
                    {                      
                        CreateWorldObj(i, j);
                        CreateBuilding(i, j);
                        CreateEnemy(i, j);
                    }
                }
            }
        }
        yield return null;

    }

    protected virtual void CreateFloorTile(int i, int j)
    {
        Vector3Int position = new Vector3Int(i + xstart, j + ystart, 0);

        objectSpawner.CreateFloorTile(thisMap[i][j], position);

        // A hidden door is spawned only on explored cells, so an unexplored door stays unseen.
        bool hasHDoor = thisMap[i][j].HasHiddenDoor();
        if (thisMap[i][j].HasExplored())
        {
            if (hasHDoor)
            {
                objectSpawner.CreateHiddenDoor(thisMap[i][j].GetHiddenDoorName(), position, false);
            }
        }
      
    }
    protected virtual void CreateWorldObj(int i, int j)
    {
        if (thisMap[i][j].GetEnvironObjData() != null)
        {
            Vector3Int position = new Vector3Int(i + xstart, j + ystart, 0);
            objectSpawner.CreateWorldObject(thisMap[i][j], position);
        }
    }

    void CreateBuilding(int i, int j)
    {
        ScItemData bData = thisMap[i][j].GetBuildingData();
        if (bData != null)
        {
            Vector3Int position = new Vector3Int(i + xstart, j + ystart, 0);
            objectSpawner.CreateBuildingObject(bData, thisMap[i][j], position);
           
        }
    }
    void CreateFlatObj(int i, int j)
    {
        ScItemData fData = thisMap[i][j].GetFlatObjData();
        if (fData != null)
        {
            Vector3Int position = new Vector3Int(i + xstart, j + ystart, 0);
            objectSpawner.CreateFlatObject(fData, thisMap[i][j], position);
         
        }
    }
    void CreateGroundObj(int i, int j)
    {
        ScItemData gData = thisMap[i][j].GetGroundData();
        if (gData != null)
        {
            Vector3Int position = new Vector3Int(i + xstart, j + ystart, 0);
            objectSpawner.CreateGroundObject(gData, thisMap[i][j], position);
        }
    }
    void CreateEnemy(int i, int j)
    {
        if (thisMap[i][j].GetEnemyData() != null)
        {
            Vector3Int position = new Vector3Int(i + xstart, j + ystart, 0);
            objectSpawner.CreateEnemy(thisMap[i][j], position);
        }
    }

    /// <summary>
    /// Converts the world position to a cell and then to grid indices. The bounds checks come first
    /// so the fit test never indexes outside the array. Passing None skips the map type comparison.
    /// </summary>
    public bool AreTilesEditableByPosition(Vector3 position, Vector3 dimensionsOfPiece, BuildSurface buildType, BuildLayer buildLayer)
    {
        Vector3Int mapPos = tilemapEditable.WorldToCell(position);

        int xMapIndex = mapPos.x - xstart;
        int yMapIndex = mapPos.y - ystart;

        if (xMapIndex > -1 && yMapIndex > -1
            && thisMap.Length > xMapIndex && thisMap[xMapIndex].Length > yMapIndex
            && CanTilesAcceptWorldObject(xMapIndex, yMapIndex, dimensionsOfPiece, buildType, buildLayer, TileMapType.None))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns tilemap cell coordinates as a Vector3, not grid indices.
    /// </summary>
    public Vector3 GetTilePosition(Vector3 position)
    {
        Vector3 newPos = tilemapEditable.WorldToCell(position);
        return newPos;
    }

    /// <summary>
    /// Treats world x/y directly as cell coordinates. The int cast truncates toward zero, so an
    /// offset of -0.5 becomes index 0 and passes the check. Positions outside the grid return null.
    /// </summary>
    public ScMapTileSave GetMapTileSavesAtPosition(Vector3 position)
    {
        int xMapIndex = (int)(position.x - xstart);
        int yMapIndex = (int)(position.y - ystart);
        if (xMapIndex < 0 || xMapIndex >= columns || yMapIndex < 0 || yMapIndex >= rows)
        {
            return null;
        }

        return thisMap[xMapIndex][yMapIndex];
    }

    public Vector3Int GetMapPositionFromTileSave(ScMapTileSave mapSave)
    {
        return new Vector3Int((mapSave.GetMapXIndex() + xstart), (mapSave.GetMapYIndex() + ystart), 0);
    }

    /// <summary>
    /// The object data goes on the anchor cell only, while every cell in its footprint is marked
    /// occupied with the same new GUID.
    /// </summary>
    public void PlaceEnvironmentObj(int mapX, int mapY, ScMapObjData objToPlace)
    {
        string guidID = GetGuidID();
        thisMap[mapX][mapY].SetWorldObjOnTile(objToPlace, guidID);
        UpdateSurroundingGridSolidObject(mapX, mapY, objToPlace.GetDimensions(), TileOccupiedBy.EnvironmentObj, guidID);
    }

    public void PlaceEnvironmentObjByPosition(Vector3 pos, ScMapObjData objToAdd)
    {
        int mapX = (int)(pos.x - xstart);
        int mapY = (int)(pos.y - ystart);

        string guidID = GetGuidID();
        thisMap[mapX][mapY].SetWorldObjOnTile(objToAdd, guidID);
        UpdateSurroundingGridSolidObject(mapX, mapY, objToAdd.GetDimensions(), TileOccupiedBy.EnvironmentObj, guidID);
    }

    /// <summary>
    /// Returns the new GUID so the caller can keep a reference to the building it placed.
    /// </summary>
    public string PlaceNewBuilding(Vector3 position, ScItemData objToBuild, WalkDirection faceDirection, int activeAreaIndex, bool spawnObjNow)
    {
        string guidID = GetGuidID();
        PlaceBuilding(position, objToBuild, guidID, faceDirection, activeAreaIndex, spawnObjNow);

        return guidID;
    }

    public void PlaceBuilding(Vector3 newPos, ScItemData buildingItem, string guidID, WalkDirection faceDirection, int activeAreaIndex, bool spawnObjNow)
    {
        int mapX = (int)(newPos.x - xstart);
        int mapY = (int)(newPos.y - ystart);

        // The footprint comes from the building's dimensions for this facing, so a rotated
        // building can cover a different rectangle.
        thisMap[mapX][mapY].SetBuiltTileStateAndObject(buildingItem, guidID, faceDirection, activeAreaIndex);

        UpdateSurroundingGridSolidObject(mapX, mapY, buildingItem.buildData.GetBuildingDimensions(faceDirection), TileOccupiedBy.BuildingObj, guidID);

        if (spawnObjNow) //if building being done from saved object
        {

            objectSpawner.CreateBuildingObject(buildingItem, thisMap[mapX][mapY], newPos);

        }

        // The path finder is told which rectangle changed, so routes through it can be checked
        // again.
        if (aStarPathFinder != null)
        {
            aStarPathFinder.MapChangeCheckAIPath(mapX, mapY, buildingItem.buildData.GetBuildingDimensions(faceDirection));
        }
    }

    /// <summary>
    /// Flat objects use their own occupancy ID on each cell and do not touch the solid occupancy
    /// state.
    /// </summary>
    public void PlaceFlatObject(Vector3 position, ScItemData objToBuild, WalkDirection faceDirection, bool spawnObjNow)
    {
        int mapX = (int)(position.x - xstart);
        int mapY = (int)(position.y - ystart);

        string guidID = GetGuidID();
        thisMap[mapX][mapY].SetFlatObjectOnTile(objToBuild, guidID, faceDirection);
        UpdateSurroundingGridFlatObject(mapX, mapY, objToBuild.buildData.GetBuildingDimensions(faceDirection), guidID);

        if (spawnObjNow)
        {
            objectSpawner.CreateFlatObject(objToBuild, thisMap[mapX][mapY], position);
        }
    }
    /// <summary>
    /// Only the anchor cell gets ground data and no GUID is issued. Dimensions above 1x1 only
    /// produce a warning.
    /// </summary>
    public void PlaceGroundObj(Vector3 position, ScItemData groundToBuild, bool spawnObjNow)
    {
        int mapX = (int)(position.x - xstart);
        int mapY = (int)(position.y - ystart);
        Vector3 dims = groundToBuild.buildData.GetBuildingDimensions(WalkDirection.Down);

        if (dims.x > 1 || dims.y > 1)
        {
            Debug.LogWarning("K: You are trying to place a ground tile with a diamension bigger than 1x1. We are not set up to have ground tiles larger than 1x1");
        }

        thisMap[mapX][mapY].SetGroundDataOnTile(groundToBuild);

        if (spawnObjNow)
        {
            objectSpawner.CreateGroundObject(groundToBuild, thisMap[mapX][mapY], position);
        }
    }
    public void PlaceEnemy(int mapX, int mapY, ScEnemyData enemyToPlace)
    {
        thisMap[mapX][mapY].SetEnemyOnTile(enemyToPlace);
        // The enemy's footprint is marked occupied with an empty ID rather than a new GUID.
        UpdateSurroundingGridSolidObject(mapX, mapY, enemyToPlace.GetEnemyDimensions(), TileOccupiedBy.Enemy, string.Empty);
    }
    public void RemoveWorldObjAtPos(Vector3 position)
    {
        int mapX = (int)(position.x - xstart);
        int mapY = (int)(position.y - ystart);

        if(mapX < 0 || mapX > columns || mapY < 0 || mapY > rows)
        {
            Debug.LogError("The tile you are looking for does not exist in the tile map data file. Possible solution: if this piece is linked to a quest you must have a unique SO data file and check the USED FOR QUEST box inspector. Folder: Scriptable Objects/RestorationPieces");
        }

        // If the anchor cell has a GUID, every cell carrying that GUID is cleared by a full grid
        // scan. Otherwise the footprint is cleared from this cell using the environment object's
        // dimensions, which assumes the position is the object's anchor.
        string savedGuid = thisMap[mapX][mapY].GetSolidObjGuidID();
      
        if (savedGuid != string.Empty) 
        {
            RemoveGridSolidObject(savedGuid);

            return;
        }

        Vector3 objDimensions = thisMap[mapX][mapY].GetEnvironObjData().GetDimensions();
        thisMap[mapX][mapY].SetOccupiedState(TileOccupiedBy.Nothing, string.Empty);

        UpdateSurroundingGridSolidObject(mapX, mapY, objDimensions, TileOccupiedBy.Nothing, string.Empty);
        Debug.LogWarning("K: You are trying to remove an environment obj that is returning a empty string guid: " + position + " Updating the surrounding grid based on this obj diamensions instead.");
    }
    public void RemoveBuildingAtPos(Vector3 position)
    {
        int mapX = (int)(position.x - xstart);
        int mapY = (int)(position.y - ystart);
        if (mapX < 0 || mapX > columns || mapY < 0 || mapY > rows)
        {
            Debug.LogError("The tile you are looking for does not exist in the tile map data file. Possible solution: if this piece is linked to a quest you must have a unique SO data file and check the USED FOR QUEST box inspector. Folder: Scriptable Objects/RestorationPieces");
        }

        // Same two paths as world objects. The fallback uses the building's dimensions for its
        // saved facing direction.
        string savedGuid = thisMap[mapX][mapY].GetSolidObjGuidID();
       
        if (savedGuid != string.Empty)
        {
            RemoveGridSolidObject(savedGuid);
            
            return;
        }

        Vector3 objDimensions = thisMap[mapX][mapY].GetBuildingData().buildData.GetBuildingDimensions(thisMap[mapX][mapY].GetBuildingFaceDirection());
        thisMap[mapX][mapY].SetOccupiedState(TileOccupiedBy.Nothing, string.Empty);

        UpdateSurroundingGridSolidObject(mapX, mapY, objDimensions, TileOccupiedBy.Nothing, string.Empty);
        Debug.LogWarning("K: You are trying to remove a building that is returning a empty string guid: " + position + " Updating the surrounding grid based on this obj diamensions instead.");
    }

    public void RemoveFlatObjectAtPosition(Vector3 position)
    {
        int mapX = (int)(position.x - xstart);
        int mapY = (int)(position.y - ystart);
        if (mapX < 0 || mapX > columns || mapY < 0 || mapY > rows)
        {
            Debug.LogError("The tile you are looking for does not exist in the tile map data file. Possible solution: if this piece is linked to a quest you must have a unique SO data file and check the USED FOR QUEST box inspector. Folder: Scriptable Objects/RestorationPieces");
        }

        // Checks and clears the flat occupancy ID only, so any solid object on the same cells is
        // left alone.
        string savedGuid = thisMap[mapX][mapY].GetFlatObjectGuidID();
        if (savedGuid != string.Empty)
        {
            RemoveGridFlatObject(savedGuid);
            return;
        }

        Vector2 objDimensions = thisMap[mapX][mapY].GetFlatObjData().buildData.GetBuildingDimensions(thisMap[mapX][mapY].GetFlatObjFaceDirection());
        thisMap[mapX][mapY].SetFlatObjectOccupied(string.Empty);

        UpdateSurroundingGridFlatObject(mapX, mapY, objDimensions, string.Empty);
        Debug.LogWarning("K: You are trying to remove a flat object that is returning a empty string guid: " + position + " Updating the surrounding grid based on this obj diamensions instead.");
    }
    /// <summary>
    /// Stamps every cell in the footprint with no bounds check. Callers are expected to have
    /// confirmed the footprint fits, for example with CanTilesAcceptWorldObject.
    /// </summary>
    protected virtual void UpdateSurroundingGridSolidObject(int i, int j, Vector3 objDimensions, TileOccupiedBy occupiedBy, string guidInstaceID)
    {
        for (int x = 0; x < objDimensions.x; x++)
        {
            for (int y = 0; y < objDimensions.y; y++)
            {
                thisMap[i + x][j + y].SetOccupiedState(occupiedBy, guidInstaceID);
            }
        }
    }

    protected virtual void UpdateSurroundingGridFlatObject(int i, int j, Vector2 objDiamensions, string guidInsanceID)
    {
        for (int x = 0; x < objDiamensions.x; x++)
        {
            for (int y = 0; y < objDiamensions.y; y++)
            {
                thisMap[i + x][j + y].SetFlatObjectOccupied(guidInsanceID);
            }
        }
    }

    /// <summary>
    /// Scans the whole grid, costing columns × rows checks per removal. This is what lets an object
    /// be removed from any of its cells, not just its anchor.
    /// </summary>
    public void RemoveGridSolidObject(string solidObjGuidToRemove)
    {
        for (int i = 0; i < thisMap.Length; i++)
        {
            for (int j = 0; j < thisMap[i].Length; j++)
            {
                if (thisMap[i][j].GetSolidObjGuidID() == solidObjGuidToRemove)
                {
                    thisMap[i][j].SetOccupiedState(TileOccupiedBy.Nothing, string.Empty);
                }
            }
        }
    }

    public void RemoveGridFlatObject(string flatObjGuidToRemove)
    {
        for (int i = 0; i < thisMap.Length; i++)
        {
            for (int j = 0; j < thisMap[i].Length; j++)
            {
                if (thisMap[i][j].GetFlatObjectGuidID() == flatObjGuidToRemove)
                {
                    thisMap[i][j].SetFlatObjectOccupied(string.Empty);
                }
            }
        }
    }

    /// <summary>
    /// A new random GUID string on each call, used as the shared ID for all cells of one placed
    /// object.
    /// </summary>
    public string GetGuidID()
    {
        string guidID = Guid.NewGuid().ToString();
        return guidID;
    }

    /// <summary>
    /// Clamps the position into the grid, so a point off the map is tested at the nearest edge
    /// cell. Tries the animal's footprint at that cell, then falls back to the eight neighbours.
    /// </summary>
    public ScMapTileSave GetClosestMapTileAnimal(Vector3 position, Vector3 animalSize)
    {

        ScMapTileSave mapTileSave = null;
        Vector3Int mapPos = tilemapEditable.WorldToCell(position);

        int mapX = Mathf.Clamp((int)(position.x - xstart), 0, columns - 1);
        int mapY = Mathf.Clamp((int)(position.y - ystart), 0, rows - 1);

        if (CanTilesAcceptAnimal(mapX, mapY, animalSize))
        {
            mapTileSave = thisMap[mapX][mapY];
        }
        else
        {              
            mapTileSave = TryNeighborTileForAnimal(mapX, mapY, animalSize);
        }

        return mapTileSave;
    }

    /// <summary>
    /// Tests neighbours in a fixed order: left, right, down, up, then the four diagonals. The first
    /// that fits wins, and null means none do. Clamping at an edge repeats a test: at column 0 the
    /// left neighbour is column 0 itself.
    /// </summary>
    public ScMapTileSave TryNeighborTileForAnimal(int i, int j, Vector3 animalSize)
    {
        int iLeft = Mathf.Clamp(i - 1, 0, columns - 1);
        int iRIght = Mathf.Clamp(i + 1, 0, columns - 1);
        int jDown = Mathf.Clamp(j - 1, 0, rows - 1);
        int jUp = Mathf.Clamp(j + 1, 0, rows - 1);

        if (CanTilesAcceptAnimal(iLeft, j, animalSize))
        {
            return thisMap[iLeft][j];
        }
        if (CanTilesAcceptAnimal(iRIght, j, animalSize))
        {
            return thisMap[iRIght][j];
        }
        if (CanTilesAcceptAnimal(i, jDown, animalSize))
        {
            return thisMap[i][jDown];
        }
        if (CanTilesAcceptAnimal(i, jUp, animalSize))
        {
            return thisMap[i][jUp];
        }
        if (CanTilesAcceptAnimal(iLeft, jDown, animalSize))
        {
            return thisMap[iLeft][jDown];
        }
        if (CanTilesAcceptAnimal(iLeft, jUp, animalSize))
        {
            return thisMap[iLeft][jUp];
        }
        if (CanTilesAcceptAnimal(iRIght, jDown, animalSize))
        {
            return thisMap[iRIght][jDown];
        }
        if (CanTilesAcceptAnimal(iRIght, jUp, animalSize))
        {
            return thisMap[iRIght][jUp];
        }

        return null;
    }
    /// <summary>
    /// Same anchored footprint and bounds rule as CanTilesAcceptWorldObject, but each cell is
    /// tested only for whether an animal may spawn there.
    /// </summary>
    protected bool CanTilesAcceptAnimal(int i, int j, Vector3 pieceSize)
    {
        if ((i + pieceSize.x <= thisMap.Length) && (j + pieceSize.y <= thisMap[i].Length))
        {
            for (int x = 0; x < pieceSize.x; x++)
            {
                for (int y = 0; y < pieceSize.y; y++)
                {
                    if (thisMap[i + x][j + y].CanSpawnAnimalOnTile() == false)
                    {
                        return false;
                    }
                }
            }

        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same footprint rule, testing each cell for animal item spawning instead.
    /// </summary>
    protected bool CanTilesAcceptAnimalItem(int i, int j, Vector3 pieceSize)
    {
        if ((i + pieceSize.x <= thisMap.Length) && (j + pieceSize.y <= thisMap[i].Length))
        {
            for (int x = 0; x < pieceSize.x; x++)
            {
                for (int y = 0; y < pieceSize.y; y++)
                {
                    if (thisMap[i + x][j + y].CanSpawnAnimalItemOnTile() == false)
                    {
                        return false;
                    }
                }
            }

        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// An empty slot or a non-tool item counts as Tools.None. The spawner then adjusts its parents'
    /// z depths for that tool.
    /// </summary>
    public void UpdateZDepths()
    {
        ScItemSave itemSave = ScPlayerEquippedManager.Instance.GetEquipItem();
        Tools equippedTool = Tools.None;
        if (itemSave.item != null && itemSave.item.isTool)
        {
            equippedTool = itemSave.item.toolData.toolType;

        }
        objectSpawner.ChangeParentZDepth(equippedTool);
    }
}
