/*
 * Legal agreement overlay. Agreeing stores the debug manager's beta legal version in player prefs
 * and closes the overlay, while back or close input does nothing.
 */
using UnityEngine;

public class ScWndMainMenuLegalOverlay : ScWindowBhvrOverlay
{
    // WINDOW / OVERLAY CONTROL

    public override void SetFirstSelectionOverlay()
    {
        ScInputManager.Instance.SetSelectable(defaultFirstSelect);
        base.SetFirstSelectionOverlay();
    }

    public void AgreeToLegal()
    {
        ScPlayerPrefsManager.SetLegalBetaVersion(
            ScGameManager.Instance.GetDebugManager().GetBetaLegalVersion());

        CloseSelfOverlay();
    }

    public override void GoBackOrClose()
    {
        
    }
}
