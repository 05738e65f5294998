/*
 * Lets the player step the plant pickup amount held by the buildables manager, wrapping within 1
 * to 100, and shows the current value. ResetTabWindow refreshes the text, so the value shown is
 * current whenever the tab opens.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScWndBuildingTabFeed : ScWindowBhvrTab
{
    [SerializeField] private TextMeshProUGUI pickupAmtText;

    private ScBuildablesManager buildablesManager;

    public override void SetUpTabWindow()
    {
        buildablesManager = ScGameManager.Instance.GetBuildablesManager();
        base.SetUpTabWindow();
    }

    public override void ResetTabWindow()
    {
        SetPickupAmtText();
        base.ResetTabWindow();
    }

    public override ScSelectableUI GetFirstSelectionTab()
    {
        return defaultFirstSelect;
    }

    /// <summary>
    /// Wraps upward, so 100 becomes 1; DecreasePickupAmt wraps the other way, turning 1 into 100.
    /// </summary>
    public void IncreasePickupAmt()
    {
        int amount = buildablesManager.GetPlantPickupAmt() + 1;
        if (amount > 100)
        {
            amount = 1;
        }
        buildablesManager.SetPlantPickupAmt(amount);
        SetPickupAmtText();
    }

    public void DecreasePickupAmt()
    {
        int amount = buildablesManager.GetPlantPickupAmt() - 1;
        if (amount < 1)
        {
            amount = 100;
        }
        buildablesManager.SetPlantPickupAmt(amount);
        SetPickupAmtText();
    }

    public void SetPickupAmtText()
    {
        pickupAmtText.text = buildablesManager.GetPlantPickupAmt().ToString();
    }
}
