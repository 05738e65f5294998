/*
 * Fills a location tooltip from a location save: name, description, explore levels, then either
 * travel cost or a current-location marker, plus resource hints. It then reveals the body through
 * SetNewContent. The location data is kept in currentLoc so a later turn-off request can be
 * matched by save ID rather than by text. currentLoc is null until setup has run once.
 */
using UnityEngine;
using TMPro;

public class ScTooltipLocation : ScTooltip
{
    [SerializeField] private TextMeshProUGUI locationNameText;
    [SerializeField] private TextMeshProUGUI locationDescripText;
    [SerializeField] private TextMeshProUGUI locationExploreHighest;
    [SerializeField] private TextMeshProUGUI locationExploreCeiling;
    [SerializeField] private TextMeshProUGUI travelDaysText;
    [SerializeField] private TextMeshProUGUI fuelDaysText;
    [SerializeField] private GameObject travelDetailsBox;
    [SerializeField] private GameObject currentLocationText;
    [SerializeField] private ScItemBoxResourceHint[] resourceBoxes;
    private const string UNKNOWN_TEXT = "-";
    private ScLocationData currentLoc;

    public void SetUpTooltipLocation(ScLocationSave locationSave, bool currentLocation)
    {
        currentLoc = locationSave.locationData;
        locationNameText.text = locationSave.GetLocationName();
        locationDescripText.text = locationSave.GetLocationDescription();

        if(locationSave.CanExplore())
        {
            // Adds 1 to the stored values for display, so a stored 0 shows as "1".
            locationExploreHighest.text = (locationSave.GetHighestLevelReached() + 1).ToString();
            locationExploreCeiling.text = (locationSave.GetExploreCeiling() + 1).ToString();
        }
        else
        {
            // Locations that cannot be explored show "-" for both levels.
            locationExploreHighest.text = UNKNOWN_TEXT;
            locationExploreCeiling.text = UNKNOWN_TEXT;
        }
        
        // The current location hides the travel box and shows the marker. Any other location shows
        // days and fuel taken from its location data.
        if(currentLocation)
        {
            travelDetailsBox.SetActive(false);
            currentLocationText.SetActive(true);
        }
        else
        {
            travelDaysText.text = locationSave.locationData.GetDaysToTravel().ToString();
            fuelDaysText.text = locationSave.locationData.GetFuelRequired().ToString();
            currentLocationText.SetActive(false);
            travelDetailsBox.SetActive(true);
        }

        SetUpResourceHints(locationSave);
        SetNewContent();
        tooltipactive = true;
    }

    private void SetUpResourceHints(ScLocationSave locationSave)
    {
        // Undiscovered locations disable every hint box. For discovered ones, box i shows hint i
        // and extra boxes are disabled. For example, 2 hints and 4 boxes fill boxes 0 and 1 and
        // disable boxes 2 and 3; hints beyond the box count are not shown.
        if (locationSave.IsDiscovered())
        {
            ScItemData[] hints = locationSave.locationData.GetPlanetResourceHints();
            for (int i = 0; i < resourceBoxes.Length; i++)
            {
                if (i < hints.Length)
                {
                    resourceBoxes[i].SetUpItemBoxResourceHint(hints[i]);
                }
                else
                {
                    resourceBoxes[i].DisableItemBox();
                }
            }
        }
        else
        {
            for (int i = 0; i < resourceBoxes.Length; i++)
            {
                resourceBoxes[i].DisableItemBox();
            }
        }
    }

    /// <summary>
    /// The argument is compared with the stored location's saveID, not with any displayed text.
    /// </summary>
    public override bool CanTurnOffTooltip(string locationSaveId)
    {
        if (currentLoc.saveID == locationSaveId)
        {
            tooltipactive = false;
            return true;
        }
        return false;
    }
}
