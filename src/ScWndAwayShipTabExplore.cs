/*
 * Builds and refreshes the explore tab's checkpoint boxes from the current location's save. Boxes
 * are pooled: SetUpExploreCheckpoints adds prefab clones until there is one per checkpoint index
 * and never removes any, so later calls reuse them and hide the surplus. Each box is then shown as
 * unlocked, locked or hidden by comparing its level index with the explore ceiling and the highest
 * level reached.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScWndAwayShipTabExplore : ScWindowBhvrTab
{
    [SerializeField] private ScWndAwayShip wndAway;
    [SerializeField] private GameObject checkpointBoxPrefab;
    [SerializeField] private Transform checkpointBoxParent;

    private List<ScWndAwayShipCheckpoint> checkpointBoxes = new List<ScWndAwayShipCheckpoint>();

    public override void SetUpTabWindow()
    {
        base.SetUpTabWindow();
    }

    /// <summary>
    /// Returns the first pooled box whenever one exists, otherwise the tab default.
    /// </summary>
    public override ScSelectableUI GetFirstSelectionTab()
    {
        if (checkpointBoxes.Count > 0)
        {
            return checkpointBoxes[0];
        }

        return defaultFirstSelect;
    }

    public void SetUpExploreCheckpoints(ScLocationSave locationSave, int curExploreIndex)
    {
        List<int> checkpointIndexList = locationSave.locationData.GetCheckptIndexList();
        int highestLv = locationSave.GetHighestLevelReached();
        int exploreCeil = locationSave.GetExploreCeiling();

        while (checkpointIndexList.Count > checkpointBoxes.Count)
        {
            CreateCheckpointBox();
        }
        // Example: indexes [0, 3, 6] with highest level 3 and ceiling 5 give 0 and 3 unlocked and
        // 6 hidden; with highest level 2 the box for 3 is locked instead. A box whose index equals
        // curExploreIndex is unlocked but disabled.
        for (int i=0; i<checkpointBoxes.Count; ++i)
        {
            if (checkpointIndexList.Count > i) // There is a checkpoint for this box
            {
                checkpointBoxes[i].SetUpHiddenCheckpoint();
                if (checkpointIndexList[i] <= exploreCeil) // Destination is not above explore ceiling
                {
                    if (checkpointIndexList[i] <= highestLv) // Highest level is equal or higher than this
                    {
                        ScPlanetLevel planet = locationSave.locationData.GetPlanetLevel(checkpointIndexList[i]);
                        checkpointBoxes[i].SetUpUnlockedCheckpoint(checkpointIndexList[i], planet.GetCheckPointName(), curExploreIndex);
                    }
                    else // Level is locked
                    {
                        checkpointBoxes[i].SetUpLockedCheckpoint();
                    }
                }
                else // Higher than explore ceiling
                {
                    checkpointBoxes[i].SetUpHiddenCheckpoint();
                }
            }
            else // Hide checkpoint box
            {
                checkpointBoxes[i].SetUpHiddenCheckpoint();
            }
        }
    }

    public void CreateCheckpointBox()
    {
        // Instantiate prefab
        GameObject checkpointBoxClone = Instantiate(checkpointBoxPrefab);
        // Passing false keeps the prefab's local layout under the parent instead of preserving its
        // world position.
        checkpointBoxClone.transform.SetParent(checkpointBoxParent, false);
        ScWndAwayShipCheckpoint checkpointBox = checkpointBoxClone.GetComponent<ScWndAwayShipCheckpoint>();
        checkpointBox.NewCheckpointBox(wndAway);

        checkpointBoxes.Add(checkpointBox);
    }
}
