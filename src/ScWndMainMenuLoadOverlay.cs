/*
 * Lists save files as ScWndMainMenuSaveBox entries under saveBoxParent and handles load, clone and
 * delete requests from them. Clones are deferred: CloneWhenInFocus records the save ID, and
 * SetFirstSelectionOverlay performs the clone the next time the overlay sets focus. lastSelectable
 * carries the box to refocus across these steps and is cleared each time the overlay opens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScWndMainMenuLoadOverlay : ScWindowBhvrOverlay
{
    [SerializeField]
    ScWndMainMenu wndMainMenu;
    [SerializeField]
    GameObject darkOverlay;
    [SerializeField]
    GameObject saveBoxPrefab;
    [SerializeField]
    GameObject saveBoxParent;
    [SerializeField]
    GameObject noSavesOverlay;

    List<ScWndMainMenuSaveBox> saveBoxes =
        new List<ScWndMainMenuSaveBox>();

    ScSelectableUI lastSelectable;
    string saveFileToClone = string.Empty;

    // INITIALIZATION/SET UP

    public IEnumerator SetUpSaveFiles()
    {
        Dictionary<string, ScPlayerSave> saves = 
            ScGameManager.Instance.GetAllSaves();

        noSavesOverlay.SetActive(saves.Count < 1);

        // Keys and values are copied in one pass over the dictionary, so index i in both lists
        // refers to the same save.
        List<string> saveKeys = new List<string>();
        List<ScPlayerSave> saveData = new List<ScPlayerSave>();

        foreach (string save in saves.Keys)
        {
            saveKeys.Add(save);
            saveData.Add(saves[save]);
        }

        // Starts a new list, so each call instantiates one new box per save rather than reusing
        // earlier ones.
        saveBoxes = new List<ScWndMainMenuSaveBox>();

        while (saveData.Count > saveBoxes.Count)
        {
            CreateSaveBox();
        }

        for (int saveBox = 0; saveBox < saveBoxes.Count; saveBox++)
        {
            saveBoxes[saveBox].
                UpdateSaveDetails(saveKeys[saveBox], saveData[saveBox]);
        }

        yield return null;
    }

    public ScWndMainMenuSaveBox CreateSaveBox()
    {
        ScWndMainMenuSaveBox saveBox =
            Instantiate(
                saveBoxPrefab, saveBoxParent.transform).
                GetComponent<ScWndMainMenuSaveBox>();

        // The back-reference lets the box route load, clone and delete through this overlay.
        saveBox.SetWndLoadOverlay(this);
        saveBoxes.Add(saveBox);

        return saveBox;
    }

    // WINDOW / OVERLAY CONTROL

    public override void BeforeOpeningOverlay()
    {
        base.BeforeOpeningOverlay();

        // Each opening starts focus from the first save box rather than the previous choice.
        lastSelectable = null;
    }

    public override void AfterOpeningOverlay()
    {
        base.AfterOpeningOverlay();
        darkOverlay.SetActive(true);
    }

    public override void SetFirstSelectionOverlay()
    {
        // create clone first here so boxes can stay active
        // while in the selectable list
        if (saveFileToClone != string.Empty)
        {
            // Cloning here, while the overlay takes focus, keeps the new box active when the
            // selectable list is refreshed, and the layout rebuild gives it a position before
            // selection.
            CloneSave();

            LayoutRebuilder.ForceRebuildLayoutImmediate(
                saveBoxParent.transform as RectTransform);
        }

        ScSelectableUI selectable = defaultFirstSelect;

        if (lastSelectable != null)
        {
            selectable = lastSelectable;
        }
        else if (saveBoxes.Count > 0)
        {
            // Picks the details box of the first active save box, skipping hidden ones.
            for (int saveBox = 0; saveBox < saveBoxes.Count; saveBox++)
            {
                if (saveBoxes[saveBox].gameObject.activeSelf)
                {
                    selectable =
                        saveBoxes[saveBox].GetSaveDetailsBox();
                    break;
                }
            }
        }

        ScInputManager.Instance.SetSelectable(selectable);
        base.SetFirstSelectionOverlay();
    }

    public void SetLastSaveBoxSelection(ScSelectableUI lastSelectableToSet)
    {
        lastSelectable = lastSelectableToSet;
    }

    public void LoadSave(string saveID)
    {
        wndMainMenu.PrepSaveToLoad(saveID);
        // PrepSaveToLoad flags the main menu to start the game on its next SetFirstSelection.
        ScUIManager.Instance.CloseWindowOverlay(this);
    }

    public void CloneWhenInFocus(string saveToClone)
    {
        saveFileToClone = saveToClone;
    }

    private void CloneSave()
    {
        ScGameManager.Instance.CloneSave(saveFileToClone);

        // A box is added only when the manager reports an active save after cloning, and it is
        // named and filled from that save.
        if (ScGameManager.Instance.GetActiveSave() != null)
        {
            ScWndMainMenuSaveBox saveBox = CreateSaveBox();

            saveBox.UpdateSaveDetails(
                ScGameManager.Instance.GetActiveSaveName(),
                ScGameManager.Instance.GetActiveSave());

            // Refreshes navigation so the new box can be selected, then makes it the focus target.
            ScInputManager.Instance.ForceRefreshSelectableUIList();

            SetLastSaveBoxSelection(saveBox.GetSaveDetailsBox());
        }

        saveFileToClone = string.Empty;
    }

    public void DeleteSave(string saveID, ScWndMainMenuSaveBox saveBox)
    {
        // Focus moves to the box before the deleted one, so deleting index 2 selects index 1.
        // Deleting index 0 clears lastSelectable, so the first active box or the default gets
        // focus.
        for (int saveIndex = 0; saveIndex < saveBoxes.Count; saveIndex++)
        {
            if (saveBox == saveBoxes[saveIndex])
            {
                if (saveIndex == 0)
                {
                    // going to the main load button
                    lastSelectable = null;
                    break;
                }
                else
                {
                    int nextSaveIndex = saveIndex - 1;

                    if (nextSaveIndex < saveBoxes.Count &&
                          nextSaveIndex >= 0)
                    {
                        // going to next save
                        lastSelectable =
                            saveBoxes[nextSaveIndex].GetSaveDetailsBox();
                        break;
                    }
                    else
                    {
                        // is last one... default select
                        lastSelectable = null;
                        break;
                    }
                }
            }
        }

        ScGameManager.Instance.DeleteSaveFile(saveID);

        // Removed from the list before reselecting because Destroy takes effect only at the end of
        // the frame, and the object would otherwise still count as active.
        saveBoxes.Remove(saveBox);

        Destroy(saveBox.gameObject);

        SetFirstSelectionOverlay();
    }

    public override void AfterClosingOverlay()
    {
        base.AfterClosingOverlay();
        darkOverlay.SetActive(false);
    }
}
