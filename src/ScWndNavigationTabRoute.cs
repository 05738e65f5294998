/*
 * Shows the in-transit tab: on each reset it reads the next location's sprite and the remaining
 * days to it from the location manager, which SetUpTabWindow must fetch first.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScWndNavigationTabRoute : ScWindowBhvrTab
{
    [SerializeField] private TextMeshProUGUI inRouteDaysRemaining;
    [SerializeField] private Image planetImage;

    private ScLocationManager locManager;

    public override void SetUpTabWindow()
    {
        locManager = ScGameManager.Instance.GetLocationManager();
        base.SetUpTabWindow();
    }

    public override void ResetTabWindow()
    {
        planetImage.sprite = locManager.GetNextLocationSave().GetLocationSprite();
        inRouteDaysRemaining.text = locManager.GetRemainingDayToNextLoc().ToString();
        base.ResetTabWindow();
    }

    public override ScSelectableUI GetFirstSelectionTab()
    {
        return defaultFirstSelect;
    }
}
