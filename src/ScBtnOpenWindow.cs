/*
 * Opens windowToOpen on click, unless the UI manager's current window is already that window's
 * behaviour.
 */
using UnityEngine;

public class ScBtnOpenWindow : ScSelectableUI
{
    [SerializeField]
    private Window windowToOpen;

    public override void ClickAction()
    {
        if (ScUIManager.Instance.GetCurrentWindow() != ScUIManager.Instance.GetWindowBhvr(windowToOpen))
        {
            ScUIManager.Instance.OpenWindow(windowToOpen);
        }
    }
}
