/*
 * Edits the player's look through an indoor tab and an outdoor tab, showing one at a time, next to
 * a preview model. SetUpWindow fetches the customization manager once. BeforeOpening resets the
 * preview and both tabs, hides the close button during a cinematic, and opens the indoor tab.
 * Going back raises a confirm message box: ApplyChanges subscribes to the UI manager's option
 * event, and ApplyChangesOption unsubscribes and may set closeAfterOverlayCloses.
 * SetFirstSelection reads that flag when focus returns and closes the window. The four index
 * helpers step around an array in a circle, skipping locked entries.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScWndCustomization : ScWindowBhvr
{
    [SerializeField] private ScWndCustomizationTabIndoor tabCustomizationIndoor;
    [SerializeField] private ScWndCustomizationTabOutdoor tabCustomizationOutdoor;
    [SerializeField] private string confirmKey;

    [SerializeField] private ScWndUIPlayer uiplayerModel;
    [SerializeField] private GameObject btnClose;


    private ScPlayerCustomize playerCustomize;
    private ScPlayerCustomizeSave customSave;

    /// <summary>
    /// Records that the handler is attached, so OnDisable can detach it if the window is disabled
    /// while the message box is still waiting.
    /// </summary>
    private bool subscribed;
    /// <summary>
    /// Set by ApplyChangesOption and cleared on every opening; it tells the next SetFirstSelection
    /// call to close instead of selecting.
    /// </summary>
    private bool closeAfterOverlayCloses;
    private bool closeBtnPressed;

    private void OnDisable()
    {
        if (subscribed)
        {
            ScUIManager.Instance.OptionSelectedListeners -= ApplyChangesOption;
        }
    }

    public override void SetUpWindow()
    {
        base.SetUpWindow();
        playerCustomize = ScGameManager.Instance.GetPlayerCustomizationManager();
        uiplayerModel.SetColors(playerCustomize.GetSwapColors());
        tabCustomizationIndoor.SetUpTabWindow();
        tabCustomizationOutdoor.SetUpTabWindow();
    }

    public override void BeforeOpening()
    {
        closeAfterOverlayCloses = false;
        uiplayerModel.SetColors(playerCustomize.GetSwapColors());
        uiplayerModel.SetUIPlayer(playerCustomize.GetPlayerCustomizationSave());
        tabCustomizationIndoor.ResetTabWindow();
        tabCustomizationOutdoor.ResetTabWindow();

        if (ScGameManager.Instance.GetGameControllerStat(GameControllers.CinematicPlaying))
        {
            btnClose.SetActive(false);
        }
        else
        {
            btnClose.SetActive(true);
        }

        OpenCustomizationIndoor();
    }

    public override void SetFirstSelection()
    {
        // Tab switches also call this, so the close request is handled on whichever call comes
        // first after the answer.
        if (closeAfterOverlayCloses)
        {
            CloseSelf();
            return;
        }

        if (windowOpen)
        {
            // Falls back to defaultFirstSelect when neither tab is active.
            ScSelectableUI firstSelection = defaultFirstSelect;
            if (tabCustomizationIndoor.gameObject.activeSelf)
            {
                firstSelection = tabCustomizationIndoor.GetFirstSelectionTab();
            } else if (tabCustomizationOutdoor.gameObject.activeSelf)
            {
                firstSelection = tabCustomizationOutdoor.GetFirstSelectionTab();

            }
            ScInputManager.Instance.SetSelectable(firstSelection);
            base.SetFirstSelection();
        }
    }

    public void OpenCustomizationIndoor()
    {
        tabCustomizationOutdoor.gameObject.SetActive(false);
        tabCustomizationIndoor.gameObject.SetActive(true);
        uiplayerModel.SetUIPlayerMode(true);
        SetFirstSelection();
    }

    public void OpenCustomizationOutdoor()
    {
        tabCustomizationIndoor.gameObject.SetActive(false);
        tabCustomizationOutdoor.gameObject.SetActive(true);
        uiplayerModel.SetUIPlayerMode(false);
        SetFirstSelection();
    }


    public override void AfterClosing()
    {
        base.AfterClosing();
    }

    public override void GoBackOrClose()
    {
        bool isCinematic = ScGameManager.Instance.GetGameControllerStat(GameControllers.CinematicPlaying);
        // During a cinematic closeBtnPressed is false, so only option 2 closes the window; any
        // other answer leaves it open with its edits kept.
        ApplyChanges(!isCinematic);
    }

    public void ApplyChanges(bool closeBtn)
    {
        ScUIManager.Instance.CreateMessageBox(confirmKey);
        ScUIManager.Instance.OptionSelectedListeners += ApplyChangesOption;
        subscribed = true;
        closeBtnPressed = closeBtn;
    }


    public void ApplyChangesOption(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -= ApplyChangesOption;
        subscribed = false;

        // Option 2 closes the window without calling ResetChanges, so the tabs' current edits
        // stay.
        if (optionSelected == 2)
        {
            closeAfterOverlayCloses = true;
            return;
        }

        // Any other answer, given after the close button, reverts both tabs and then closes.
        if (closeBtnPressed)
        {
            ResetChanges();
            closeAfterOverlayCloses = true;
        }
    }

    public void ResetChanges()
    {
        tabCustomizationIndoor.ResetChanges();
        tabCustomizationOutdoor.ResetChanges();
    }

    public int GetAttachmentIndexIncrease(ScItemDataCustomize[] attachData, int startingIndex)
    {
        // Moves forward to the next unlocked entry, wrapping to the start. With a length of 4, a
        // start of 2, and only indexes 0 and 2 unlocked, index 3 is skipped and 0 is returned.
        for (int i = (startingIndex+1); i < attachData.Length; i++)
        {
            if (!attachData[i].locked)
            {
                return i;
            }
        }

        // This wrap loop includes startingIndex itself, so when the start is the only unlocked
        // entry it is returned. When every entry is locked, the start is returned unchanged.
        for (int i = 0; i <= startingIndex; i++)
        {
            if (!attachData[i].locked)
            {
                return i;
            }
        }
        return startingIndex;
    }


    public int GetAttachmentIndexDecrease(ScItemDataCustomize[] attachData, int startIndex)
    {
        // Mirror of the increase helper: it walks backward, then wraps from the last index down to
        // startIndex. From a start of 1 with index 0 locked, the search continues at the end of
        // the array.
        for (int i = (startIndex-1); i >= 0; i--)
        {
            if (!attachData[i].locked)
            {
                return i;
            }
        }

        for (int i = (attachData.Length - 1); i >= startIndex; i--)
        {
            if (!attachData[i].locked)
            {
                return i;
            }
        }
        return startIndex;
    }

    /// <summary>
    /// Uses the same forward wrap-and-skip-locked search as GetAttachmentIndexIncrease, applied to
    /// color entries.
    /// </summary>
    public int GetColorIndexIncrease(ScItemDataCustomize[] colorData, int startIndex)
    {
        for (int i = (startIndex+1); i < colorData.Length; i++)
        {
            if (!colorData[i].locked)
            {
                return i;
            }
        }

        for (int i = 0; i <= startIndex; i++)
        {
            if (!colorData[i].locked)
            {
                return i;
            }
        }
        return startIndex;
    }


    /// <summary>
    /// Uses the same backward wrap search as GetAttachmentIndexDecrease; it returns startIndex when
    /// no other entry is unlocked.
    /// </summary>
    public int GetColorIndexDecrease(ScItemDataCustomize[] colorData, int startIndex)
    {
        for (int i = (startIndex-1); i >= 0; i--)
        {
            if (!colorData[i].locked)
            {
                return i;
            }
        }

        for (int i = (colorData.Length - 1); i >= startIndex; i--)
        {
            if (!colorData[i].locked)
            {
                return i;
            }
        }
        return startIndex;
    }


}
