using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*****
 * This map never loads a main tilemap. Instead it uses the ground tile maps from the save data and instantiates all the save
 * data objects on top of the tiles.
 */
public class ScAnimalMapGenerator : ScMapGenerator
{
    private ScAnimalManager animalManager;

    [Header("ANIMAL POD MAP DETAILS")]
    [SerializeField]
    private ScDoorAnimalPod animalDoor;
    // Important to renaming the tilemaps in the different levels.
    [SerializeField]
    public ScItemData podData;

    // Values to be retrieved on startup
    private ScAnimalPodSave podSave;
    private ScAnimalSave[] animalsInPod;
    private ScLocationSave locationSave;
    private ScPlanetLevel activePlanetMapLevel;
    private int currentLevel;

    private string customMapName;

    List<Vector2> animalPositionsTaken = new List<Vector2>();
    List<ScMapTileSave> canAcceptAnimalTiles = new List<ScMapTileSave>();
    /// <summary>
    /// The pod save is needed before the door and map name are set. Appending the pod ID to mapName
    /// gives each pod its own tile save, for example mapName "Pod" and ID 3 give "Pod3".
    /// </summary>
    protected override IEnumerator LoadMap()
    {
        animalManager = ScGameManager.Instance.GetAnimalManager();

        podSave = animalManager.GetActivePodSave();
        animalsInPod = podSave.GetAnimalsInPod();

        animalDoor.SetUpAnimalDoor(podSave, GetDoorController(), false);

        customMapName = mapName.ToString() + podSave.GetAnimalPodID().ToString();

        newMap = false;
        setAmountTilesToBreak = 0;

        objectSpawner = GetComponent<ScObjectSpawner>();

        // Boundaries are read first because ResolveMapBoundaryDifferences compares the saved tiles
        // against them.
        GetMapBoundaries();

        if (saveMap)
        {
            mapSave = mapManager.GetMapSave(customMapName);
            thisMap = mapSave.GetAllTiles();

            ResolveMapBoundaryDifferences();
        }

        // A missing saved tile array generates a new map even when saving is enabled.
        if (!saveMap || thisMap == null)
        {
            // Generate a new map if there is no save data or we dont have a save map enabled.
            newMap = true;
            yield return StartCoroutine(CreateNewMap());
        }
        else
        {
            // Saved tiles are only refreshed when relinking succeeds. Loading continues either
            // way.
            if (mapSave.RelinkMapTileSaves())
            {
                // Set up the tiles in the map with the correct save data for tiles, players, animal, and objects.
                RefreshSavedMap();

                // If we can build on this map we need to create the buildings that have been built already.
                if (canBuildOnMap)
                {
                    yield return StartCoroutine(CreatePostReleaseBuildings());
                }

                // Dont need this since animals do not build tile maps anymore.
                mapSave.SetRefreshTileMaps(false);
            }
        }

        // Runs after thisMap exists, since it scans the tiles, and before instantiation, so the
        // positions it assigns are the ones used to create animals.
        SetUpNewAnimals();

        yield return StartCoroutine(InstantiateAllObjsOnTiles());

        // Create all the poppet animals.
        yield return StartCoroutine(CreateAllAnimals());

        if (canBuildOnMap)
        {
            if (newMap)
            {
                mapPreBuilt.SetUpAutoBuiltStates();
            }
            mapPostBuilt.SetUpAutoBuiltStates();
            mapPreBuilt.TurnOffBuildings();
            mapPostBuilt.TurnOffBuildings();
        }

        SetUpAStar();

        // Pickup items are saved from one time spent on a map to another.
        if (savePickupItems)
        {
            objectSpawner.SpawnSavedPickupItems(mapSave);
        }

        sceneController.MapGenerated();
    }

    /// <summary>
    /// Shuffled so animals and items land on random spawnable tiles. Animals and items draw from
    /// the same pool.
    /// </summary>
    public void GenerateAvailableTilesForAnimals()
    {
        for (int i = 0; i < thisMap.Length; i++)
        {
            for(int j = 0; j < thisMap[i].Length; j++)
            {
                if (thisMap[i][j].CanSpawnAnimalOnTile())
                {
                    allGroundTiles.Add(thisMap[i][j]);
                }
            }
        }

        canAcceptAnimalTiles = ShuffleList(allGroundTiles);
    }

    /// <summary>
    /// Order matters. Saved positions reserve their tiles first, unplaced animals take free tiles
    /// next, and produced items take what remains.
    /// </summary>
    public void SetUpNewAnimals()
    {
        // Shuffle a list of obtainable positions that we can pull from when a new animal is created.
        GenerateAvailableTilesForAnimals();

        // Clear this list so we can start over.
        animalPositionsTaken = new List<Vector2>();

        // Set up already positioned animals
        for (int j = 0; j < animalsInPod.Length; j++)
        {
            Vector2 animalPos = new Vector2(animalsInPod[j].GetMapXIndex(), animalsInPod[j].GetMapYIndex());
            if(ClearOfOtherAnimal(animalPos))
            {
                animalPositionsTaken.Add(animalPos);
            }
            else
            {
                // There is a duplicated postion for this animal. Reset this animal so it will get placed fresh with another animal.
                animalsInPod[j].SetNewPosition(-1, -1);
            }
        }

        // Set up new animals
        for (int k = 0; k < animalsInPod.Length; k++)
        {
            if (animalsInPod[k].NeedsNewPosition())
            {
                PositionNewAnimal(animalsInPod[k]);
            }
        }

        // Set up items for all the different animals.
        for (int i = 0; i < animalsInPod.Length; i++)
        {
            // Each animal is flagged as generated only after its items are placed, so the same
            // items are not placed again on the next load.
            int numOfItems = animalsInPod[i].GetNumOfItemsProduced();
            ScMapObjData objData = animalsInPod[i].GetItemProduced();

            for (int j = 0; j < numOfItems; j++)
            {
                PositionNewAnimalItem(objData);
            }

            animalsInPod[i].AllItemsGenerated();

            int numOfBonusItems = animalsInPod[i].GetNumOfBonusItemsProduced();
            ScMapObjData objBonusData = animalsInPod[i].GetBonusItemProduced();

            for (int j = 0; j < numOfBonusItems; j++)
            {
                PositionNewAnimalItem(objBonusData);
            }

            animalsInPod[i].AllBonusItemsGenerated();
        }        
    }

