using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Builds a planet level by placing the treasure chest, then enemies, then world objects, then
/// doors. Earlier steps take tiles before later ones see them.
/// </summary>
public class ScPlanetMapGenerator : ScMapGenerator
{
    [Header("PLANET MAP DEFAULT DATA")]
    [SerializeField] private ScLocationData locationData;
    [SerializeField] private int debugLevel; //This will find the active level, if the location has not been saved yet, this will override the loaded level. If default, will run normally.

    [SerializeField] private ScBeacon beacon;
    [SerializeField] private ScFloatVariable numOfTilesPerDoor;

    //Enemy info
    [SerializeField] private Transform awayShipSpawnPt;
    [SerializeField] private ScFloatVariable safeShipRadiusX;
    [SerializeField] private ScFloatVariable safeShipRadiusY;
    private List<ScMapTileSave> enemyTiles = new List<ScMapTileSave>();

    private ScLocationSave locationSave;
    private ScPlanetLevel activePlanetMapLevel = null;
    private ScPlanetEnemy activePlanetEnemyGuide = null;
    private int currentLevel;

    protected override IEnumerator LoadMap()
    {
        // This must run first: it sets activePlanetMapLevel, activePlanetEnemyGuide and
        // currentLevel, which the creation steps read.
        GetActivePlanetMap();
        objectSpawner = GetComponent<ScObjectSpawner>();

        GetMapBoundaries();
        newMap = true;
        yield return StartCoroutine(CreateNewMap());

        yield return StartCoroutine(InstantiateAllObjsOnTiles());

        sceneController.MapGenerated();
    }

    private void GetActivePlanetMap()
    {
        locationSave = locManager.GetCurLocationSave();

        // If the saved location is another location or is not explorable, the save is pointed at
        // this component's locationData and exploring is unlocked.
        if(locationSave.locationData != locationData || !locationSave.CanExplore()) // If planet loaded doesn't match the location data saved or the player cannot explore, reload time.
        {
            Debug.Log("K: Debug Mode for Planet Generation Map, level of map may not be reflected correctly.");
            locManager.DebugSetLocation(locationData); // Sets the curLocationSave to the right data so we can use it.

            locationSave = locManager.GetCurLocationSave(); // Reload the location save to put the SO info into it.
            locationSave.UnlockExploring(); 

            // debugLevel is 1-based, while the map level getter is 0-based. An index of 2 matches
            // a debugLevel of 3.
            if (locManager.GetCurrentPlanetMapLevel() + 1 != debugLevel) //Planet Clearing Level (not array index). If the save level matches the debug, no need to change journey.
            {
                if (debugLevel > locationSave.GetExploreCeiling()) // If debug level is greater than the unlocked journey count, override journey count.
                {
                    locManager.DebugUnlockAllChainContent();
                }
                locManager.SetMapLevel(debugLevel); //Saves cur journey count and unlocking chain journey levels
            }
        }

        // This runs before the level getters below, so they see any change it makes.
        locManager.IncreasePlanetExploreLevel();

        beacon.SetUpBeacon(locManager.IsCheckpoint(), locManager.IsNewCheckpoint());

        //Get active planet map
        activePlanetMapLevel = locManager.GetActivePlanetMapLevel();
        activePlanetEnemyGuide = locationData.GetPlanetEnemy();
        currentLevel = locManager.GetCurrentPlanetMapLevel();
    }

    protected override IEnumerator CreateNewMap()
    {
        SetUpMapArray();
        SetUpLockedExpansions();
        SetUpEditableTiles();
        // Enemy candidates are filtered out of environTiles, so this must follow
        // SetUpEditableTiles.
        SetUpEnemyTilesList();

        //Special Outer World Objects accept only one placement per map, priority and handle them first before checking all of their dimensions to make sure there is room on the map.

        yield return StartCoroutine(CreateTreasureChests());

        //Enemies Are Second (as there are a few of these that are not 1x1)
        yield return StartCoroutine(CreateEnemies());

        //Resources, and outer world objects can fill anything escape the leftovers.
        yield return StartCoroutine(CreateWorldObjects());

        // Doors go last, using whatever door tiles the earlier steps left.
        yield return StartCoroutine(CreateDoors());

        yield return null;
    }

