/*
 * Navigation window with a map tab, a route tab and a flight-plan overlay. Before opening, it
 * shows the map tab if the next location is space and the route tab otherwise. When the overlay
 * confirms a journey, it sets journeyLocation. When selection returns, SetFirstSelection closes
 * the window, and AfterClosing tells the location manager to travel there.
 */
using UnityEngine;
using UI;

public class ScWndNavigation : ScWindowBhvr
{
    [Header("WND NAVIGATION")]
    [SerializeField] private ScWndNavigationTabMap navTabMap;
    [SerializeField] private ScWndNavigationTabRoute navTabRoute;
    [SerializeField] private ScWndNavigationOverlay navOverlay;

    ScLocationSave nextLocation;
    ScLocationSave currentLocation;

    ScLocationManager locManager;

    /// <summary>
    /// Null until the overlay confirms a journey; reset on each opening.
    /// </summary>
    ScLocationSave journeyLocation = null;

    public override void SetUpWindow()
    {
        locManager = ScGameManager.Instance.GetLocationManager();
        navTabMap.SetUpTabWindow();
        navTabRoute.SetUpTabWindow();
        base.SetUpWindow();
    }

    public override void BeforeOpening()
    {
        journeyLocation = null;
        currentLocation = locManager.GetCurLocationSave();

        nextLocation = locManager.GetNextLocationSave();

        if (nextLocation.locationData.GetLocation() == Location.space)
        {
            navTabMap.ResetTabWindow();
            OpenNavTabMap();
        }
        else
        {
            navTabRoute.ResetTabWindow();
            OpenNavTabRoute();
        }
        base.BeforeOpening();
    }

    public override void SetFirstSelection()
    {
        // A set journey means the overlay was confirmed, so the window closes instead of
        // selecting.
        if(journeyLocation != null)
        {
            CloseSelf();
            return;
        }
        ScSelectableUI selectionToUse = defaultFirstSelect;
        // Selection follows whichever tab is active, or the window default if neither is.
        if (navTabMap.gameObject.activeSelf)
        {
            selectionToUse = navTabMap.GetFirstSelectionTab();
        }
        else if (navTabRoute.gameObject.activeSelf)
        {
            selectionToUse = navTabRoute.GetFirstSelectionTab();
        }
        ScInputManager.Instance.SetSelectable(selectionToUse);
        base.SetFirstSelection();
    }

    void OpenNavTabMap()
    {
        navTabRoute.gameObject.SetActive(false);
        navTabMap.gameObject.SetActive(true);
        // Selection moves to the new tab's first entry straight away.
        SetFirstSelection();
    }

    void OpenNavTabRoute()
    {
        navTabMap.gameObject.SetActive(false);
        navTabRoute.gameObject.SetActive(true);
        SetFirstSelection();
    }

    public void OpenNavOverlay(ScLocationSave pendingLoc)
    {
        navOverlay.UpdateFlightPlan(currentLocation, pendingLoc);
        ScUIManager.Instance.OpenWindowOverlay(navOverlay);
    }

    public void SetJourneyLocation(ScLocationSave journeyLoc)
    {
        journeyLocation = journeyLoc;
    }

    public override void AfterClosing()
    {
        if (journeyLocation != null)
        {
            // Travel is requested before the base closing logic runs.
            locManager.SetPlanetToTravelTo(journeyLocation.locationData);
        }
        base.AfterClosing();
    }

}
