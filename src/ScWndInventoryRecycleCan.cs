using UnityEngine;

/// <summary>
/// This class is special because it is the recycle can, which is really a button, but has all the behavior of
/// a destroy item slot window box
/// </summary>
public class ScWndInventoryRecycleCan : ScSelectableUI
{
    [SerializeField] private ScWindowBhvr wndBhvrParent = default;
    
    /// <summary>
    /// Selects itself first so the parent window keeps this button as the last selection. A primary
    /// submit passes true, and any other submit passes false.
    /// </summary>
    public override void ClickAction()
    {
        wndBhvrParent.SetLastSelection(this); //set last selection to itself, because you know
        if (submitAction == SubmitInput.Primary)
        {
            ScInventoryManager.Instance.DeleteItemsOnMouse(true);
        }
        else
        {
            ScInventoryManager.Instance.DeleteItemsOnMouse(false);
        }
    }
}