    private void SetUpEnemyTilesList()
    {
        // Without a spawn point, the world origin is used as the ship position.
        Vector3 awayShipSpot = Vector3.zero;

        if(awayShipSpawnPt != null) 
        {
            awayShipSpot = awayShipSpawnPt.position;
        }
        else
        {
            Debug.LogWarning("K: Drag the away ship spawn point transform to the ScPlanetMapGenerator script.");
        }

        ScMapTileSave awayShipMapTileSave = GetMapTileSavesAtPosition(awayShipSpot);

        if(awayShipMapTileSave != null) 
        {
            for (int i = 0; i < environTiles.Count; i++)
            {
                int xDif = Mathf.Abs(awayShipMapTileSave.GetMapXIndex() - environTiles[i].GetMapXIndex());
                int yDif = Mathf.Abs(awayShipMapTileSave.GetMapYIndex() - environTiles[i].GetMapYIndex());

                // A tile qualifies when it is beyond the radius on either axis. With radii of 3
                // and 2, a tile 4 columns away qualifies, but one 2 across and 1 up does not. If
                // no ship tile is found, the list stays empty.
                if (xDif > safeShipRadiusX.floatValue || yDif > safeShipRadiusY.floatValue)
                {
                    enemyTiles.Add(environTiles[i]);
                }
            }
        }
    }

    private IEnumerator CreateTreasureChests()
    {
        if (activePlanetMapLevel.GetTreasureChest() != null)
        {
            ScMapObjData activeData = activePlanetMapLevel.GetTreasureChest();
            ScTreasureChestSave treasureSave = locationSave.GetTreasureSave(currentLevel);
            bool hasBeenPlaced = false;

            // Saved coordinates put the chest back in the same place on a revisit. A first
            // placement is written to the save below.
            if (treasureSave.HasCoordinates())
            {
                int xStart = treasureSave.GetXIndex();
                int yStart = treasureSave.GetYIndex();
                //Create the Object
                PlaceEnvironmentObj(xStart, yStart, activeData);

                hasBeenPlaced = true;
            }
            else
            {
                // Shuffled, so the first tile that fits is a random one.
                List<ScMapTileSave> shuffledNoFloorList = ShuffleList(noFloorTiles);

                for (int i = 0; i < shuffledNoFloorList.Count; i++)
                {
                    ScMapTileSave mapTile = shuffledNoFloorList[i];
                    int xPos = mapTile.GetMapXIndex();
                    int yPos = mapTile.GetMapYIndex();

                    //Can the dimensions of the game object fit on this tile, ignoring a diggable check? if yes, create the object
                    if (CanTilesAcceptWorldObject(xPos, yPos, activeData.GetDimensions(), BuildSurface.Floor, BuildLayer.Object3D, TileMapType.None))
                    {
                        PlaceEnvironmentObj(xPos, yPos, activeData);
                        treasureSave.SetTreasureChestMapIndex(mapTile.GetMapXIndex(), mapTile.GetMapYIndex());
                        hasBeenPlaced = true;
                        break;
                    }
                }
            }
            if (!hasBeenPlaced)
            {
                Debug.LogWarning("Trying to spawn a treasure chest but there are not enough editable tiles (not diggable) on the editable grid map where this game object will fit. Need an area at least this large: " + activeData.GetDimensions().ToString());
            }
        }

        yield return null;
    }

    private IEnumerator CreateEnemies()
    {
        ScPlanetEnemyLevel enemyPlanetLevel = activePlanetEnemyGuide.GetEnemyLevel(locManager.GetCurrentPlanetMapLevel());

        int numOfHardEnemies = enemyPlanetLevel.GetNumHardEnemies();
        int numOfSpecialEnemies = enemyPlanetLevel.GetNumSpecialEnemies();
        int numOfEasyEnemies = enemyPlanetLevel.GetNumEasyEnemies();
        int numOfEnemies = numOfHardEnemies + numOfSpecialEnemies + numOfEasyEnemies;
        List<ScMapTileSave> enemySpawnLocations = new List<ScMapTileSave>();

        //Determine set of locations
        for (int i = 0; i < numOfEnemies; i++)
        {
            // Tiles are drawn with replacement and are not removed from enemyTiles. With zero or
            // one candidate, no locations are chosen at all.
            int randomTile = Random.Range(0, enemyTiles.Count);

            if (enemyTiles.Count > 1)
            {
                ScMapTileSave enemyLocationTile = enemyTiles[randomTile];
                enemySpawnLocations.Add(enemyLocationTile);
                // Removing the tile from environTiles keeps later world objects off enemy spots.
                environTiles.Remove(enemyLocationTile); // Remove from environment spawn so resources don't overlap.
            }
        }

        //Place an enemy on each editable spawn location, starting at highest rarity.
        for (int i = 0; i < enemySpawnLocations.Count; i++)
        {
            // Each location takes one enemy from the first tier, in the order hard, special, easy,
            // that still has a count and has an enemy that fits there.
            if (enemySpawnLocations[i].IsTileEditable())
            {
                if (numOfHardEnemies > 0 && TryPlaceEnemy(enemySpawnLocations[i], activePlanetEnemyGuide.GetHardEnemies()))
                {
                    numOfHardEnemies--;
                }
                else if (numOfSpecialEnemies > 0 && TryPlaceEnemy(enemySpawnLocations[i], activePlanetEnemyGuide.GetSpecialtyEnemies()))
                {
                    numOfSpecialEnemies--;
                }
                else if (numOfEasyEnemies > 0 && TryPlaceEnemy(enemySpawnLocations[i], activePlanetEnemyGuide.GetEasyEnemies()))
                {
                    numOfEasyEnemies--;
                }
                else
                {
                    Debug.LogWarning("An enemy failed to spawn at this tile. You do not have any enemies that are 1x1 left to spawn and other enemies are too large for this space.");
                }
            }
        }

        if (numOfHardEnemies > 0 || numOfSpecialEnemies > 0 || numOfEasyEnemies > 0)
        {
            Debug.LogWarning("We did not have enough open spaces for the amount of enemies requested: " + mapName.ToString() + " Hard Enemies Remaining:  " + numOfHardEnemies.ToString() + " Special Enemies Remaining: " + numOfSpecialEnemies.ToString() + " Easy Enemies Remaining: " + numOfEasyEnemies.ToString());
        }
        yield return null;
    }

