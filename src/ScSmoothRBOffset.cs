/*
 * Same smoothing, with the sort height shifted by forcedOffset: y = 2 with an offset of 0.5 gives
 * -250.
 */
using UnityEngine;

public class ScSmoothRBOffset : ScSmoothRB
{
    [SerializeField] float forcedOffset;

    protected override  void ApplyOffset()
    {
        bodyToOffset.position = renderPos;
        sortGroup.sortingOrder = Mathf.RoundToInt((sortTransform.position.y+forcedOffset) * 100) * -1;
    }
}
