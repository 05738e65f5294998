/*
 * Rename window for one kind of target, chosen by nameToUse: a xeno, the active pod, a storage
 * bin, or a custom name held by player stats. Before opening, it fills the input field and
 * portrait from that target. Confirming, or going back, validates the name and opens a confirm
 * message box with ApplyCustomName subscribed; option 2 saves the name and sets a flag. When
 * selection returns after the box, the flag makes the window close itself. After closing, targets
 * are cleared, and a storage rename reopens the bin's storage window.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UI;



public class ScWndName : ScWindowBhvr
{
    [Header("WND NAME FIELD")]
    [SerializeField] private TextMeshProUGUI inputFieldSubject;
    [SerializeField] private TMP_InputField inputFieldName;
    [SerializeField] private Image objToNameImage;

    /// <summary>
    /// Serialized, so each window instance handles one kind of target.
    /// </summary>
    [SerializeField] private CustomNames nameToUse;

    /// <summary>
    /// Message key for the confirm box.
    /// </summary>
    [SerializeField] private string confirmNameKey;

    ScAnimalPodSave podSave;
    ScAnimalSave animalSave;
    ScStorageBin storageBin;

    const string NAME_BLANK_KEY = "name_blank_error";

    /// <summary>
    /// Set once a name is saved; SetFirstSelection then closes the window instead of selecting.
    /// </summary>
    bool closeAfterOverlayCloses = false;

    /// <summary>
    /// Tracks the subscription so the handler is added once and removed on disable.
    /// </summary>
    bool subscribeMessage = false;

    private void OnDisable()
    {
        // Removes the handler on disable so the window stops receiving option answers.
        if (subscribeMessage)
        {
            ScUIManager.Instance.OptionSelectedListeners -= ApplyCustomName;
            subscribeMessage = false;
        }
    }

    public void RenameSpecificXeno(ScAnimalSave animalSaveToSet)
    {
        animalSave = animalSaveToSet;
    }

    /// <summary>
    /// SetUpStorageName and AfterClosing read storageBin directly, so a Storage window needs this
    /// call before it opens.
    /// </summary>
    public void RenameStorageBin(ScStorageBin binToRename)
    {
        storageBin = binToRename;
    }

    public override void BeforeOpening()
    {
        closeAfterOverlayCloses = false;
        switch (nameToUse)
        {
            case CustomNames.Xeno:
                SetUpXenoName();
                break;
            case CustomNames.Pod:
                SetUpPodName();
                break;
            case CustomNames.Storage:
                SetUpStorageName();
                break;
            default:
                SetUpOtherName();
                break;
        }

        base.BeforeOpening();
    }


    void SetUpXenoName()
    {
        // With no specific xeno set, it falls back to the last hatched animal in the active pod.
        if(animalSave == null)
        {
            ScAnimalManager animalManager = ScGameManager.Instance.GetAnimalManager();
            podSave = animalManager.GetActivePodSave();
            animalSave = podSave.GetLastHatchedAnimalSave();
        }

        objToNameImage.sprite = animalSave.GetAnimalPortaitByStage();
        inputFieldName.text = animalSave.GetAnimalName();
    }

    void SetUpPodName()
    {
        ScAnimalManager animalManager = ScGameManager.Instance.GetAnimalManager();
        podSave = animalManager.GetActivePodSave();

        inputFieldName.text = podSave.GetPodName();
    }

    void SetUpStorageName()
    {
        string tempName = storageBin.GetStorageBinName();
        inputFieldName.text = tempName;
        objToNameImage.sprite = storageBin.GetStorageBinSprite(WalkDirection.Down);
    }

    void SetUpOtherName()
    {
        inputFieldName.text = ScPlayerStats.Instance.GetCustomName(nameToUse);
    }


    public override void SetFirstSelection()
    {
        // After a save, the window closes when selection comes back from the message box.
        if(closeAfterOverlayCloses)
        {
            CloseSelf();
            return;
        }
        ScInputManager.Instance.SetSelectable(defaultFirstSelect);
        base.SetFirstSelection();
    }

    public void OpenVirtualKeyboard()
    {
        
        // The keyboard gets the subject label and the current text; the result comes back through
        // UpdateInputFieldFromVirKeyboard.
        ScUIManager.Instance.OpenVirtualKeyboard(this, KeyboardLayout.English_Basic, inputFieldSubject.text, inputFieldName.text);
    }

    public void SetCustomName()
    {
        // A blank name is accepted as empty for storage bins; for any other target it shows an
        // error and the window stays open.
        if (inputFieldName.text == string.Empty || string.IsNullOrWhiteSpace(inputFieldName.text))
        {
            if (nameToUse == CustomNames.Storage)
            {
                inputFieldName.text = string.Empty;
                SetCustomNamePass();
                return;
            }
            ScUIManager.Instance.CreateMessageBox(NAME_BLANK_KEY);

        }
        else
        {
            SetCustomNamePass();

        }
    }

    void SetCustomNamePass()
    {
        // The guard avoids a second subscription if confirm is pressed again before answering.
        if (!subscribeMessage)
        {
            ScUIManager.Instance.OptionSelectedListeners += ApplyCustomName;
            subscribeMessage = true;
        }
        ScUIManager.Instance.CreateMessageBox(confirmNameKey);
    }

    public override void UpdateInputFieldFromVirKeyboard(string newInput)
    {
        inputFieldName.text = newInput;
    }

    public void ApplyCustomName(int optionSelected)
    {
        // Unsubscribes on any answer, so each confirm box triggers one apply.
        ScUIManager.Instance.OptionSelectedListeners -= ApplyCustomName;
        subscribeMessage = false;
        // Only option 2 saves; any other answer leaves the window open with the text unchanged.
        if(optionSelected == 2)
        {
            SaveCustomName();
            closeAfterOverlayCloses = true;
        }
    }

    public void SaveCustomName()
    {
        switch (nameToUse)
        {
            case CustomNames.Xeno:
                animalSave.RenameAlien(inputFieldName.text);
                break;
            case CustomNames.Pod:
                podSave.RenamePod(inputFieldName.text);
                break;
            case CustomNames.Storage:
                storageBin.RenameStorageBin(inputFieldName.text);
                break;
            default:
                ScPlayerStats playerStats = ScPlayerStats.Instance;
                playerStats.SetCustomName(nameToUse, inputFieldName.text);
                break;
        }
    }

    public override void GoBackOrClose()
    {
        // Back and close go through the same validation, so the window only closes after a
        // confirmed name.
        SetCustomName();
    }

    public override void AfterClosing()
    {
        base.AfterClosing();
        // While a cinematic is playing, closing also calls TextSetFinished on the UI manager.
        if (ScGameManager.Instance.GetGameControllerStat(GameControllers.CinematicPlaying))
        {
            ScUIManager.Instance.TextSetFinished();
        }

        if(nameToUse == CustomNames.Storage)
        {
            storageBin.OpenStorageWindow();
        }

        // Targets are cleared so the next opening resolves them again; a xeno falls back to the
        // last hatched one.
        animalSave = null;
        podSave = null;
        storageBin = null;
    }
}
