/*
 * Shows a quest notification text that starts closing as soon as it has opened, because
 * AfterOpeningWidget fires the window animator's closeWnd trigger. The active flag is set when
 * text is given and cleared on close. OnDisable uses it to report the widget closed if it is
 * disabled in between.
 */
using UnityEngine;
using TMPro;

public class ScWidgetNotifyQuest : ScWindowBhvrWidget
{
    [Header("WIDGET QUEST NOTIFY")]
    [SerializeField] private TextMeshProUGUI notifyIconText = null;
    private bool notifyActive = false;

    private void OnDisable()
    {
        if(notifyActive)
        {
            ScUIManager.Instance.WindowWidgetIsClosed(wndWidget, true);
            notifyActive = false;
        }
    }

    public void CreateNotifyIcon(string notificationText)
    {
        notifyActive = true;
        notifyIconText.text = notificationText;
    }
    public override void AfterOpeningWidget()
    {
        base.AfterOpeningWidget();
        wndAnimator.SetTrigger("closeWnd");
    }
    public override void WindowCloseAnimationFinished()
    {
        notifyActive = false;
        base.WindowCloseAnimationFinished();
    }
}
