using UnityEngine;

/// <summary>
/// Behaviour for the overflow slots, which should appear if you dropped an item. Ostensibly, this can also be achieved
/// by the messages for overflow, but it's sometimes easier to just have it behave this way.
/// </summary>
public class ScWndInventoryOverflow : ScWindowBhvr
{
    [Header("WND INVENTORY OVERFLOW")]
    [SerializeField] private Transform containerForInventoryDetails = default;
    [SerializeField] private Transform containerForSlots = default;
    [SerializeField] private string resolveOverflowKey = default; //the key that's sent if you need to resolve the overflow before leaving.
    [SerializeField] private ScWndInventorySlotOverflow[] overflowSlots = default;

    public override void BeforeOpening()
    {
        base.BeforeOpening();
        // Takes the shared slots panel and details from the inventory window into this window's
        // containers.
        ScInventoryManager.Instance.MoveSlotsPanel(containerForSlots);
        ScInventoryManager.Instance.MoveInventoryDetails(containerForInventoryDetails);
        // The flag stays set until AfterClosing clears it.
        ScInventoryManager.Instance.WndOverflowOpen(true);
        for (var i = 0; i < overflowSlots.Length; i++)
        {
            overflowSlots[i].SetUpOverflowItems();
        }
    }

    public override void SetFirstSelection()
    {
        // Requires at least one overflow slot to be assigned.
        ScInputManager.Instance.SetSelectable(overflowSlots[0]);
        base.SetFirstSelection();
    }

    /// <summary>
    /// This is separated from closewindow so I can use it when backing out of the window, lets me decide whether or not to call the
    /// base close.
    /// </summary>
    public void CheckForClose()
    {
        // The window only closes once the overflow is resolved. Otherwise a message box using
        // resolveOverflowKey is shown and the window stays open.
        if (ScInventoryManager.Instance.IsOverflowResolved())
        {
            ScUIManager.Instance.CloseWindow();
        }
        else
        {
            ScUIManager.Instance.CreateMessageBox(resolveOverflowKey);
        }
    }

    /// <summary>
    /// After closing can still resolve this issue. Sucks.
    /// </summary>
    public override void AfterClosing()
    {
        base.AfterClosing();
        
        ScInventoryManager.Instance.WndOverflowOpen(false);
    }

    /// <summary>
    /// The behaviour for the back key on controller or keyboard has to take into account whether or not the overflow window is
    /// currently resolved when backing out.
    /// </summary>
    public override void GoBackOrClose()
    {
        // Back input goes through the same check, so it cannot skip resolving the overflow.
        CheckForClose();
    }
}
