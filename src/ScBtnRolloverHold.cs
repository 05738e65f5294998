using UnityEngine;
using UnityEngine.EventSystems;//interface events for the control panel controls

public class ScBtnRolloverHold : ScBtnExecuteFunction
{
    private bool holdArt;

    public override void OnPointerExit(PointerEventData eventData)
    {
        //we need to let onpointerexit run after the executions
        base.OnPointerExit(eventData);
        // Set after the base exit runs, so later resets are skipped until RolloverHoldEnd.
        holdArt = true;
    }

    protected override void ResetUI()
    {
        //this prevents the custom btn from having issues
        if (!holdArt)
        {
            base.ResetUI();
        }
    }

    public void RolloverHoldForceStart()
    {
        SelectUI();
    }

    public void RolloverHoldEnd()
    {
        // Cleared before DeselectUI so the deselect can reset the art.
        holdArt = false;
        DeselectUI();
    }
}
