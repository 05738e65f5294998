using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// A wall or floor tile whose look follows the texture the player picked: one sprite per texture tile index.
/// ScTilemapRefresh sets the index, then refreshes the tilemap so it draws the new sprite.
/// </summary>
[CreateAssetMenu(menuName = "STA/Customization/Create New Customizable Tile")]
public class ScTileCustomizable : Tile
{
    [SerializeField] private Sprite[] customSprites = null;

    public void SetCustomTileIndex(int tileIndex)
    {
        // tileIndex must be within customSprites, or this throws. Only the sprite changes here;
        // the tilemap must be refreshed before the new sprite is drawn.
        sprite = customSprites[tileIndex];
    }
}
