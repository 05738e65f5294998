/*
 * Opens an overlay listing control tips and refreshes every tip box for the active layout type
 * each time it opens.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.UI;

public class ScWndSettingsCtrlTipOverlay : ScWindowBhvrOverlay
{
    /// <summary>
    /// Defaults to one slot, but the serialized array set in the inspector replaces it.
    /// </summary>
    [SerializeField] private ScWndSettingsCtrlTipBox[] controlTipBoxes = new ScWndSettingsCtrlTipBox[1];

    public override void BeforeOpeningOverlay()
    {
        base.BeforeOpeningOverlay();
        ActiveLayoutType layoutType = ScInputManager.Instance.GetActiveLayoutType();
        RefreshControlTipBoxes(layoutType);
    }

    public void RefreshControlTipBoxes(ActiveLayoutType layoutType)
    {
        for(int x = 0; x < controlTipBoxes.Length; x++)
        {
            controlTipBoxes[x].RefreshControl(layoutType);
        }
    }

    public override void SetFirstSelectionOverlay()
    {
        // Expects at least one tip box; the first box's content layout is rebuilt before that box
        // takes the selection.
        LayoutRebuilder.ForceRebuildLayoutImmediate(controlTipBoxes[0].GetContentParent() as RectTransform);
        ScInputManager.Instance.SetSelectable(controlTipBoxes[0]);
        base.SetFirstSelectionOverlay();
    }
}
