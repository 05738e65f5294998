/*
 * Base window driven by ScUIManager. Opening plays a sound, locks the corresponding button in its
 * focused state and clears the remembered selection. The open finishes at once when there is no
 * animator, or through WindowOpenAnimationFinished, which marks the window open and picks the
 * first selection. Closing notifies queued elements, fires the close trigger or finishes at once,
 * and reports to the manager; AfterClosing unlocks the button.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScWindowBhvr : MonoBehaviour
{
    [SerializeField] protected ScSelectableUI defaultFirstSelect;

    [Header("OPTIONAL")]
    [SerializeField] protected ScSelectableUI correspondingBtn;
    [SerializeField] protected Animator wndAnimator;
    [SerializeField] protected ScSoundData sfxOpen;
    [SerializeField] protected ScSoundData sfxClose;
    [SerializeField] private bool allowHotKeys;                     // Something like game menu allow opening with perform rather than start
    [SerializeField] private bool disallowCancel;                   // So the console can't be closed using back button but the input field can be closed

    protected bool windowOpen;
    protected ScSelectableUI lastSelection;                         // in case opened window again

    /// <summary>
    /// Elements that receive HasBeenSeen on close. AddToNotifyWhenSeenList fills it and
    /// BeforeClosing empties it, so an element added twice is notified twice.
    /// </summary>
    List<ScSelectableUI> boxesNotifyWhenSeen = new List<ScSelectableUI>();

    public bool AllowHotKeys()
    {
        return allowHotKeys;
    }

    public bool DisallowCancel()
    {
        return disallowCancel;
    }

    public virtual void SetUpWindow()
    {
    }

    /// <summary>
    /// While this window is open, the corresponding button shows focus and cannot be selected or
    /// clicked; AfterClosing reverses both.
    /// </summary>
    public virtual void BeforeOpening()
    {
        if (sfxOpen != null)
        {
            sfxOpen.PlaySound();
        }
        if (correspondingBtn != null)
        {
            correspondingBtn.FocusSelectable(true);
            correspondingBtn.SetSelectableState(false);
        }

        lastSelection = null;               // When reopening kept getting last choice even though closed
    }
    /// <summary>
    /// With an animator, steps it once by the frame delta so the opening state starts now; without
    /// one, the window counts as open immediately.
    /// </summary>
    public virtual void AfterOpening()
    {
        if(wndAnimator == null)
        {
            WindowOpenAnimationFinished();
            return;
        }
        wndAnimator.Update(Time.deltaTime);
    }

    public virtual void WindowOpenAnimationFinished()
    {
        windowOpen = true;
        SetFirstSelection();
    }

    public virtual void SetFirstSelection()
    {
    }

    public void SetLastSelection(ScSelectableUI lastSelect)
    {
        lastSelection = lastSelect;
    }

    public virtual void UpdateInputFieldFromVirKeyboard(string newInput)
    {
    }

    public virtual void HoldBtn (int index)
    {
    }

    public virtual void GoBackOrClose()
    {
        CloseSelf();
    }

    public virtual void CloseSelf()
    {
        ScUIManager.Instance.CloseWindow();
    }

    public virtual bool CanCloseWindow()
    {
        return true;            // Override to keep a window open like during breakdown
    }

    public virtual void BeforeClosing()
    {
        // When closing an enchant that I haven't gotten focus on yet
        for (int i = 0; i < boxesNotifyWhenSeen.Count; i += 1)
        {
            boxesNotifyWhenSeen[i].HasBeenSeen();
        }
        boxesNotifyWhenSeen.Clear();

        // Without an animator, WindowCloseAnimationFinished runs inside this call, so the manager
        // receives WindowClosed before the close sound starts.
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
        windowOpen = false;
        ScUIManager.Instance.WindowClosed();
    }

    public virtual void AddToNotifyWhenSeenList(ScSelectableUI selectedUI)
    {
        boxesNotifyWhenSeen.Add(selectedUI);
    }

    public virtual void AfterClosing()
    {
        if (correspondingBtn != null)
        {
            correspondingBtn.FocusSelectable(false);
            correspondingBtn.SetSelectableState(true);
        }
    }
}
