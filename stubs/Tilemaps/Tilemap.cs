// Stand-in for UnityEngine.Tilemaps (Unity engine): Tilemap keeps its tiles by cell with real bounds and cell/world conversion, TileBase and Tile hold their data; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    public abstract class TileBase : ScriptableObject { }

    public class Tile : TileBase
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
    }

    public class Tilemap : Behaviour
    {
        // The tiles live in a store owned by this tilemap: an instantiated copy gets its own copy of them.
        class TileStore
        {
            internal Tilemap owner;
            internal Dictionary<Vector3Int, TileBase> tiles;
        }
        TileStore store;
        Dictionary<Vector3Int, TileBase> Tiles
        {
            get
            {
                if (store == null || !ReferenceEquals(store.owner, this))
                    store = new TileStore { owner = this, tiles = store == null ? new Dictionary<Vector3Int, TileBase>() : new Dictionary<Vector3Int, TileBase>(store.tiles) };
                return store.tiles;
            }
        }

        public Vector3 cellSize { get; set; } = new Vector3(1f, 1f, 0f);
        public Vector3Int origin { get; set; }
        public Vector3Int size { get; set; }
        public BoundsInt cellBounds => new BoundsInt(origin, size);

        public TileBase GetTile(Vector3Int position) => Tiles.TryGetValue(position, out var t) ? t : null;
        public T GetTile<T>(Vector3Int position) where T : TileBase => GetTile(position) as T;
        public bool HasTile(Vector3Int position) => Tiles.ContainsKey(position);

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null) { Tiles.Remove(position); return; }
            Tiles[position] = tile;
            // the bounds grow to hold the new cell
            if (size.x == 0 || size.y == 0 || size.z == 0) { origin = position; size = Vector3Int.one; return; }
            var min = Min(origin, position);
            var max = Max(origin + size, position + Vector3Int.one);
            origin = min; size = max - min;
        }

        public void ClearAllTiles() { Tiles.Clear(); origin = Vector3Int.zero; size = Vector3Int.zero; }

        public TileBase[] GetTilesBlock(BoundsInt bounds)
        {
            var result = new List<TileBase>();
            foreach (var p in bounds.allPositionsWithin) result.Add(GetTile(p));
            return result.ToArray();
        }

        // Shrinks the bounds to the cells that hold a tile.
        public void CompressBounds()
        {
            if (Tiles.Count == 0) { origin = Vector3Int.zero; size = Vector3Int.zero; return; }
            bool first = true; Vector3Int min = default, max = default;
            foreach (var p in Tiles.Keys)
            {
                if (first) { min = p; max = p; first = false; }
                else { min = Min(min, p); max = Max(max, p); }
            }
            origin = min; size = max + Vector3Int.one - min;
        }

        static Vector3Int Min(Vector3Int a, Vector3Int b) => new Vector3Int(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Min(a.z, b.z));
        static Vector3Int Max(Vector3Int a, Vector3Int b) => new Vector3Int(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), Mathf.Max(a.z, b.z));

        public void RefreshAllTiles() { }

        /// <summary>
        /// Only the transform's position and cellSize are used here, and z is always 0. With the
        /// tilemap at the origin and 1x1 cells, the world point (-0.5, 2.3) gives cell (-1, 2), and
        /// CellToWorld below reverses this the same way. Unity converts through the tilemap's Grid,
        /// where rotation, scale, cell gap and cell layout also apply.
        /// </summary>
        public Vector3Int WorldToCell(Vector3 worldPosition)
        {
            var local = worldPosition - transform.position;
            return new Vector3Int(Mathf.FloorToInt(local.x / cellSize.x), Mathf.FloorToInt(local.y / cellSize.y), 0);
        }

        public Vector3 CellToWorld(Vector3Int cellPosition) =>
            transform.position + new Vector3(cellPosition.x * cellSize.x, cellPosition.y * cellSize.y, 0f);
    }
}
