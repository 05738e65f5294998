/*
 * A single checkpoint button in the explore tab shows an unlocked checkpoint by name, shows a
 * locked one as lockText, or hides itself, and on click sends its stored level index to the
 * away-ship window. NewCheckpointBox must run first, since it stores the window and the localized
 * tooltip prefixes that the setup methods use.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScWndAwayShipCheckpoint : ScSelectableUI
{
    [SerializeField] private TextMeshProUGUI checkpointText;

    private string lockText = "<sprite=21>";
    private string tipZoneText = "tip_checkpoint_zone";
    private string tipUnknown = "tip_?";

    private ScWndAwayShip wndAwayShip;
    private int checkpoint;

    private string tipZoneLocalized;
    private string tipUnknownLocalized;

    public void NewCheckpointBox(ScWndAwayShip wndAwayShipScript)
    {
        wndAwayShip = wndAwayShipScript;

        tipZoneLocalized = ScLocalizationManager.Instance.GetUIText(tipZoneText).InterfaceText;
        tipUnknownLocalized = ScLocalizationManager.Instance.GetUIText(tipUnknown).InterfaceText;
    }

    public void SetUpUnlockedCheckpoint(int planetLevelIndex, string checkpointName, int curLvIndex)
    {
        SetSelectableState(true);
        checkpointText.text = checkpointName;
        checkpoint = planetLevelIndex;
        tooltipText = tipZoneLocalized + " " + checkpointName;
        gameObject.SetActive(true);

        // The checkpoint the player is already at is shown but disabled, so travelling to the
        // current level is not offered.
        if (curLvIndex == checkpoint)
        {
            SetDisabledState(true);
        }
        else
        {
            SetDisabledState(false);
        }
    }

    public void SetUpLockedCheckpoint()
    {
        SetSelectableState(false);
        checkpointText.text = lockText;
        // -1 marks a box with no level behind it.
        checkpoint = -1;
        tooltipText = tipUnknownLocalized;
        gameObject.SetActive(true);
    }

    public void SetUpHiddenCheckpoint()
    {
        gameObject.SetActive(false);
    }

    public override void ClickAction()
    {
        wndAwayShip.TravelToCheckpoint(checkpoint);
    }
}
