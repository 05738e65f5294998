/*
 * Shows a save-progress widget with in-progress and complete texts. Opening sets the animator's
 * widgetActive bool. StatusComplete clears it, then yields each frame until WidgetAnimComplete
 * clears the active flag and closes the widget. A caller can yield on StatusComplete to wait for
 * that close.
 */
using TMPro;
using System.Collections;
using UnityEngine;

public class ScWidgetSaver : ScWindowBhvrWidget
{
    [Header("WIDGET SAVER")]
    [SerializeField] private TextMeshProUGUI inProgressText = null;
    [SerializeField] private TextMeshProUGUI completeText = null;
    [SerializeField] private Animator widgetAnim = null;
    private bool activeWidget = false;

    public void CreateWidget(string inProgressString, string completeString)
    {
        inProgressText.text = inProgressString;
        completeText.text = completeString;
        activeWidget = true;
    }
    public override void AfterOpeningWidget()
    {
        base.AfterOpeningWidget();
        widgetAnim.SetBool("widgetActive", true);
    }

    public IEnumerator StatusComplete()
    {
        widgetAnim.SetBool("widgetActive", false);

        // activeWidget is only set true by CreateWidget, so if that was never called the loop ends
        // at once.
        while(activeWidget)
        {
            yield return null;
        }
    }
    public void WidgetAnimComplete()
    {
        activeWidget = false;
        CloseSelfWidget();
    }
}
