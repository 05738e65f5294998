/*
 * Shows and hides a set of tile guide boxes for tool use. TurnOnGuideRange lets each box decide
 * from its own minimum size whether to show. The single-tile versions act on element 1 only, so
 * the array needs at least two boxes. Turning boxes off can make watered boxes play a water effect
 * instead of hiding. GetActiveGuidePositions reports where the visible boxes are.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScToolGuide : MonoBehaviour
{
    [SerializeField] ScToolGuideBox[] allGuideBoxes;

    #region Setup
    public void Awake()
    {
        for (int i = 0; i < allGuideBoxes.Length; i++)
        {
            // Tools.None hides every box at start with no effect.
            allGuideBoxes[i].TurnOffBox(Tools.None, false);
        }
    }

    public void TurnOnGuideSingle()
    {
        // Element 1 is used as the one-tile box. At 1 by 1 its sprite is hidden.
        allGuideBoxes[1].TurnOnBoxIfInRange(1, 1);  // no range
    }

    public void TurnOnGuideRange(int width, int height)
    {
        for (int i = 0; i < allGuideBoxes.Length; i++)
        {
            allGuideBoxes[i].TurnOnBoxIfInRange(width, height);
        }
    }
    #endregion

    #region Data
    public void TurnOffGuideSingle(Tools toolVFX, int waterCounter)
    {
        allGuideBoxes[1].TurnOffBox(toolVFX, waterCounter > 0);
    }
    public void TurnOffGuideRange(Tools toolVFX, int waterCounter)
    {
        // Sets how many active boxes count as watered. For example, with a counter of 2 and boxes
        // 0, 1 and 3 active, a watering pack plays water on boxes 0 and 1 and hides box 3.
        int counter = waterCounter;

        for (int i = 0; i < allGuideBoxes.Length; i++)
        {
            if (allGuideBoxes[i].IsBoxActive())
            {
                allGuideBoxes[i].TurnOffBox(toolVFX, counter > 0);

                counter--;
            }
        }
    }
    #endregion

    #region Utilities
    public List<Vector3> GetActiveGuidePositions()
    {
        List<Vector3> tempList = new List<Vector3>();
        // Boxes playing the water effect stay active, so they are still included. Positions are in
        // array order.
        for (int i = 0; i < allGuideBoxes.Length; i++)
        {
            if (allGuideBoxes[i].IsBoxActive())
            {
                tempList.Add(allGuideBoxes[i].transform.position);
            }
        }

        return tempList;
    }
    #endregion
}
