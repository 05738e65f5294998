/*
 * Places a fixed pool of guide boxes at the given local positions and shows one box per position,
 * hiding the others; every box is hidden once in Awake.
 */
using UnityEngine;

public class ScHoverBoxGuide : MonoBehaviour
{
    [SerializeField] GameObject[] guideBoxes;

    private bool boxesOn = true;

    private void Awake()
    {
        TurnOffGuideBoxes();
    }

    public void TurnOnGuideBoxes(Vector3[] hotSquares)
    {
        // hotSquares may hold no more entries than guideBoxes, or this indexing goes out of range.
        for (int index = 0; index < hotSquares.Length; index++)
        {
            guideBoxes[index].transform.localPosition = hotSquares[index];
        }

        for (int index = 0; index < guideBoxes.Length; index++)
        {
            guideBoxes[index].SetActive(index < hotSquares.Length);
        }

        boxesOn = true;
    }

    public void TurnOffGuideBoxes()
    {
        if (boxesOn)
        {
            for (int index = 0; index < guideBoxes.Length; index++)
            {
                guideBoxes[index].SetActive(false);
            }
        }
    }

}
