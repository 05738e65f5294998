/*
 * Saved wall and floor texture choice for one tilemap area, stored as save IDs, with
 * non-serialized asset references resolved through the custom directory. A new save starts from
 * the area's default textures. After loading, LinkCustomTileData must run before the references
 * are read.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

[System.Serializable]
public class ScCustomTilemapSave
{
	string tileAreaID;
	string floorTexItemID;
	string wallTextItemID;

	# region Data
	[NonSerialized] public ScItemDataCustomize wallTextureData;
	[NonSerialized] public ScItemDataCustomize floorTextureData;
	[NonSerialized] public ScCustomTilemapData tileAreaData;

	# endregion

	[JsonConstructor]
	ScCustomTilemapSave()
    {

    }

	public ScCustomTilemapSave (ScCustomTilemapData customTileAreaData, ScCustomDirectoryData customDirectory)
    {
		tileAreaID = customTileAreaData.saveID;
		wallTextItemID = customTileAreaData.defaultWallTexture.saveID;
		floorTexItemID = customTileAreaData.defaultFloorTexture.saveID;
		LinkCustomTileData(customDirectory);
	}

	public void LinkCustomTileData(ScCustomDirectoryData customDirectory)
    {
		tileAreaData = customDirectory.GetCustomTilemapData(tileAreaID);
		wallTextureData = customDirectory.GetTileTextureData(CustomParts.WallTexture, wallTextItemID);
		floorTextureData = customDirectory.GetTileTextureData(CustomParts.FloorTexture, floorTexItemID);
    }

    /// <summary>
    /// Updates the ID and the reference together so the saved choice matches the live texture; any
    /// other part type is ignored.
    /// </summary>
    public void SetTileTexture(CustomParts textureType, ScItemDataCustomize tileTextureData)
    {
        switch (textureType)
        {
            case CustomParts.WallTexture:
                wallTextItemID = tileTextureData.saveID;
                wallTextureData = tileTextureData;
                break;
            case CustomParts.FloorTexture:
                floorTexItemID = tileTextureData.saveID;
                floorTextureData = tileTextureData;
                break;
        }
    }
}
