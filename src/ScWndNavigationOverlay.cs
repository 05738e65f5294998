/*
 * Flight-plan overlay showing the current and pending locations, the fuel required and the travel
 * days. Confirming opens a message box with StartDeparture subscribed. Option 2 with enough fuel
 * hands the pending location to the navigation window and closes the overlay. With too little
 * fuel, it shows the common no-fuel message. The journey itself starts when the navigation window
 * closes.
 */
using UnityEngine;
using UI;


public class ScWndNavigationOverlay : ScWindowBhvrOverlay
{
    [Header("NAV OVERLAY DETAILS")]
    [SerializeField] private ScWndNavigation wndNav;
    [SerializeField] private string confirmLocationMessage;

    [SerializeField] private UnityEngine.UI.Image curLocationImage;
    [SerializeField] private TMPro.TextMeshProUGUI curLocationName;
    [SerializeField] private UnityEngine.UI.Image newLocationImage;
    [SerializeField] private TMPro.TextMeshProUGUI newLocationName;
    [SerializeField] private TMPro.TextMeshProUGUI fuelAmountText;
    [SerializeField] private TMPro.TextMeshProUGUI travelDaysAmountText;

    ScLocationManager locationManager;
    ScLocationSave pendingLocation;

    /// <summary>
    /// Starts true, so the first OnDisable removes the handler even if it was never added; removing
    /// a delegate that is not subscribed leaves the event unchanged.
    /// </summary>
    bool subscribeOptions = true;

    private void OnDisable()
    {
        if (subscribeOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= StartDeparture;
            subscribeOptions = false;
        }
    }

    public override void SetUpWindowOverlay()
    {
        locationManager = ScGameManager.Instance.GetLocationManager();
        base.SetUpWindowOverlay();
    }

    public void UpdateFlightPlan(ScLocationSave curLoc, ScLocationSave pendingLoc)
    {
        pendingLocation = pendingLoc;
        curLocationImage.sprite = curLoc.GetLocationSprite();
        curLocationName.text = curLoc.GetLocationName();
        newLocationImage.sprite = pendingLocation.GetLocationSprite();
        newLocationName.text = pendingLocation.GetLocationName();
        // Fuel and days are read from the pending location's data.
        fuelAmountText.text = pendingLocation.locationData.GetFuelRequired().ToString();
        travelDaysAmountText.text = pendingLocation.locationData.GetDaysToTravel().ToString();
    }

    public override void SetFirstSelectionOverlay()
    {
        ScInputManager.Instance.SetSelectable(defaultFirstSelect);
        base.SetFirstSelectionOverlay();
    }

    public void ConfirmDeparture()
    {
        // Subscribes before the box opens so the answer reaches StartDeparture.
        ScUIManager.Instance.OptionSelectedListeners += StartDeparture;
        subscribeOptions = true;
        ScUIManager.Instance.CreateMessageBox(confirmLocationMessage);
    }

    public void StartDeparture(int optionSelected)
    {
        // Unsubscribes on any answer, so each confirm box triggers one departure check.
        ScUIManager.Instance.OptionSelectedListeners -= StartDeparture;
        subscribeOptions = false;
        if (optionSelected == 2)
        {
            int fuelRequired = pendingLocation.locationData.GetFuelRequired();
            // The check is inclusive: with 10 fuel and 10 required, departure goes ahead.
            if (ScPlayerStats.Instance.GetStatValue(PlayerStat.Fuel) >= fuelRequired)
            {
                StartJourneyToNewLocation();
            }
            else
            {
                ScUIManager.Instance.CreateMessageBoxCommon(CommonMessages.no_fuel);
            }
        }
    }

    public void StartJourneyToNewLocation()
    {
        wndNav.SetJourneyLocation(pendingLocation);
        CloseSelfOverlay();
    }
}
