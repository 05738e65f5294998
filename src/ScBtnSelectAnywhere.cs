/*
 * Full-area button: a click advances the dialogue text typer if one is set, or else invokes
 * execute. While the base class has its extra UI actions active, the Cancel and AdvanceDialogue
 * actions also feed InputActionStarted and InputAction. A click pressed while the application is
 * unfocused sets ignoreReleaseClickAction, which swallows the next click action.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;//interface events for the control panel controls
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using static UnityEngine.EventSystems.ExecuteEvents;

public class ScBtnSelectAnywhere : ScSelectableUI
{
    [Header("SELECT ANYWHERE ADVANCE TEXT OR EXECUTE")]
    [SerializeField]
    private ScTextTyper textTyper;
    [SerializeField]
    private Image clickImage;
    public UnityEvent execute;
    private bool hasFocus;
    private bool ignoreReleaseClickAction;


    protected override void Start()
    {
        base.Start();
        // Falls back to this object's own Image after a warning; UpdateLayoutType dereferences
        // clickImage.
        if (clickImage == null)
        {
            Debug.LogWarning("K: Missing the click image ref on ScBtnSelectAnywhere, obj: " + this.gameObject);
            clickImage = GetComponent<Image>();
        }
    }

    protected override void AddExtraUIActions()
    {
        playerInputActions.UI.Cancel.started += InputActionStarted;
        playerInputActions.UI.Cancel.performed += InputAction;
        playerInputActions.UI.AdvanceDialogue.started += InputActionStarted;
        playerInputActions.UI.AdvanceDialogue.performed += InputAction;
    }

    protected override void RemoveExtraUIActions()
    {
        playerInputActions.UI.Cancel.started -= InputActionStarted;
        playerInputActions.UI.Cancel.performed -= InputAction;
        playerInputActions.UI.AdvanceDialogue.started -= InputActionStarted;
        playerInputActions.UI.AdvanceDialogue.performed -= InputAction;
    }

    #region Applications & Select Anywhere

    protected override void OnEnable()
    {
        base.OnEnable();

        // Seeds hasFocus from the current application focus each time the object is enabled.
        hasFocus = Application.isFocused;
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();

        if (!hasFocus)
        {
            // Example: the player clicks the game window to refocus it. The press lands while
            // hasFocus is false, so the flag is set and the matching click action is ignored.
            if (playerInputActions.UI.Click.WasPressedThisFrame())
            {
                ignoreReleaseClickAction = true;
            }
        }
    }

    private void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            hasFocus = false;
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            hasFocus = true;
        }
        else
        {
            StartCoroutine(FocusOnFrame());
        }
    }

    public IEnumerator FocusOnFrame()
    {
        yield return new WaitForEndOfFrame();

        hasFocus = true;
    }
    #endregion

    #region Layout Type - used when exiting planet area and the virtual mouse needs to change layouts but this obj doesnt get its exit function called
    public override void UpdateLayoutType()
    {
        base.UpdateLayoutType();

        //HIDE CLICK IMAGE
        clickImage.enabled = false;

        // The click image stays hidden until the end of this frame, when RefreshLayoutType
        // re-enables it.
        StartCoroutine(RefreshLayoutType());
    }

    public IEnumerator RefreshLayoutType()
    {
        yield return new WaitForEndOfFrame();

        //return click image
        clickImage.enabled = true;
    }
    #endregion


    #region CLICK ACTION ONLY - select anywhere
    public override void ClickAction()
    {
        if (hasFocus)
        {
            //we dont want to execute logic when the player has been in a menu before focusing on the application
            if (ignoreReleaseClickAction)
            {
                // Clearing the flag here means only one click is swallowed.
                ignoreReleaseClickAction = false;
                return;
            }

            if (textTyper != null)
            { //this is used in dialogues

                textTyper.AdvanceText();
            }
            else if (execute != null)
            {
                execute.Invoke();
            }
        }
    }
    #endregion
}
