/*
 * Fills the library window for one topic. It keeps the subtopic books whose save IDs the holo-sim
 * save reports as unlocked, and shows one pooled ScWndLibraryBox per book with a new-flag from the
 * same save. Clicking a box opens ScWndLibraryOverlay. SetUpWindow must run before
 * SetLibraryTopic, which needs holoSimManager, and boxes report back through UserSeen to mark
 * entries as seen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScWndLibrary : ScWindowBhvr
{
    [SerializeField]
    TextMeshProUGUI libraryTopicHeader;
    [SerializeField]
    GameObject libraryBoxPrefab;
    [SerializeField]
    Transform libraryContent;
    [SerializeField]
    ScWndLibraryOverlay overlayLibrarySubtopic;

    List<ScWndLibraryBox> librarySubtopicBoxes =
        new List<ScWndLibraryBox>();
    List<ScItemData> unlockedSubtopics =
        new List<ScItemData>();
    string activeTopic;

    ScHoloSimManager holoSimManager;
    ScHoloSimSave holoSave;

    // public functions

    public override void SetUpWindow()
    {
        holoSimManager = ScGameManager.Instance.GetHoloSimManager();
        base.SetUpWindow();
    }

    public void SetLibraryTopic(ScLibraryTopicData libraryTopic)
    {
        // The save is fetched again on each topic change, so UserSeen writes to the save current
        // at the last SetLibraryTopic.
        holoSave = holoSimManager.GetHoloSimSave();
        activeTopic = libraryTopic.GetLibraryTopicString();
        libraryTopicHeader.text = activeTopic;
        ScItemData[] subtopicBooks = libraryTopic.GetSubtopicBooks();
        unlockedSubtopics = new List<ScItemData>();

        // check which subtopic books have been unlocked
        for (int subtopic = 0; subtopic < subtopicBooks.Length; subtopic++)
        {
            if (holoSave.
                IsLibraryContentUnlocked(
                subtopicBooks[subtopic].saveID))
            {
                unlockedSubtopics.Add(subtopicBooks[subtopic]);
            }
        }

        // create any additional subtopic boxes needed
        while (unlockedSubtopics.Count > librarySubtopicBoxes.Count)
        {
            // Boxes are pooled and never destroyed, so the pool only grows; for example, 5
            // unlocked books with 3 boxes creates 2 more.
            CreateLibraryBox();
        }

        // assign subtopic boxes to new data and disable extra boxes
        for (int libraryBox = 0; 
            libraryBox < librarySubtopicBoxes.Count; libraryBox++)
        {
            if (unlockedSubtopics.Count > libraryBox)
            {
                bool isNew = 
                    holoSave.
                    IsLibraryContentNew(
                        unlockedSubtopics[libraryBox].saveID);

                librarySubtopicBoxes[libraryBox].
                    SetUpSubtopicBox(
                        unlockedSubtopics[libraryBox],
                        isNew,
                        this);
            }
            else
            {
                // Boxes past the unlocked count are hidden, so 2 unlocked with 5 boxes hides the
                // last 3.
                librarySubtopicBoxes[libraryBox].DisableBox();
            }
        }
    }

    private void CreateLibraryBox()
    {
        ScWndLibraryBox libraryBox =
            Instantiate(
                libraryBoxPrefab,
                libraryContent.transform).
                GetComponent<ScWndLibraryBox>();

        librarySubtopicBoxes.Add(libraryBox);
    }


    // WINDOW / OVERLAY CONTROL

    public override void SetFirstSelection()
    {
        if (windowOpen)
        {
            // Rebuilds the content layout immediately so boxes activated this frame have positions
            // before one is selected.
            LayoutRebuilder.ForceRebuildLayoutImmediate(
                libraryContent as RectTransform);

            // Prefers the box last clicked, then the first box, then the window default.
            ScSelectableUI selectable = defaultFirstSelect;
            if (lastSelection != null)
            {
                selectable = lastSelection;
            }
            else if (librarySubtopicBoxes.Count > 0)
            {
                selectable = librarySubtopicBoxes[0];
            }

            ScInputManager.Instance.SetSelectable(selectable);
            base.SetFirstSelection();
        }
    }

    public void OpenLibrarySubtopic(ScItemData subtopic)
    {
        // Details are filled before opening so the overlay shows the chosen subtopic.
        overlayLibrarySubtopic.UpdateSubtopicDetails(subtopic, activeTopic);
        ScUIManager.Instance.OpenWindowOverlay(overlayLibrarySubtopic);
    }

    public void UserSeen(ScItemData librarySubtoic)
    {
        holoSave.MarkLibraryContentAsSeen(librarySubtoic.saveID);
    }
}
