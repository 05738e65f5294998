using UnityEngine;
using TMPro;

public class ScTooltip : MonoBehaviour
{
    [SerializeField] protected Transform thisTransform;
    [SerializeField] protected RectTransform backgroundRect;
    [SerializeField] protected CanvasGroup bodyCanvasGroup;
    [SerializeField] protected Canvas thisCanvas;
    [SerializeField] protected Vector2 offset;
    private float padding;
    protected bool tooltipactive;
    protected bool newContent;

    public virtual bool CanTurnOffTooltip(string textToTurnOff)
    {
        return true;
    }

    public void TurnOffTooltip()
    {
        tooltipactive = false;
    }

    private void Update()
    {
        if(tooltipactive)
        {
            SetTooltipPos();
            if(newContent)
            {
                //Now turn on the whole body of the tool tip
                bodyCanvasGroup.alpha = 1.0f;
                newContent = false;
            }
        }
    }

    /// <summary>
    /// The body stays invisible until the next Update repositions it, so new content never shows at
    /// a stale position.
    /// </summary>
    protected void SetNewContent()
    {
        //Turn off just the ui elements with hot keys while changing the position of the tooltip
        bodyCanvasGroup.alpha = 0.0f;
        newContent = true;
        SetTooltipPos();
    }

    //The size of the tool tip changes on demand. Set the pivot to the screen direction we are extending past,
    //repositioning the tip of the dialog bubble.
    protected void SetTooltipPos()
    {
        Vector2 mousePosition = ScMouse.Instance.GetMousePosition() + offset;
        // The default pivot (0, 1) puts the top-left corner at the cursor, so the tooltip grows
        // right and down.
        Vector2 checkDirection = new Vector2(0.0f, 1.0f);
        //Check horizontal out of bounds
        if (Screen.width - (mousePosition.x + backgroundRect.rect.width * thisCanvas.scaleFactor) - padding < 0f)
        {
            // A pivot x of 1 moves it to the left of the cursor when its scaled width would cross
            // the right screen edge.
            checkDirection.x = 1.0f;
        }
        //Check vertical out of bounds
        if (0 - (mousePosition.y - backgroundRect.rect.height * thisCanvas.scaleFactor) + padding > 0)
        {
            // A pivot y of 0 moves it above the cursor when its scaled height would drop below the
            // screen bottom.
            checkDirection.y = 0f;
        }

        thisTransform.position = mousePosition;
        if (backgroundRect.pivot != checkDirection)
        {
            backgroundRect.pivot = checkDirection;
        }

        // The first positioning also activates the object.
        if(!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }
}
