/*
 * Sets which travel buttons the location list tab offers, and the shuttle departure pad, from the
 * category of the current scene. SetUpLocationOptions reads the current location save and, unless
 * that location is the ship itself, shows the base camp, return-to-ship and checkpoint buttons for
 * that category and tells the away-ship window where the shuttle departs. GetFirstSelectionTab
 * then focuses the first visible button.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScWndAwayShipTabList : ScWindowBhvrTab
{
    [SerializeField] private ScWndAwayShip wndAway;
    [SerializeField] private ScSelectableUI baseCampBtn;
    [SerializeField] private TextMeshProUGUI baseCampText;
    [SerializeField] private ScSelectableUI returnShipBtn;
    [SerializeField] private ScSelectableUI checkpointsBtn;

    private ScLocationSave locationSave;
    private SceneCategory sceneType;

    private ScLocationManager locManager;
    private ScSceneManager sceneManager;

    public override void SetUpTabWindow()
    {
        locManager = ScGameManager.Instance.GetLocationManager();
        sceneManager = ScGameManager.Instance.GetSceneManager();
        base.SetUpTabWindow();
    }

    public override ScSelectableUI GetFirstSelectionTab()
    {
        // Priority is return-to-ship, then base camp, then checkpoints, so on an explore planet,
        // where all three show, focus starts on returning to the ship.
        if (returnShipBtn.gameObject.activeSelf)
        {
            return returnShipBtn;
        }
        else if (baseCampBtn.gameObject.activeSelf)
        {
            return baseCampBtn;
        }
        else if (checkpointsBtn.gameObject.activeSelf)
        {
            return checkpointsBtn;
        }

        return defaultFirstSelect;
    }

    public void SetUpLocationOptions()
    {
        locationSave = locManager.GetCurLocationSave();

        // When the current location is the ship itself nothing is changed, so the buttons and
        // departure pad keep their last state.
        if (locationSave.locationData.GetLocation() != Location.Ship)
        {
            string curScene = sceneManager.GetActiveSceneName();
            baseCampText.text = locationSave.GetTownName();
            sceneType = ScGameManager.Instance.GetSceneController().GetSceneType();

            // On the ship the base camp is offered but not the return, and on a story planet the
            // reverse. Checkpoints appear in those two cases only when CanExplore holds, and
            // always during exploration. Other categories change nothing.
            switch (sceneType)
            {
                case SceneCategory.onShip:
                    wndAway.SetShuttleDepartureShip();
                    baseCampBtn.gameObject.SetActive(true);
                    checkpointsBtn.gameObject.SetActive(locationSave.CanExplore());
                    returnShipBtn.gameObject.SetActive(false);
                    break;
                case SceneCategory.storyPlanet:
                    wndAway.SetShuttleDepartureBaseCamp();
                    returnShipBtn.gameObject.SetActive(true);
                    checkpointsBtn.gameObject.SetActive(locationSave.CanExplore());
                    baseCampBtn.gameObject.SetActive(false);
                    break;
                case SceneCategory.explorePlanet:
                    wndAway.SetShuttleDepartureExplore();
                    baseCampBtn.gameObject.SetActive(true);
                    returnShipBtn.gameObject.SetActive(true);
                    checkpointsBtn.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }
        }
    }
}
