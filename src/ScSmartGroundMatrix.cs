/*
 * Neighbor pattern types for smart ground tiles. A rule pairs an eight-slot matrix with a guide,
 * and the guide gives a sprite index and a horizontal flip flag. The matrix reads its slots by
 * WalkDirectionDiag value, so the neighbor array passed to RuleMatch must use the same index
 * order.
 */
using UnityEngine;

[System.Serializable]
public class ScSmartGroundRule
{
    [SerializeField] public string ruleDescription = null;
    [SerializeField] ScSmartGroundGuide smartTileGuide = null;
    [SerializeField] ScSmartGroundMatrix smartTileMatrix = null;

    public ScSmartGroundGuide GetSmartTileGuide()
    {
        return smartTileGuide;
    }

    public bool RuleMatch(SmartTileSlot[] neighbors)
    {
        // Checks every entry of the given array against the matrix slot at the same index; one
        // mismatch rejects the rule.
        for(int i = 0; i < neighbors.Length; ++i)
        {
            if(NeighborMatch(smartTileMatrix.GetTileSlot(i), neighbors[i]) == false)
            {
                return false;
            }
        }
        return true;
    }

    public bool NeighborMatch(SmartTileSlot thisSlot, SmartTileSlot neighborSlot)
    {
        // A rule slot of EITHER accepts any neighbor state; any other value must equal the
        // neighbor exactly.
        if(thisSlot == SmartTileSlot.EITHER || thisSlot == neighborSlot)
        {
            return true;
        }
        return false;
    }
}

[System.Serializable]
public class ScSmartGroundGuide
{
    [SerializeField] int spriteIndex = 0;
    [SerializeField] bool flipX;

    public int GetSpriteIndex()
    {
        return spriteIndex;
    }

    public bool GetFlipX()
    {
        return flipX;
    }
}

[System.Serializable]
public class ScSmartGroundMatrix
{
    [SerializeField] SmartTileSlot leftNeighbor;
    [SerializeField] SmartTileSlot downNeighbor;
    [SerializeField] SmartTileSlot rightNeighbor;
    [SerializeField] SmartTileSlot upNeighbor;
    [SerializeField] SmartTileSlot downLeftNeighbor;
    [SerializeField] SmartTileSlot upLeftNeighbor;
    [SerializeField] SmartTileSlot downRightNeighbor;
    [SerializeField] SmartTileSlot upRightNeighbor;

    public SmartTileSlot GetTileSlot(int index)
    {
        switch (index)
        {
            case (int)WalkDirectionDiag.DownLeft:
                return downLeftNeighbor;
            case (int)WalkDirectionDiag.Left:
                return leftNeighbor;
            case (int)WalkDirectionDiag.UpLeft:
                return upLeftNeighbor;
            case (int)WalkDirectionDiag.Down:
                return downNeighbor;

            case (int)WalkDirectionDiag.Up:
                return upNeighbor;
            case (int)WalkDirectionDiag.DownRight:
                return downRightNeighbor;
            case (int)WalkDirectionDiag.Right:
                return rightNeighbor;
            case (int)WalkDirectionDiag.UpRight:
                return upRightNeighbor;

            // Indexes outside the eight directions log a warning and fall back to the down-left
            // slot.
            default:
                Debug.LogWarning("K: Request more neighbors than we have set up: " + index.ToString());
                return downLeftNeighbor;
        }
    }
}
