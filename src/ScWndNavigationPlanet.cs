/*
 * Selectable planet button on the map tab. UpdatePlanetStatus stores the save and the current
 * flag, sets the sprite, and shows the button only when the location is unlocked. Clicking records
 * it as the tab's last selection and asks the tab to confirm the location.
 */
using UnityEngine;
using UI;

public class ScWndNavigationPlanet : ScSelectableUI
{
    [SerializeField] private ScWndNavigationTabMap navTabMap;
    bool curLocation;
    ScLocationSave locSave;

    public void UpdatePlanetStatus(bool currentPlanet, ScLocationSave locationSave)
    {
        locSave = locationSave;
        curLocation = currentPlanet;
        panelImage.sprite = locSave.GetLocationSprite();
        gameObject.SetActive(locSave.IsUnlocked());
    }

    public override void ClickAction()
    {
        // Recorded before confirming so the tab can return to this button later.
        navTabMap.SetLastSelection(this);
        navTabMap.ConfirmLocation(locSave);
    }

    protected override void ActivateTooltip()
    {
        ScMouse.Instance.ActivateTooltipLocation(locSave, curLocation);
    }
    protected override void DeactivateTooltip()
    {
        ScMouse.Instance.DeactivateTooltipLocation(locSave);
    }
}