    //Spawns the objects on the tiles we've marked as how we want them to appear on this planet.
    private IEnumerator CreateDoors()
    {
        // The last level of a planet gets no advance door.
        if (!locManager.LastLevelOfPlanet())
        {
            if (availForDoorTiles.Count <= 0) //If planet generated but nothing available for tiles, at least place 1 beacon door.
            {
                // This fallback is offset from the beacon, so at least one advance door exists.
                Vector3 beaconDoorPosition = beacon.gameObject.transform.position + new Vector3(-8.5f, 0.0f, 0.0f); //Ensures door placement if we don't have a set location to place a door. This is placed based on the original map tiles.
                objectSpawner.CreateHiddenDoor("AdvancePlanet", beaconDoorPosition, false); //Set to false since it's not a respawn/shortcut door

                Debug.Log("K: There are no tiles available tiles for an advance door so spawning the forced door.");
            }
            else //We do have tiles we can place doors on, we can put a door for each targeted number of tiles. If there's only 1 va;slable tile, we'll create 1 door.
            {
                // Mathf.RoundToInt rounds .5 to even. With 25 tiles at 10 per door, 2.5 gives 2
                // doors. With 3 tiles, 0.3 gives 0, which the clamp raises to 1.
                int numOfBeaconDoors = Mathf.RoundToInt(availForDoorTiles.Count / numOfTilesPerDoor.floatValue);
                numOfBeaconDoors = Mathf.Clamp(numOfBeaconDoors, 1, availForDoorTiles.Count); //We want a minimal 1 door, maximum of the tiles.

                for (int i = 0; i < numOfBeaconDoors; i++)
                {
                    //Place a door on a tile from the availableDoorTiles list. Then remove it from the available tiles list.
                    int randomTileIndex = Random.Range(0, availForDoorTiles.Count);
                    availForDoorTiles[randomTileIndex].AddHiddenDoor("AdvancePlanet");
                    // Removing the used tile keeps two doors off the same tile.
                    availForDoorTiles.Remove(availForDoorTiles[randomTileIndex]);
                }
            }
        }
        
        yield return null;
    }

    /// <summary>
    /// Tries enemies in array order and places the first that fits at the tile's indices. It
    /// returns false for an empty array or when none fit.
    /// </summary>
    bool TryPlaceEnemy(ScMapTileSave mapSaveTile, ScEnemyData[] enemyList)
    {
        for (int i = 0; i < enemyList.Length; i++)
        {
            Vector3 newEnemyDimensions = enemyList[i].GetEnemyDimensions();
            int xIndex = mapSaveTile.GetMapXIndex();
            int yIndex = mapSaveTile.GetMapYIndex();

            if (CanTilesAcceptWorldObject(xIndex, yIndex, newEnemyDimensions, BuildSurface.Floor, BuildLayer.Object3D, TileMapType.None))
            {
                PlaceEnemy(xIndex, yIndex, enemyList[i]);
                return true;
            }
        }

        return false;
    }

    protected override void SetRarityData()
    {
        rarityData = activePlanetMapLevel.GetPlanetRarityData();
    }
}
