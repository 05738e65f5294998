/*
 * Swaps a target board's sprite to match the active board type. SetUpTargetBoardElement looks
 * through the serialized pieces and uses the first one whose type matches.
 */
using UnityEngine;

public class ScMicrobeTargetBoard : MonoBehaviour
{
    [SerializeField] private SpriteRenderer targetPiece;
    [SerializeField] private ScMicrobeTargetBoardPiece[] boardPieces;


    public void SetUpTargetBoardElement(MicrobeTargetBoard activeBoard)
    {
        for (int i = 0; i < boardPieces.Length; i++)
        {
            // With no match, the current sprite stays. Later pieces that repeat a type are never
            // used.
            if (boardPieces[i].GetBoardType() == activeBoard)
            {
                targetPiece.sprite = boardPieces[i].GetReplacementPiece();
                break;
            }
        }
    }


}

[System.Serializable]
public class ScMicrobeTargetBoardPiece
{
    [SerializeField] private MicrobeTargetBoard boardType;
    [SerializeField] private Sprite replacementPiece;

    public MicrobeTargetBoard GetBoardType()
    {
        return boardType;
    }

    public Sprite GetReplacementPiece()
    {
        return replacementPiece;
    }

}
