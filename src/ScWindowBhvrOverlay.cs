/*
 * Lighter variant for overlays, with the same sound, animator and notify-when-seen flow as
 * ScWindowBhvr but no open flag, remembered selection or corresponding button. It passes itself to
 * ScUIManager when it closes and when the close finishes, so the manager can tell overlays apart.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScWindowBhvrOverlay : MonoBehaviour
{
    [SerializeField] protected ScSelectableUI defaultFirstSelect;

    [Header("OPTIONAL")]
    [SerializeField] protected Animator wndAnimator;
    [SerializeField] protected ScSoundData sfxOpen;
    [SerializeField] protected ScSoundData sfxClose;

    List<ScSelectableUI> boxesNotifyWhenSeen = new List<ScSelectableUI>();
    public virtual void SetUpWindowOverlay()
    {
    }

    public virtual void BeforeOpeningOverlay()
    {
        if (sfxOpen != null)
        {
            sfxOpen.PlaySound();
        }
    }
    /// <summary>
    /// With no animator, the open finishes at once and goes straight to SetFirstSelectionOverlay.
    /// </summary>
    public virtual void AfterOpeningOverlay()
    {
        if (wndAnimator == null)
        {
            WindowOpenAnimationFinished();
            return;
        }
        wndAnimator.Update(Time.deltaTime);
    }

    public virtual void WindowOpenAnimationFinished()
    {
        SetFirstSelectionOverlay();
    }

    public virtual void SetFirstSelectionOverlay()
    {
    }

    public virtual void UpdateInputFieldFromVirKeyboard(string newInput)
    {
    }

    public virtual void HoldBtn(int index)
    {
    }

    public virtual void GoBackOrClose()
    {
        CloseSelfOverlay();
    }

    public virtual void CloseSelfOverlay()
    {
        ScUIManager.Instance.CloseWindowOverlay(this);        
    }

    public virtual bool CanCloseWindowOverlay()
    {
        return true;            // Override to keep a window open like during breakdown
    }

    /// <summary>
    /// Each queued element receives HasBeenSeen before the list is cleared. Without an animator,
    /// WindowOverlayIsClosed is reported inside this call, before the close sound plays.
    /// </summary>
    public virtual void BeforeClosingOverlay()
    {
        // When closing an enchant that I haven't gotten focus on yet
        for (int i = 0; i < boxesNotifyWhenSeen.Count; i += 1)
        {
            boxesNotifyWhenSeen[i].HasBeenSeen();
        }
        boxesNotifyWhenSeen.Clear();

        if (wndAnimator != null)
        {
            wndAnimator.SetTrigger("closeWnd");

        }
        else
        {
            WindowCloseAnimationFinished();
        }

        if (sfxClose != null)
        {
            sfxClose.PlaySound();
        }
    }

    public virtual void WindowCloseAnimationFinished()
    {
        ScUIManager.Instance.WindowOverlayIsClosed(this);
    }

    public virtual void AddToNotifyWhenSeenList(ScSelectableUI selectedUI)
    {
        boxesNotifyWhenSeen.Add(selectedUI);
    }

    public virtual void AfterClosingOverlay()
    {
    }
}
