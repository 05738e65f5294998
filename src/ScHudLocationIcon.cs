using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//   In EXPLORE scenes the location being used for the background pictures may differ
//   from the actual location being used for the save by title or visited amounts. Becuase of this
//   we will only have one hud class that updates the current location icon as you go in and out of scenes.

public class ScHudLocationIcon : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Image locationIcon;
    private string tooltipText;
    private bool tooltipActive;

    private void OnDisable()
    {
        //This is for the game object needing to deactivate without ever being moused out.
        if (tooltipActive)
        {
            DeactivateTooltip();
        }
    }

    /// <summary>
    /// Replaces the $amount placeholder with daysRemaining. For example, "Arrive in $amount days"
    /// with 3 becomes "Arrive in 3 days". Text without the placeholder is stored unchanged.
    /// </summary>
    public void UpdateLocationHud(Sprite locationSprite, string locationTooltipText, int daysRemaining)
    {
        locationIcon.sprite = locationSprite;
        string refineTooltip = locationTooltipText;
        if (refineTooltip.Contains("$amount"))
        {
            refineTooltip = refineTooltip.Replace("$amount", daysRemaining.ToString());
            tooltipText = refineTooltip;
        }
        tooltipText = refineTooltip;
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        ActivateTooltip();
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        DeactivateTooltip();
    }

    public virtual void ActivateTooltip()
    {
        ScMouse.Instance.ActivateTooltipBasic(tooltipText);
        tooltipActive = true;
    }

    /// <summary>
    /// ScTooltipBasic only turns off when given the text it shows, so the stored text is passed
    /// unchanged.
    /// </summary>
    public virtual void DeactivateTooltip()
    {
        ScMouse.Instance.DeactivateTooltipBasic(tooltipText);
        tooltipActive = false;
    }
}
