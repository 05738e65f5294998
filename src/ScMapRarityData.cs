/*
 * Holds a rarity chance and, for each tile map type, a list of rare map objects. GetRareArray
 * hands out the list for a type in shuffled order.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

[CreateAssetMenu(menuName = "STA/Level/Create New Rarity Map")]
public class ScMapRarityData : ScriptableObject
{
    [SerializeField] private float rarityChance = 0;
    [SerializeField] private ScMapObjData[] digRare = null;
    [SerializeField] private ScMapObjData[] smoothRare = null;
    [SerializeField] private ScMapObjData[] roughRare = null;
    [SerializeField] private ScMapObjData[] grassRare = null;
    [SerializeField] private ScMapObjData[] waterRare = null;
    [SerializeField] private ScMapObjData[] floorRare = null;
    [SerializeField] private ScMapObjData[] floorSolidRare = null;

    public float GetRarityChance()
    {
        return rarityChance;
    }

    public ScMapObjData[] GetRareArray(TileMapType mapTileType)
    {
        // A type with no case here returns null. A type whose list is unassigned also returns
        // null, because ShuffleArray passes null through.
        switch (mapTileType)
        {
            case TileMapType.Dig:
                return ShuffleArray(digRare);
            case TileMapType.Smooth:
                return ShuffleArray(smoothRare);
            case TileMapType.Rough:
                return ShuffleArray(roughRare);
            case TileMapType.Grass:
                return ShuffleArray(grassRare);
            case TileMapType.Water:
                return ShuffleArray(waterRare);
            case TileMapType.Floor:
                return ShuffleArray(floorRare);
            case TileMapType.FloorSolid:
                return ShuffleArray(floorSolidRare);
            default:
                return null;
        }
    }

    #region Array Methods
    public ScMapObjData[] ShuffleArray(ScMapObjData[] arrayToShuffle)
    {
        // Shuffles the passed array in place and returns that same array, so the asset's
        // serialized list order changes on every call. Random.Range with integers excludes its
        // upper bound. For three items, i=2 swaps with index 0 or 1, and i=1 swaps with index 0.
        ScMapObjData[] array = arrayToShuffle;

        if (array != null)
        {
            for (var i = array.Length - 1; i > 0; i--)
            {
                var r = Random.Range(0, i);
                var tmp = array[i];
                array[i] = array[r];
                array[r] = tmp;
            }
        }

        return array;
    }
    #endregion
}
