/*
 * Base for a tab page inside a window: it supplies the default first selection and keeps the last
 * selection, which ResetTabWindow clears.
 */
using UnityEngine;

public class ScWindowBhvrTab : MonoBehaviour
{
    [SerializeField] protected ScSelectableUI defaultFirstSelect;

    protected ScSelectableUI lastSelection;                         // in case opened window again
    public virtual void SetUpTabWindow()
    {
    }

    /// <summary>
    /// Returns the default even when lastSelection is set; overrides can return something else.
    /// </summary>
    public virtual ScSelectableUI GetFirstSelectionTab()
    {
        return defaultFirstSelect;
    }

    public void SetLastSelection(ScSelectableUI lastSelect)
    {
        lastSelection = lastSelect;
    }

    public virtual void UpdateInputFieldFromVirKeyboard(string newInput)
    {
    }

    public virtual void HoldBtn(int index)
    {
    }

    public virtual void ResetTabWindow()
    {
        lastSelection = null;
    }
}
