/*
 * Holds one map tile's state: its grid coordinates, whether it is explored, a hidden door name,
 * and string IDs and GUIDs for the floor, environment, building, flat, ground and enemy objects on
 * it. Every data-object reference and every derived flag is marked NonSerialized. The references
 * are rebuilt lazily by the Get...Data methods from the stored IDs, through the map manager, the
 * item database or the enemy manager. State, map type, build surface, break and AI-walk flags come
 * from UpdateEditableTileFields. The Can.../Is... checks read those flags, so that update has to
 * run before they give meaningful answers.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Tilemaps;

[System.Serializable]
public class ScMapTileSave
{
    [System.NonSerialized] private ScMapObjData diggableObj = null;
    [System.NonSerialized] private ScMapObjData environmentObj = null;
    [System.NonSerialized] private ScItemData buildObject = null;
    [System.NonSerialized] private ScItemData flatObjData = null;
    [System.NonSerialized] private ScItemData groundData = null;
    [System.NonSerialized] private ScGroundObjs groundObj = null;
    [System.NonSerialized] private ScEnemyData enemy = null;
    [System.NonSerialized] private string lockUpgdID = string.Empty;
    private string digObjID = string.Empty;
    private string envGuid = string.Empty;
    private string envObjID = string.Empty;
    private string buildGuid = string.Empty;
    private string buildObjID = string.Empty;
    private string flatGuid = string.Empty;
    private string flObjID = string.Empty;
    private string grObjID = string.Empty;
    private string enemyID = string.Empty;
    private string hidDoorNm = string.Empty;
    private TileOccupiedBy occupBy = TileOccupiedBy.Nothing;
    [System.NonSerialized] private TileState state = TileState.NonEditable;
    [System.NonSerialized] private TileMapType mapType = TileMapType.None;
    [System.NonSerialized] private BuildSurface buildSurf = BuildSurface.None;
    [System.NonSerialized] private bool canBreak = false;
    [System.NonSerialized] private bool aiWalk = false; 
    private bool explored = false;
    private int x = -1;
    private int y = -1;
    private WalkDirection buildDir = WalkDirection.SW;
    private int actAreaIndex = 0;
    private WalkDirection flObjDir = WalkDirection.SW;
    private ScSmartGroundGuide grObjGuide = null;

    #region Constructors
    /// <summary>
    /// Used by Json.NET to create the object. Field initializers still run, so unsaved fields start
    /// at their defaults, such as state NonEditable and lockUpgdID empty, before stored values are
    /// filled in.
    /// </summary>
    [JsonConstructor]
    private ScMapTileSave()
    {
    }

    // New MapTileSave
    // Called during map generation as default.
    // Will not exists or be called otherwise.
    public ScMapTileSave(int xCoord, int yCoord)
    {
        x = xCoord;
        y = yCoord;
    }
    #endregion

    #region Getters (Properties part 1)
    public int GetMapXIndex()
    {
        return x;
    }

    public int GetMapYIndex()
    {
        return y;
    }

    public TileState GetTileState()
    {
        return state;
    }

    public TileMapType GetMapType()
    {
        return mapType;
    }

    public bool HasExplored()
    {
        return explored;
    }

    public bool HasHiddenDoor()
    {
        return !string.IsNullOrEmpty(hidDoorNm);
    }

    public string GetHiddenDoorName()
    {
        return hidDoorNm;
    }

    public string GetBuildingGuid()
    {
        return buildGuid;
    }

    public WalkDirection GetBuildingFaceDirection()
    {
        return buildDir;
    }

    public int GetActiveAreaLayoutIndex()
    {
        return actAreaIndex;
    }


    public string GetGroundObjID()
    {
        return grObjID;
    }

    public ScSmartGroundGuide GetGroundObjGuide()
    {
        return grObjGuide;
    }

    public WalkDirection GetFlatObjFaceDirection()
    {
        return flObjDir;
    }

    public BuildSurface GetBuildSurface()
    {
        return buildSurf;
    }

    public TileOccupiedBy GetTileOccupiedBy()
    {
        return occupBy;
    }
    #endregion

    #region Update Methods
    /// <summary>
    /// Refreshes the coordinates and every unsaved terrain flag from the editable tile data. It
    /// also re-derives digObjID, so the floor object ID follows the current tile data rather than
    /// the loaded value.
    /// </summary>
    public void UpdateEditableTileFields(int newX, int newY, ScTileEditable tileData, bool isAIWalkable)
    {
        x = newX;
        y = newY;

        if (tileData)
        {
            state = TileState.Editable;
            mapType = tileData.GetMapType();
            buildSurf = tileData.GetBuildSurface();
            // A tile counts as breakable only when its tile data carries environment object data.
            // CanBreakTile further requires the tile to be editable.
            canBreak = tileData.HasEnvironmentObjData();
            
            // Update Floor Data
            diggableObj = tileData.GetFloorObjectData();
            if (diggableObj)
            {
                digObjID = diggableObj.saveID;
            }
            else
            {
                digObjID = string.Empty;
            }
        }
        else
        {
            // If the ground object is active but we're builing something - make sure we mark this
            if (occupBy == TileOccupiedBy.BuildingObj || !string.IsNullOrEmpty(flatGuid) || !string.IsNullOrEmpty(grObjID))
            {
                // For example, a tile with no tile data but a ground object ID still set becomes
                // TempEditable rather than NonEditable. IsTileEditable still returns false for it,
                // because that check requires exactly Editable.
                state = TileState.TempEditable;
            }
            else
            {
                state = TileState.NonEditable;
            }
            
            buildSurf = BuildSurface.None;
            mapType = TileMapType.None;
            canBreak = false;

            digObjID = string.Empty;
            diggableObj = null;
        }

        // Set in both branches, yet CanAIWalk also demands an empty occupancy, so this flag alone
        // never makes a tile walkable.
        aiWalk = isAIWalkable;
    }

    /// <summary>
    /// An upgrade ID here blocks editing, building and spawning until CheckIfUpgradeUnlocked
    /// receives the same ID.
    /// </summary>
    public void LockTileByUpgrade(string upgradeID)
    {
        lockUpgdID = upgradeID;
    }

    /// <summary>
    /// Marks the tile explored. If a hidden door name is set, occupancy switches to Door with an
    /// empty GUID. SetOccupiedState leaves every other field untouched for Door.
    /// </summary>
    public void DigUpTile()
    {
        explored = true;

        // If there's a hidden door path to table it off until picked by the player
        if (!string.IsNullOrEmpty(hidDoorNm))
        {
            SetOccupiedState(TileOccupiedBy.Door, string.Empty);
        }
    }
    #endregion

    #region Check State Methods
    public bool CanAIWalk()
    {
        // Any occupant, including a Door set by DigUpTile, an Animal or an Enemy, makes the tile
        // unwalkable for AI.
        return (aiWalk && occupBy == TileOccupiedBy.Nothing);
    }

    public bool IsTileEditable()
    {
        // Uses an exact comparison with string.Empty, so a null upgrade ID passed to
        // LockTileByUpgrade also counts as locked.
        return (state == TileState.Editable && occupBy == TileOccupiedBy.Nothing && lockUpgdID == string.Empty);
    }

    /// <summary>
    /// Only the cached references are checked, not the stored IDs. An object known only by its ID
    /// counts once its Get...Data method has cached the reference.
    /// </summary>
    public bool DoesTileHaveSomethingBuilt()
    {
        if (buildObject != null || groundData != null || flatObjData != null)
        {
            return true;
        }

        return false;
    }

    public bool CanBreakTile()
    {
        return (IsTileEditable() && canBreak);
    }

    /// <summary>
    /// Skips the Editable state check, so non-editable floor tiles qualify. Environment objects do
    /// not block an animal spawn here, unlike in CanSpawnAnimalItemOnTile.
    /// </summary>
    public bool CanSpawnAnimalOnTile()
    {
        // To support non-editable tiles that habitants use - we bypass the IsTileEditable
        if ((mapType == TileMapType.Floor || mapType == TileMapType.FloorSolid) && lockUpgdID == string.Empty)
        {
            return (occupBy == TileOccupiedBy.Nothing || occupBy == TileOccupiedBy.EnvironmentObj);
        }

        return false;
    }

    /// <summary>
    /// Needs an editable floor tile with no build surface. An Animal occupant is allowed, so items
    /// can appear under animals.
    /// </summary>
    public bool CanSpawnAnimalItemOnTile()
    {
        if (state == TileState.Editable && buildSurf == BuildSurface.None && lockUpgdID == string.Empty)
        {
            if (mapType == TileMapType.Floor || mapType == TileMapType.FloorSolid)
            {
                return (occupBy == TileOccupiedBy.Nothing || occupBy == TileOccupiedBy.Animal);
            }
        }

        return false;
    }

    /// <summary>
    /// The surface must match exactly and the tile must be unlocked; each layer then has its own
    /// rule. Example: on an editable tile with a flat object but no ground or floor object and no
    /// environment occupant, the Ground layer returns true and ObjectFlat returns false. Object3D
    /// needs occupancy Nothing, so a building blocks it but not the other two layers.
    /// </summary>
    public bool CanBuildOnTile(BuildSurface buildType, BuildLayer buildLayer)
    {
        if (state == TileState.Editable && buildType == buildSurf && lockUpgdID == string.Empty)
        {
            switch (buildLayer)
            {
                case BuildLayer.Object3D:
                    return (occupBy == TileOccupiedBy.Nothing);
                case BuildLayer.Ground:
                    return (grObjID == string.Empty && digObjID == string.Empty && occupBy != TileOccupiedBy.EnvironmentObj);
                case BuildLayer.ObjectFlat:
                    return (flatGuid == string.Empty && digObjID == string.Empty && occupBy != TileOccupiedBy.EnvironmentObj);
                // Any other layer value falls through to false.
                default:
                    break;
            }
        }

        return false;
    }

    public bool DoMapTypesMatch(TileMapType mapType)
    {
        return this.mapType == mapType;
    }

    public bool IsTileUnlockedAndIsOccupied()
    {
        return (occupBy != TileOccupiedBy.Nothing && lockUpgdID == string.Empty);
    }

    /// <summary>
    /// Only the upgrade that locked the tile clears it. Any other ID leaves the lock in place.
    /// </summary>
    public void CheckIfUpgradeUnlocked(string upgradeID)
    {
        if (lockUpgdID == upgradeID)
        {
            // We can build and walk over here!
            lockUpgdID = string.Empty;
        }
    }

    public void AddHiddenDoor(string nameDoor)
    {
        hidDoorNm = nameDoor;
    }
    #endregion

    #region Set Tile Data Methods
    public void SetGroundDataOnTile(ScItemData groundObject)
    {
        groundData = groundObject;
        // The guide is dropped on every change because it tracks the previous ground object.
        // Callers re-attach one through SetGroundObjGuide.
        grObjGuide = null;
        if (groundData == null)
        {
            grObjID = string.Empty;
        }
        else
        {
            grObjID = groundData.saveID;
        } 
    }

    // Ground objects track their quickdraw animators (states)
    public void SetGroundObjGuide(ScSmartGroundGuide guideToSet)
    {
        grObjGuide = guideToSet;
    }

    // Set the current object on this tile to be take as an obstacle
    public void SetWorldObjOnTile(ScMapObjData objDataToSet, string environGuidID)
    {
        // Overwrites occupancy but leaves any building IDs in place; SetOccupiedState with Nothing
        // is what clears them. objDataToSet must not be null, because its saveID is read.
        occupBy = TileOccupiedBy.EnvironmentObj;
        envObjID = objDataToSet.saveID;
        environmentObj = objDataToSet;
        envGuid = environGuidID;
    }

    public void SetBuiltTileStateAndObject(ScItemData objDataToSet, string buildGuidID, WalkDirection facingDirection, int activeAreaLayoutIndex)
    {
        occupBy = TileOccupiedBy.BuildingObj;
        buildObjID = objDataToSet.saveID;
        buildObject = objDataToSet;
        buildGuid = buildGuidID;
        buildDir = facingDirection;
        actAreaIndex = activeAreaLayoutIndex;
    }

    public void SetFlatObjectOnTile(ScItemData flatObjToSet, string flatGuidID, WalkDirection faceDirection)
    {
        flObjID = flatObjToSet.saveID;
        flatObjData = flatObjToSet;
        flatGuid = flatGuidID;
        flObjDir = faceDirection;
    }

    /// <summary>
    /// enemyDataToSet must not be null, because saveID is read after assignment.
    /// </summary>
    public void SetEnemyOnTile(ScEnemyData enemyDataToSet)
    {
        occupBy = TileOccupiedBy.Enemy;
        enemy = enemyDataToSet;
        enemyID = enemy.saveID;
    }

    /// <summary>
    /// Clearing to Nothing wipes environment and building data and resets the area index. Flat,
    /// ground and enemy IDs are left as they are. Other states only replace the matching GUID; Door
    /// and Enemy store nothing.
    /// </summary>
    public void SetOccupiedState(TileOccupiedBy occupiedToSet, string guidInstanceID)
    {
        occupBy = occupiedToSet;

        if (occupBy == TileOccupiedBy.Nothing)
        {
            environmentObj = null;
            envObjID = string.Empty;
            envGuid = string.Empty;
            buildObject = null;
            buildObjID = string.Empty;
            buildGuid = string.Empty;
            actAreaIndex = 0;
        }
        else if (occupBy == TileOccupiedBy.BuildingObj)
        {
            buildGuid = guidInstanceID;
        }
        else if (occupBy == TileOccupiedBy.EnvironmentObj)
        {
            envGuid = guidInstanceID;
        }
    }

    // This can happen in some special cases, such as ground objects modify the state of the flat objects on them.
    public void SetFlatObjectOccupied(string guidInstanceID)
    {
        // An empty GUID removes the flat object entirely. A non-empty GUID replaces only the GUID
        // and keeps the existing ID and data.
        flatGuid = guidInstanceID;

        if (flatGuid == string.Empty)
        {
            flObjID = string.Empty;
            flatObjData = null;
        }
    }

    #endregion

    #region Get Tile Data Methods
    // The 3D large objects in the world
    public string GetSolidObjGuidID()
    {
        // Only buildings and environment objects have a solid GUID. An Enemy, Animal or Door
        // occupant yields an empty string.
        switch (occupBy)
        {
            case TileOccupiedBy.BuildingObj:
                return buildGuid;
            case TileOccupiedBy.EnvironmentObj:
                return envGuid;
            default:
                return string.Empty;
        }
    }

    // Flat rugs and objects (stickers)
    public string GetFlatObjectGuidID()
    {
        return flatGuid;
    }

    // The lowest layer - ground holes, water, etc
    public ScMapObjData GetFloorData()
    {
        // An empty ID means no floor object. Otherwise the reference is fetched once from the map
        // manager and cached, which is how it reappears after load. The other Get...Data methods
        // follow the same pattern.
        if (digObjID == string.Empty)
        {
            return null;
        }

        if (diggableObj == null)
        {
            diggableObj = ScGameManager.Instance.GetMapManager().GetMapObjData(digObjID);
        }

        return diggableObj;
    }

    // Slightly higher - claws, dirt
    public ScItemData GetGroundData()
    {
        if (grObjID == string.Empty)
        {
            return null;
        }

        if (groundData == null)
        {
            // Ground and flat objects and buildings resolve through the item database; floor and
            // environment objects resolve through the map manager.
            groundData = ScItemDatabase.Instance.GetItemData(grObjID);
        }

        return groundData;
    }

    public ScMapObjData GetEnvironObjData()
    {
        if (envObjID == string.Empty)
        {
            return null;
        }

        if (environmentObj == null)
        {
            environmentObj = ScGameManager.Instance.GetMapManager().GetMapObjData(envObjID);
        }

        return environmentObj;
    }

    public ScItemData GetBuildingData()
    {
        if (buildObjID == string.Empty)
        {
            return null;
        }

        if (buildObject == null)
        {
            buildObject = ScItemDatabase.Instance.GetItemData(buildObjID);
        }

        return buildObject;
    }

    public ScItemData GetFlatObjData()
    {
        if (flObjID == string.Empty)
        {
            return null;
        }

        if (flatObjData == null)
        {
            flatObjData = ScItemDatabase.Instance.GetItemData(flObjID);
        }

        return flatObjData;
    }

    public ScEnemyData GetEnemyData()
    {
        if (enemyID == string.Empty)
        {
            return null;
        }

        if (enemy == null)
        {
            // Enemies resolve through the enemy manager. The cache survives
            // SetOccupiedState(Nothing) because enemyID is not cleared there.
            enemy = ScGameManager.Instance.GetEnemyManager().GetEnemyData(enemyID);
        }

        return enemy;
    }
    #endregion

    /// <summary>
    /// The live ground object is not saved and must be tracked again after load for
    /// GroundObjectDirty to do anything.
    /// </summary>
    public void TrackGroundObject(ScGroundObjs activeGroundObject)
    {
        groundObj = activeGroundObject;
    }

    public void UntrackGroundOject()
    {
        groundObj = null;
    }

    public void GroundObjectDirty()
    {
        // Does nothing while no ground object is tracked, for example after UntrackGroundOject.
        if (groundObj != null)
        {
            groundObj.ProcessSmartTile(false);
        }
    }
}
