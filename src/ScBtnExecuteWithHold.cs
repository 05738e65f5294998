/*
 * Adds press and release events: executeOnPress fires after the inherited selection handling, and
 * executeOnRelease fires after deselection.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScBtnExecuteWithHold : ScBtnExecuteFunction
{
    public UnityEvent executeOnPress;
    public UnityEvent executeOnRelease;

    protected override void SelectUI()
    {
        base.SelectUI();
        if (executeOnPress != null)
        {
            executeOnPress.Invoke();
        }
    }

    protected override void DeselectUI()
    {
        base.DeselectUI();
        if (executeOnRelease != null)
        {
            executeOnRelease.Invoke();
        }
    }
}
