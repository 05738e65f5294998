/*
 * Base component for objects the player can point at and use. Subclasses override the hover,
 * primary and tool hooks, and the base supplies defaults. Help text comes from the assigned
 * input-help data, and the secondary action defaults to firing the player's equipped item.
 * AllowToolActions accepts a tool when it matches the subclass's required tool or when
 * allowToolActions is set.
 */
using UnityEngine;

public abstract class ScInteractable : MonoBehaviour
{
    [Header("Check = 2 units interact.  No check = 3 units interact.")]
    public bool interactClose;
    public bool interactOnBoard;
    public bool buildOnInteractable;
    public CursorIcons cursorIcon = CursorIcons.Hand;
    [SerializeField] SpriteRenderer bodySprite;
    [SerializeField] protected ScInputHelpTextData helpTextData;

    [HideInInspector] public bool allowToolActions;
    [HideInInspector] public bool doNotFace;

    public virtual string GetHelpText()
    {
        if (helpTextData == null)
        {
            // An empty string rather than null lets callers display or concatenate the result
            // without checking.
            return string.Empty;
        }
        else
        {
            return helpTextData.GetInputGuideString();
        }
    }

    public virtual void SetMaterial (Material matToSet)
    {
        if (bodySprite != null)
        {
            bodySprite.material = matToSet;
        }
    }

    public virtual void InteractableHover (bool active) { }
    public virtual void InteractPrimary() { }

    public virtual void InteractSecondary ()
    { 
        ScPlayerEquippedManager.Instance.FireSecondary();
    }

    public virtual void InteractWithToolStart() { }
    public virtual void InteractWithToolStop() { }
    public virtual Tools GetToolNeeded() { return Tools.None; }
    public virtual PlayerActions OverwriteToolAction () { return PlayerActions.None; }
    public virtual int GetToolMinLevel() { return 0; }

    /// <summary>
    /// Under the default GetToolNeeded of None, a player holding Tools.None passes this check.
    /// </summary>
    public bool AllowToolActions (Tools toolEquipped)
    {
        if (GetToolNeeded() == toolEquipped || allowToolActions)
        {
            return true;
        }
        return false;
    }
}
