/*
 * Holds one save entry. It shows details through saveDetails and sends load, clone and delete
 * through the load overlay, with clone and delete asking for confirmation in a message box first.
 * Each confirmation subscribes a handler to ScUIManager's option event; the handler unsubscribes
 * on its first call, and OnDisable removes any still pending.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndMainMenuSaveBox : MonoBehaviour
{
    [SerializeField]
    ScWndMainMenuSaveDetails saveDetails;
    [SerializeField]
    string confirmCloneKey;
    [SerializeField]
    string confirmDeleteKey;
    [SerializeField]
    string errorSavesFullKey;

    /// <summary>
    /// Set by UpdateSaveDetails and passed back as the save ID for load, clone and delete.
    /// </summary>
    string saveName;
    Texture2D customTex;
    ScWndMainMenuLoadOverlay wndLoadOverlay;

    bool subscribeCloneOptions = false;
    bool subscribeDeleteOptions = false;

    public ScSelectableUI GetSaveDetailsBox()
    {
        return saveDetails;
    }

    private void OnDisable()
    {
        if (subscribeCloneOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -=
                        CloneOptionSelected;
            subscribeCloneOptions = false;
        }

        if (subscribeDeleteOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -=
                        DeleteOptionSelected;
            subscribeDeleteOptions = false;
        }
    }

    public void SetWndLoadOverlay(ScWndMainMenuLoadOverlay mainOverlay)
    {
        wndLoadOverlay = mainOverlay;
    }

    public void UpdateSaveDetails(string saveString, ScPlayerSave playerLoad)
    {
        saveName = saveString;
        saveDetails.UpdateSaveDetails(playerLoad);

        gameObject.SetActive(true);
    }

    public void LoadSaveFile()
    {
        wndLoadOverlay.LoadSave(saveName);
    }

    public void CloneSaveFile()
    {
        // Recorded before asking so focus returns here after the message box or clone.
        wndLoadOverlay.SetLastSaveBoxSelection(GetSaveDetailsBox());

        // Same 10-save cap as a new game; at 10 the save-full message shows and no handler is
        // subscribed.
        if (ScGameManager.Instance.GetAllSaves().Count < 10)
        {
            ScUIManager.Instance.OptionSelectedListeners +=
                        CloneOptionSelected;
            subscribeCloneOptions = true;

            ScUIManager.Instance.CreateMessageBox(confirmCloneKey);
        }
        else
        {
            ScUIManager.Instance.CreateMessageBox(errorSavesFullKey);
        }
    }
    public void DeleteSaveFile()
    {
        wndLoadOverlay.SetLastSaveBoxSelection(GetSaveDetailsBox());

        ScUIManager.Instance.OptionSelectedListeners +=
                        DeleteOptionSelected;

        subscribeDeleteOptions = true;

        ScUIManager.Instance.CreateMessageBox(confirmDeleteKey);
    }

    public void CloneOptionSelected(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -=
                        CloneOptionSelected;

        subscribeCloneOptions = false;

        // Acts only on option index 2; any other answer just ends the subscription. The clone
        // itself waits until the overlay next takes focus.
        if (optionSelected == 2)// index starts with 0
        {
            wndLoadOverlay.CloneWhenInFocus(saveName);
        }
    }

    public void DeleteOptionSelected(int optionSelected)
    {
        ScUIManager.Instance.OptionSelectedListeners -=
                        DeleteOptionSelected;

        subscribeDeleteOptions = false;

        if (optionSelected == 2)// index starts with 0
        {
            // The overlay deletes the file and destroys this box's GameObject.
            wndLoadOverlay.DeleteSave(saveName, this);
        }
    }
}
