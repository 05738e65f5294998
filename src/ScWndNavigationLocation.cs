/*
 * One location entry on the navigation map, bound to a serialized location data asset.
 * UpdateLocationDetails fetches this entry's save and shows the "you are here" icon only on an
 * exact match with the current location. It then tells the planet button whether to treat the
 * entry as current. For the button, greyPlanet and utopia count as current for each other.
 */
using UnityEngine;
using UI;

public class ScWndNavigationLocation : MonoBehaviour
{
    [SerializeField] private ScLocationData locationData;

    [SerializeField] private ScWndNavigationPlanet planetBtn;

    ScLocationManager locManager;
    ScLocationSave locationSave;
    bool isCurLocation;

    [SerializeField] private GameObject youAreHereIcon;

    public void SetUpLocationGroup()
    {
        locManager = ScGameManager.Instance.GetLocationManager();
    }

    public ScWndNavigationPlanet GetCurrentPlanetButton()
    {
        if (isCurLocation)
        {
            return planetBtn;
        }
        // Null for entries that are not current, so a caller can find the current entry's button.
        return null;
    }

    public void UpdateLocationDetails(ScLocationData curLocation)
    {
        locationSave = locManager.GetLocationSave(locationData);
        isCurLocation = curLocation == locationData;
        youAreHereIcon.SetActive(isCurLocation);
        // E.g. current greyPlanet and this entry utopia: the icon stays off, but isCurLocation
        // becomes true, so this entry's button counts as current.
        switch (curLocation.GetLocation())
        {
            case Location.greyPlanet:
                if (locationData.GetLocation() == Location.utopia)
                {
                    isCurLocation = true;
                }
                break;
            case Location.utopia:
                if (locationData.GetLocation() == Location.greyPlanet)
                {
                    isCurLocation = true;
                }
                break;
        }
        planetBtn.UpdatePlanetStatus(isCurLocation, locationSave);
    }
}
