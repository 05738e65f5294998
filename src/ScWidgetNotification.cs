/*
 * Displays a notification box whose message is typed out by a text typer beside an image.
 * CreateNotificationBox sets the sprite and message and marks the box active. After opening, a
 * coroutine waits until the frame ends, then sizes and places the image against the box's current
 * height. Closing is refused until the typer has finished. If the widget is disabled while active,
 * the typer is aborted and the closure is reported.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScWidgetNotification : ScWindowBhvrWidget
{
    [Header("WIDGET NOTIFICATION")]
    [SerializeField] private ScTextTyper notifyTyper = null;
    [SerializeField] private RectTransform notificationBox = null;
    [SerializeField] private Image notificationImage = null;
    private bool notificationActive = false;
    private float imageX;
    private float imageWidth;

    private void OnDisable()
    {
        if (notificationActive)
        {
            if (!notifyTyper.IsTextFinished())
                notifyTyper.AbortTyper();
            ScUIManager.Instance.WindowWidgetIsClosed(wndWidget, true);
        }
    }

    public override void SetUpWindowWidget()
    {
        // The image's original x and width are cached once, so only its height and y change on
        // later notifications.
        imageX = notificationImage.rectTransform.anchoredPosition.x;
        imageWidth = notificationImage.rectTransform.rect.width;
    }

    public void CreateNotificationBox(ScGeneralText notifyMessage, Sprite image)
    {
        notificationActive = true;
        notificationImage.sprite = image;
        notifyTyper.SetUpTyper(notifyMessage, null);
    }

    public override void AfterOpeningWidget()
    {
        base.AfterOpeningWidget();
        StartCoroutine(WaitForNotifyUpdate());
    }

    public IEnumerator WaitForNotifyUpdate()
    {
        // The box's rect is read only after the frame ends, so it reflects the height the new text
        // gives it.
        yield return new WaitForEndOfFrame();

        notificationImage.rectTransform.sizeDelta = new Vector2(imageWidth, notificationBox.rect.height);
        // The image's y is half of the box's anchored y; for example, a box at y -40 places the
        // image at y -20.
        notificationImage.rectTransform.anchoredPosition = new Vector2(imageX, notificationBox.anchoredPosition.y / 2);
    }

    public override bool CanCloseWindowWidget()
    {
        // While the typer is still writing, the widget cannot be closed.
        return notifyTyper.IsTextFinished();     
    }
    public override void WindowCloseAnimationFinished()
    {
        notificationActive = false;
        base.WindowCloseAnimationFinished();
    }
}
