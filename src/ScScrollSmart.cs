using UnityEngine;
using UnityEngine.UI;

//   This is a scroller that is controlled by a selectable UI. If one of those selectables knows that its
//   child object has been selected then let the scroll bar rect figure out where its position should be.

public class ScScrollSmart : MonoBehaviour
{
    /// <summary>
    /// Must be unique and must equal the scroll control ID of the selectables driving this
    /// scroller. Awake logs an error when it is empty.
    /// </summary>
    [SerializeField] private string scrollID;
    [SerializeField] private bool nestedBoxes;
    /// <summary>
    /// When true, disabling keeps the scroll position and leaves resetting to the menu.
    /// </summary>
    [SerializeField] private bool menuControlsScrollReset;
    [SerializeField] private bool leftControlsFreeScroll;
    private ScrollRect scrollRect;
    private ScScrollRectCustom scrollRectCustom;
    private RectTransform rectTransform;
    private RectTransform rectContent;
    RectTransform rectSelected;

    public bool DoLeftControlsFreeScroll()
    {
        return leftControlsFreeScroll;
    }

    private void OnDisable()
    {
        //Do we delete all scroll position changes during the course of shuffling menus?
        if(!menuControlsScrollReset)
        {
            ResetScrollPosition();
        }

        // Registration is paired with OnEnable, so the UI manager only holds enabled scrollers.
        ScUIManager.Instance.RemoveActiveScroller(this);
    }

    private void OnEnable()
    {
        ScUIManager.Instance.AddActiveScroller(this);
    }

    private void Awake()
    {
        // Requires a ScrollRect on the same object, since its content is read below. The custom
        // rect is optional and only warned about.
        scrollRect = GetComponent<ScrollRect>();

        scrollRectCustom = GetComponent<ScScrollRectCustom>();
        if (scrollRectCustom == null)
        {
            Debug.LogWarning("K: scroll rect custom missing from smart scroll: " + gameObject.name);
        }

        rectTransform = GetComponent<RectTransform>();
        rectContent = scrollRect.content;
        // A normalized value of 1 is the top, so every scroller starts scrolled to the top.
        scrollRect.verticalNormalizedPosition = 1;

        if (scrollID == string.Empty)
        {
            Debug.LogError("K: All smart scrollers require a unquie string id to match to the selectables they are controlled by. The code can not be dependent on changing parent relationship hiearchies.");
        }
    }

    public void ActiveScroller(bool active)
    {
        if(scrollRectCustom != null)
        {
            scrollRectCustom.ScrollerIsActive(active);
        }
    }

    public void ResetScrollPosition()
    {
        if (scrollRect != null)
        {
            scrollRect.verticalNormalizedPosition = 1;
        }
    }

    /// <summary>
    /// Scrolls only when the selected item sticks out past the bottom or top of the view. A fully
    /// visible item leaves the position unchanged.
    /// </summary>
    public void UpdateScrollToSelected(ScSelectableUI selectable)
    {
        if (selectable == null)
        {
            return;
        }

        //Do not update scroll if its not linked to this.
        if (selectable.GetScrollControlID() != scrollID)
        {
            return;
        }

        rectSelected = selectable.GetScrollRectTransform();

        //For the whole movement to the final 'value' we manipulate the localPostion. We end up not moving the container transform
        //but changing the ability to see different parts of the rectTransform.
        float viewableSize = rectTransform.rect.height;
        float currentContentHeight = rectContent.rect.height;
        // Negative when the content is taller than the view. For example, a view of 400 and
        // content of 1000 gives -600.
        float overflowMax = viewableSize - currentContentHeight;
        float selectedStart = GetRectCenter();
        float selectedEnd = selectedStart + rectSelected.rect.height / 2.0f;
        float selectedFront = selectedStart - rectSelected.rect.height / 2.0f;
        // View bounds in content-local y. With localPosition.y 0 and a view of 400, the view spans
        // -400 to 0.
        float viewBegining = -viewableSize - rectContent.localPosition.y;
        float viewEnd = viewBegining + viewableSize;

        //First check to see if we have started the view to move off to the end, if so we need to adjust our startposition
        //Clamp to secure completely to the top of the value.
        if (selectedFront < viewBegining)
        {
            // With a view of 400, content of 1000 and selectedFront -450, this gives (-450 + 400)
            // / -600 ≈ 0.083, so the slider lands near 0.917.
            float adjustedSelectStart = (selectedFront + viewableSize) / overflowMax;
            float sliderValue = Mathf.Clamp(1f - adjustedSelectStart - adjustedSelectStart / viewableSize, 0.0f, 1.0f);
            //this Vector2 will only affect the vertical scroll always keeping the values of the width
            scrollRect.normalizedPosition = new Vector2(rectTransform.rect.x, sliderValue);
        }
        //Now check if we have the end in a part of the view, if so then we set the scroller.
        //Need clamp incase we are by ourselves in a box, never applys under normal circumstances.
        else if(selectedEnd > viewEnd)
        {
            float adjustedSelectEnd = selectedEnd / overflowMax;
            float sliderValue = Mathf.Clamp(1f - adjustedSelectEnd - adjustedSelectEnd / viewableSize, 0.0f, 1.0f);
            //this Vector2 will only affect the vertical scroll always keeping the values of the width
            scrollRect.normalizedPosition = new Vector2(rectTransform.rect.x, sliderValue);
        }
    }

    /// <summary>
    /// With nestedBoxes, the item's y is relative to an intermediate parent, so that parent's local
    /// y is added. Relies on rectSelected having been set by UpdateScrollToSelected.
    /// </summary>
    public float GetRectCenter()
    {
        if(nestedBoxes)
        {
            RectTransform parentTransform = (rectSelected.transform.parent).transform as RectTransform;
            return rectSelected.localPosition.y + parentTransform.localPosition.y;
        }
        else
        {
            return rectSelected.localPosition.y;
        }
    }
}
