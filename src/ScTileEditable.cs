/*
 * Carries per-tile data for map building and generation. This includes the map type, the build
 * surface, the object found when the floor is dug, and four level-indexed lists of environment
 * objects. Environment lists are handed out as freshly shuffled copies. The asset's own order
 * never changes, and each request can come back in a different order.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// A tile of a map's editable tilemap: what the player can build on it, what can be dug up from it,
/// and the environment objects that the map generator can spawn on it by level (1 to 4).
/// </summary>
[CreateAssetMenu(menuName = "STA/Level/Create New Editable Tile")]
public class ScTileEditable : Tile
{
    [SerializeField] private TileMapType mapType = TileMapType.None;
    [SerializeField] private BuildSurface buildSurface = BuildSurface.None;

    [Header("Found when the floor is dug")]
    [SerializeField] private ScMapObjData floorObjectData = null;

    [Header("Environment objects by level")]
    [SerializeField] private ScMapObjData[] environObjsLvOne = null;
    [SerializeField] private ScMapObjData[] environObjsLvTwo = null;
    [SerializeField] private ScMapObjData[] environObjsLvThree = null;
    [SerializeField] private ScMapObjData[] environObjsLvFour = null;

    public TileMapType GetMapType()
    {
        return mapType;
    }

    public BuildSurface GetBuildSurface()
    {
        return buildSurface;
    }

    public bool IsFloorType()
    {
        // Floor and FloorSolid both count as floor. Every other map type, including None, does
        // not.
        return mapType == TileMapType.Floor || mapType == TileMapType.FloorSolid;
    }

    public ScMapObjData GetFloorObjectData()
    {
        return floorObjectData;
    }

    public bool HasEnvironmentObjData()
    {
        // True if any one of the four level lists is assigned and non-empty.
        return HasObjs(environObjsLvOne) || HasObjs(environObjsLvTwo) || HasObjs(environObjsLvThree) || HasObjs(environObjsLvFour);
    }

    public ScMapObjData[] GetEnvironObjData(int level)
    {
        // Levels outside 1 to 4 return null. A valid level whose list is unassigned also gives
        // null.
        switch (level)
        {
            case 1:
                return ShuffleArray(environObjsLvOne);
            case 2:
                return ShuffleArray(environObjsLvTwo);
            case 3:
                return ShuffleArray(environObjsLvThree);
            case 4:
                return ShuffleArray(environObjsLvFour);
            default:
                return null;
        }
    }

    private bool HasObjs(ScMapObjData[] objs)
    {
        return objs != null && objs.Length > 0;
    }

    #region Array Methods
    public ScMapObjData[] ShuffleArray(ScMapObjData[] arrayToShuffle)
    {
        // Clone makes a shallow copy. The entries are shared with the asset, but reordering the
        // copy leaves the serialized list untouched.
        ScMapObjData[] array = arrayToShuffle == null ? null : (ScMapObjData[])arrayToShuffle.Clone();

        if (array != null)
        {
            // This walks back from the last index, swapping each entry with a random one at or
            // below it. The int form of Random.Range excludes its upper bound, so r runs from 0 to
            // i and an entry may stay in place. For three entries, i = 2 picks r in 0..2, then i =
            // 1 picks r in 0..1.
            for (var i = array.Length - 1; i > 0; i--)
            {
                var r = Random.Range(0, i + 1);
                var tmp = array[i];
                array[i] = array[r];
                array[r] = tmp;
            }
        }

        return array;
    }
    #endregion
}
