/*
 * Hover source for the basic tooltip. On pointer enter it asks ScMouse to show its localized text;
 * on exit it asks to hide it. On disable it hides the tooltip if this object left it showing. The
 * text comes from keyTooltip in Start, and while it is empty both activation and deactivation do
 * nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class ScTooltipObj : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("TOOLTIP: DEFAULT TOOLTIP")]
    [SerializeField] protected string keyTooltip = string.Empty;
    /// <summary>
    /// Set only when this object actually requested the tooltip, so OnDisable sends a deactivate
    /// only when one is owed.
    /// </summary>
    protected bool tooltipActive;
    protected string tooltipText = string.Empty;

    private void OnDisable()
    {
        //This is for the game object needing to deactivate without ever being moused out.
        if(tooltipActive)
        {
            DeactivateTooltip();
        }
    }

    void Start()
    {
        tooltipText = ScLocalizationManager.Instance.GetUIText(keyTooltip).InterfaceText;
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
        if(tooltipText != string.Empty)
        {
            ScMouse.Instance.ActivateTooltipBasic(tooltipText);
            tooltipActive = true;
        }
    }

    public virtual void DeactivateTooltip()
    {
        // Passes the same text used on activation, because ScTooltipBasic turns off only when
        // given exactly the text it shows.
        if(tooltipText != string.Empty)
        {
            ScMouse.Instance.DeactivateTooltipBasic(tooltipText);
            tooltipActive = false;
        }
    }
}
