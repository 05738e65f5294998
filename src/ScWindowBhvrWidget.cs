using UnityEngine;

/// <summary>
/// Base for window widgets, with open and close hooks for subclasses to override.
/// </summary>
public class ScWindowBhvrWidget : MonoBehaviour
{
    [Header("OPTIONAL")]
    [SerializeField]
    protected Animator wndAnimator;
    [SerializeField]
    protected ScSoundData sfxOpen;
    [SerializeField]
    protected ScSoundData sfxClose;

    [SerializeField]
    protected WindowWidgets wndWidget;//set this in inspector on each window until it is a project convention


    #region Widget Open
    //Called before the Window Widget is sent to its starting position
    public virtual void SetUpWindowWidget() { }

    // Called once before the SlideToggle code executes
    // This gets called before the ScUIManager gets an opportunity to select an UI obj
    public virtual void BeforeOpeningWidget()
    {
        if (sfxOpen != null)
        {
            sfxOpen.PlaySound();
        }
    }

    //Triggers when the Window Widget stops moving
    public virtual void AfterOpeningWidget()
    {
        if (wndAnimator == null)
        { //if no animation is forcing the widget open, call this directly
            WindowOpenAnimationFinished();
        }
        else
        {
            // With an animator, WindowOpenAnimationFinished is not called here; the animator is
            // stepped one frame straight away.
            wndAnimator.Update(Time.deltaTime);
        }
    }

    //Called when the open animation is finished, if none, instantly
    public virtual void WindowOpenAnimationFinished() { }
    #endregion

    #region Window Close
    // This function is called by other code (UI buttons) to start closing the widget
    public virtual void CloseSelfWidget()
    {
        ScUIManager.Instance.CloseWindowWidget(wndWidget);
    }

    // Called when the close command is executed
    public virtual bool CanCloseWindowWidget()
    {
        // By default a close always proceeds; overrides can refuse it.
        return true;
    }

    // Called before anything happens with the widget
    public virtual void BeforeClosingWidget()
    {
        // Without an animator, closing is reported at once, before the close sound plays.
        if (wndAnimator != null)
        { //forces the close animation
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

    //Called by timeline when the close animation is finished
    public virtual void WindowCloseAnimationFinished()
    {
        // Every close path ends here, so wndWidget must match the widget this object belongs to.
        ScUIManager.Instance.WindowWidgetIsClosed(wndWidget, false);
    }

    //Happens after the widget close code is executed
    public virtual void AfterClosingWidget() { }
    #endregion
}
