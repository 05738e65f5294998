/*
 * Keeps the pause window open only while its overlay is flagged active; once PauseOverlayClosing
 * clears the flag, the next SetFirstSelection closes the window.
 */
using UnityEngine;

public class ScWndPause : ScWindowBhvr
{
    private bool isPauseOverlayActive = false;
    public override void BeforeOpening()
    {
        base.BeforeOpening();
        isPauseOverlayActive = true;
    }

    public void PauseOverlayClosing()
    {
        isPauseOverlayActive = false;
    }

    public override void SetFirstSelection()
    {
        if (!isPauseOverlayActive)
        {
            CloseSelf();
        }
    }
}
