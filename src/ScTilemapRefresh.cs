/*
 * Applies the chosen wall or floor texture to every tile of one tilemap. Start registers with the
 * map manager, fetches the saved texture choice for its area, and then sets each tile's index and
 * refreshes the map. UpdateCustomTilemap rereads the save after a change. IsTilemapMatch tells
 * whether this map belongs to a given area and part.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class ScTilemapRefresh : MonoBehaviour
{
	[SerializeField] CustomParts tileType;
	[SerializeField] ScCustomTilemapData tilemapData;

	Tilemap tilemap;

	// manager
	ScMapManager mapManager;
	ScCustomTilemapSave tilemapSave;

	ScItemDataCustomize tilemapTexture;
	int tileIndex;
	bool registeredTiles;

	private void OnDisable()
	{
		if (registeredTiles)
			mapManager.UnregisterCustomTilemap(this);
	}

	// Start is called before the first frame update
	void Start()
    {
		tilemap = GetComponent<Tilemap>();
		if (tilemap != null)
			tilemap.CompressBounds();

		mapManager = ScGameManager.Instance.GetMapManager();
		mapManager.RegisterCustomTilemap(this);
		registeredTiles = true;

		tilemapSave = mapManager.GetCustomTilemapSave(tilemapData);
		UpdateCustomTilemap();
	}

	public void UpdateCustomTilemap()
    {
		switch (tileType)
		{
			case CustomParts.WallTexture:
				tilemapTexture = tilemapSave.wallTextureData;
				break;
			case CustomParts.FloorTexture:
				tilemapTexture = tilemapSave.floorTextureData;
				break;
		}

		tileIndex = tilemapTexture.GetTileIndex();

		RefreshMap();
	}

	public void RefreshMap()
    {
		if (tilemap != null)
        {
			BoundsInt tileMapBounds = tilemap.cellBounds;
			// Empty cells come back null and are skipped; each other tile is expected to be an
			// ScTileCustomizable.
			TileBase[] tiles = tilemap.GetTilesBlock(tileMapBounds);
			for (int i = 0; i < tiles.Length; ++i)
            {
				if (tiles[i] != null)
				{
					((ScTileCustomizable)(object)tiles[i]).SetCustomTileIndex(tileIndex);
				}
            }

			// Makes the tiles redraw with the new index.
			tilemap.RefreshAllTiles();
		}
	}

	public bool IsTilemapMatch(ScCustomTilemapData tilemapDataChange, CustomParts tileSet)
    {
		return tilemapDataChange == tilemapData && tileSet == tileType;
    }
}
