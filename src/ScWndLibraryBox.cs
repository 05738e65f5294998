/*
 * Shows one library subtopic entry with a new-marker. Clicking it opens the subtopic's details
 * through the owning ScWndLibrary, and the marker clears once the entry is seen.
 */
using UnityEngine;
using TMPro;

public class ScWndLibraryBox : ScSelectableUI
{
    [SerializeField]
    TextMeshProUGUI subtopicText;
    [SerializeField]
    GameObject newSubtopicIcon;

    ScItemData subtopicData;
    ScWndLibrary wndLibrary;

    // public functions

    public void SetUpSubtopicBox(
        ScItemData subtopicDataToSet, bool isNew, ScWndLibrary wndLibraryToSet)
    {
        wndLibrary = wndLibraryToSet;
        subtopicData = subtopicDataToSet;
        subtopicText.text = subtopicData.bookData.GetLibrarySubtopicText();

        newSubtopicIcon.SetActive(isNew);

        if (isNew)
        {
            wndLibrary.AddToNotifyWhenSeenList(this);
        }

        this.gameObject.SetActive(true);
    }

    // WINDOW / OVERLAY CONTROL

    public override void ClickAction()
    {
        // Stored so returning from the overlay reselects this box.
        wndLibrary.SetLastSelection(this);
        wndLibrary.OpenLibrarySubtopic(subtopicData);
        HasBeenSeen();
    }

    public void DisableBox()
    {
        gameObject.SetActive(false);
    }
    public override void HasBeenSeen()
    {
        base.HasBeenSeen();

        // The icon state guards the save write, so each setup marks the entry as seen at most
        // once.
        if (newSubtopicIcon.activeSelf)
        {
            newSubtopicIcon.SetActive(false);
            wndLibrary.UserSeen(subtopicData);
        }
    }
}
