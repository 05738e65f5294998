/*
 * Invokes the execute event on a click and the rolloverExecute event on selection, each only when
 * it is assigned.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScBtnExecuteFunction : ScSelectableUI
{
    public UnityEvent execute;
    public UnityEvent rolloverExecute;

    public override void ClickAction()
    {
        ExecuteFunction();
    }

    /// <summary>
    /// The rollover event fires before the base selection logic runs.
    /// </summary>
    protected override void SelectUI()
    {
        if (rolloverExecute != null)
        {
            rolloverExecute.Invoke();
        }
        base.SelectUI();
    }

    public void ExecuteFunction()
    {
        if (execute != null)
        {
            execute.Invoke();
        }
    }
}
