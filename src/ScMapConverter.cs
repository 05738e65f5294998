/*
 * Resizes and shifts a saved tile grid so that it starts at a new grid coordinate with the given
 * size. Old tiles that overlap are reused and fresh ones are created elsewhere, then the grid, its
 * start and the relinked tiles are written back to the save.
 */
using UnityEngine;

public class ScMapConverter : MonoBehaviour
{
    private ScMapTileSave[][] newMap;

    public void ConvertMap(ScMapSave mapSave, int newXStart, int newYStart, int columns, int rows)
    {
        int differenceX = newXStart - mapSave.GetGridXStart();
        int differenceY = newYStart - mapSave.GetGridYStart();

        // Make a grid as wide as the new map and as high
        ScMapTileSave[][] origMap = mapSave.GetAllTiles();

        SetUpNewMapArray(columns, rows);

        for (int i = 0; i < newMap.Length; i++)
        {
            for (int j = 0; j < newMap[i].Length; j++)
            {
                // Old start 0 and new start -2 give an offset of -2, so new columns 0 and 1 fall
                // outside the old grid and get new tiles, while column 2 reuses old column 0.
                int origX = i + differenceX;
                int origY = j + differenceY;

                // Conversion of the original map
                if ((origX > -1) && (origX < origMap.Length) && (origY > -1) && (origY < origMap[0].Length))
                {
                    newMap[i][j] = origMap[origX][origY];
                }
                // Adds any new spots to create an expansion of the map.
                else
                {
                    newMap[i][j] = new ScMapTileSave(i, j);
                }
            }
        }

        mapSave.SaveAllTilesMap(newMap);
        mapSave.SetGridStartingCoord(newXStart, newYStart);
        mapSave.RelinkMapTileSaves();
    }

    protected void SetUpNewMapArray(int columns, int rows)
    {
        newMap = new ScMapTileSave[columns][];
        for (int i = 0; i < newMap.Length; i++)
        {
            newMap[i] = new ScMapTileSave[rows];
        }
    }
}
