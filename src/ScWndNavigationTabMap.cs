/*
 * Shows the navigation map tab. Each location group is set up once, then refreshed against the
 * current location save whenever the tab resets. ConfirmLocation routes a chosen location: picking
 * the current location only shows a message. A move between greyPlanet and utopia shows a
 * confirmation box and listens for the answer through ScUIManager.OptionSelectedListeners. Any
 * other pick opens the navigation overlay on the parent window. ConfirmLocation,
 * SwitchBetweenGreyOrUtopia and OnDisable share the subscription flag, so the listener is removed
 * once, either when the prompt is answered or when the tab is disabled. SetUpTabWindow must run
 * before ResetTabWindow, which must run before ConfirmLocation, since each fills a field the next
 * reads.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using TMPro;

public class ScWndNavigationTabMap : ScWindowBhvrTab
{
    [SerializeField] private ScWndNavigation wndNav;
    [SerializeField] private ScWndNavigationLocation[] wndNavLocations;
    [SerializeField] private string alreadyAtLocKey;
    [SerializeField] private string switchToGreyKey;
    [SerializeField] private string switchToUtopiaKey;

    /// <summary>
    /// Set by ResetTabWindow and compared by reference in ConfirmLocation, so it stays null until
    /// the first reset.
    /// </summary>
    private ScLocationSave currentLocation;
    /// <summary>
    /// Kept between ConfirmLocation and the later answer handled in SwitchBetweenGreyOrUtopia.
    /// </summary>
    private ScLocationSave selectedLocation;
    private bool subscribeSwitchPlanet = false;

    private ScLocationManager locManager;

    private void OnDisable()
    {
        // Only unsubscribes when ConfirmLocation left a listener pending, so an unanswered
        // grey/utopia prompt does not call back into a disabled tab.
        if (subscribeSwitchPlanet)
        {
            ScUIManager.Instance.OptionSelectedListeners -= SwitchBetweenGreyOrUtopia;
            subscribeSwitchPlanet = false;
        }
    }

    public override void SetUpTabWindow()
    {
        locManager = ScGameManager.Instance.GetLocationManager();
        for(int x = 0; x < wndNavLocations.Length; x++)
        {
            wndNavLocations[x].SetUpLocationGroup();
        }
        base.SetUpTabWindow();
    }

    public override void ResetTabWindow()
    {
        currentLocation = locManager.GetCurLocationSave();
        for (int x = 0; x < wndNavLocations.Length; x++)
        {
            wndNavLocations[x].UpdateLocationDetails(currentLocation.locationData);
        }
        base.ResetTabWindow();
    }

    public override ScSelectableUI GetFirstSelectionTab()
    {
        //if previous location selected and exists, make that first option
        ScSelectableUI firstSelect = defaultFirstSelect;
        if(lastSelection != null)
        {
            firstSelect = lastSelection;
        }
        else
        {
            for (int x = 0; x < wndNavLocations.Length; x++)
            {
                if (wndNavLocations[x].GetCurrentPlanetButton() != null)
                {
                    firstSelect = wndNavLocations[x].GetCurrentPlanetButton();
                    break;
                }
            }
        }
        return firstSelect;
    }

    public void ConfirmLocation(ScLocationSave locSave)
    {
        if (currentLocation == locSave)
        {
            ScUIManager.Instance.CreateMessageBox(alreadyAtLocKey);
        }
        //if going from grey to utopia
        else if(currentLocation.locationData.GetLocation() == Location.greyPlanet && 
            (locSave.locationData.GetLocation() == Location.utopia))
        {
            selectedLocation = locSave;
            ScUIManager.Instance.CreateMessageBox(switchToUtopiaKey);
            ScUIManager.Instance.OptionSelectedListeners += SwitchBetweenGreyOrUtopia;
            subscribeSwitchPlanet = true;
        }
        //if going from utopia to grey
        else if (currentLocation.locationData.GetLocation() == Location.utopia && 
            (locSave.locationData.GetLocation() == Location.greyPlanet))
        {
            selectedLocation = locSave;
            ScUIManager.Instance.CreateMessageBox(switchToGreyKey);
            ScUIManager.Instance.OptionSelectedListeners += SwitchBetweenGreyOrUtopia;
            subscribeSwitchPlanet = true;
        }
        else
        {
            //otherwise, open overlay
            selectedLocation = locSave;
            wndNav.OpenNavOverlay(selectedLocation);
        }
    }

    public void SwitchBetweenGreyOrUtopia(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -= SwitchBetweenGreyOrUtopia;
        subscribeSwitchPlanet = false;

        //make sure there is no travel and this counts the same as moving norma
        if (optionSelected == 2)
        {
            locManager.SwitchPlanets(selectedLocation.locationData);
            ResetTabWindow();
            wndNav.SetFirstSelection();
        }
    }
}