    /// <summary>
    /// Walks the pool from the end, so removing tiles inside the loop skips nothing. Taken tiles
    /// are dropped as they are found. Tiles that fail the footprint check stay in the pool for
    /// items. If no tile fits, the animal keeps its old indices.
    /// </summary>
    public void PositionNewAnimal(ScAnimalSave animalSave)
    {
        Vector3 dimensionsInTiles = animalSave.GetAnimalFootprint();

        for (int i = canAcceptAnimalTiles.Count - 1; i > -1; i--)
        {
            Vector2 animalPosToCheck = new Vector2(canAcceptAnimalTiles[i].GetMapXIndex(), canAcceptAnimalTiles[i].GetMapYIndex());

            if (CanTilesAcceptAnimal((int)animalPosToCheck.x, (int)animalPosToCheck.y, dimensionsInTiles))
            {
                if (ClearOfOtherAnimal(animalPosToCheck))
                {
                    animalSave.SetNewPosition(canAcceptAnimalTiles[i].GetMapXIndex(), canAcceptAnimalTiles[i].GetMapYIndex());
                    canAcceptAnimalTiles.Remove(canAcceptAnimalTiles[i]);
                    animalPositionsTaken.Add(animalPosToCheck);
                    return;
                }
                else
                {
                    // This location is already taken by another animal. Try again at another location.
                    canAcceptAnimalTiles.Remove(canAcceptAnimalTiles[i]);
                }
            }
        }

        // Unable to find a place to put this animal.
        Debug.LogWarning("K: Unable to find a position for an animal to be spawned. We need to always have at least one spot for an animal to spawn.");
    }

    /// <summary>
    /// Compares only the anchor tile by exact equality, so overlapping footprints with different
    /// anchors pass.
    /// </summary>
    public bool ClearOfOtherAnimal(Vector2 posToCheck)
    {
        for (int i = 0; i < animalPositionsTaken.Count; i++)
        {
            if (animalPositionsTaken[i] == posToCheck)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Scans from the front and returns right after removing a tile, so modifying the list inside
    /// the loop is harmless.
    /// </summary>
    private void PositionNewAnimalItem(ScMapObjData objToPlace)
    {
        Vector3 dimensionsInTiles = objToPlace.GetDimensions();

        for (int i = 0; i < canAcceptAnimalTiles.Count; i++)
        {
            int xIndexToCheck = canAcceptAnimalTiles[i].GetMapXIndex();
            int yIndexToCheck = canAcceptAnimalTiles[i].GetMapYIndex();

            if (CanTilesAcceptAnimalItem(xIndexToCheck, yIndexToCheck, dimensionsInTiles))
            {
                PlaceEnvironmentObj(xIndexToCheck, yIndexToCheck, objToPlace);
                canAcceptAnimalTiles.Remove(canAcceptAnimalTiles[i]);
                return;
            }
        }

        Debug.LogWarning("K: Unable to find a position for an animal item to be spawned. We need to always have a spot for an item to spawn.");
    }

    public bool IsPositionInMap(Vector3 position)
    {
        // Truncation toward zero turns a world position into a tile index. With xstart 10 and x
        // 12.7, the column is 2. An offset of -0.5 also gives 0 and counts as inside.
        int column = (int)(position.x - xstart);
        int row = (int)(position.y - ystart);

        if (column < 0 || column >= columns || row < 0 || row >= rows)
            return false;
        return true;
    }

    private IEnumerator CreateAllAnimals()
    {
        for (int i = 0; i < animalsInPod.Length; i++)
        {
            // Eggs are instantiated through InstantiateAllObjsOnTiles
            if (animalsInPod[i].GetAnimalLifeStage() > AnimalLifeStage.Baby)
                CreateAnimal(animalsInPod[i]);
        }
        yield return null;
    }

    /// <summary>
    /// Tile indices become world cells by adding the map origin. Index (3,4) with start (-10,-5)
    /// gives (-7,-1). The indices must lie inside thisMap.
    /// </summary>
    public void CreateAnimal(ScAnimalSave animalSave)
    {
        int xPosOnTileIndex = animalSave.GetMapXIndex();
        int yPosOnTileIndex = animalSave.GetMapYIndex();

        Vector3Int posOfAnimal = new Vector3Int(xPosOnTileIndex + xstart, yPosOnTileIndex + ystart, 0);

        objectSpawner.CreateAnimal(animalSave, thisMap[xPosOnTileIndex][yPosOnTileIndex], posOfAnimal);
    }
}
