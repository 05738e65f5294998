/*
 * Selectable row for one courtship option that reports to its owning selection window: selecting
 * it previews the option's image there, and clicking starts that courtship.
 */
using UnityEngine;
using TMPro;

public class ScWndCourtshipBox : ScSelectableUI
{
    [SerializeField] private TextMeshProUGUI courtshipNameText;

    private ScCourtshipData courtshipData;
    private ScWndCourtshipSelection courtshipSelectionWindow;

    public void SetUpCourtshipOptions(ScCourtshipData dateDataToSet, ScWndCourtshipSelection wndDateMain) {
        // A null option hides the row; the selection window passes null for pooled rows beyond the
        // NPC's option count.
        if(dateDataToSet == null) {
            this.gameObject.SetActive(false);
            return;
        }
        courtshipData = dateDataToSet;
        courtshipSelectionWindow = wndDateMain;
        courtshipNameText.text = courtshipData.GetCourtshipName();

        // Locked options stay visible but disabled.
        if(courtshipData.IsCourtshipUnlocked()) {
            SetDisabledState(false);
        }else {
            SetDisabledState(true);
        }

        this.gameObject.SetActive(true);
    }

    protected override void SelectUI() {
        RolloverCourtshipOption();
        base.SelectUI();
    }

    public override void ClickAction() {
        courtshipSelectionWindow.StartCourtship(courtshipData);
    }

    public void RolloverCourtshipOption() {
        courtshipSelectionWindow.UpdateCourtshipDetails(courtshipData);
    }
}
