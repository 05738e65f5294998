using UnityEngine;
using UnityEngine.UI;
using TMPro;

//   This is for the top center explore hud, only when enabled will be seen on screen when in a planet.

public class ScHudExplore : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI currentLevel;
    [SerializeField] private TextMeshProUGUI lastLevel;
    private ScLocationManager locationManager;

    /// <summary>
    /// Shown only in explore planet scenes and hidden for every other scene category. The location
    /// manager is fetched on first use and then reused.
    /// </summary>
    public void UpdateHudExploreIcon(SceneCategory sceneType)
    {
        if(sceneType == SceneCategory.explorePlanet)
        {
            //Get location manager and update display.
            if (locationManager == null)
            {
                locationManager = ScGameManager.Instance.GetLocationManager();
            }

            ScLocationSave locationSave = locationManager.GetCurLocationSave();
            // Map levels are zero based, so level 0 shows as "1". The ceiling uses the same
            // offset.
            currentLevel.text = (locationManager.GetCurrentPlanetMapLevel() + 1).ToString();
            lastLevel.text = (locationSave.GetExploreCeiling() + 1).ToString();

            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void WindowOpenAnimationFinished()
    {
    }
}
