/*
 * Shows one library subtopic's image, topic, subtopic and body text, all filled by
 * UpdateSubtopicDetails before the overlay opens, and focuses the default element when the overlay
 * gains focus.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScWndLibraryOverlay : ScWindowBhvrOverlay
{
    [Header("LIBRARY SUBTOPIC DETAILS")]
    [SerializeField]
    Image subtopicImage;
    [SerializeField]
    TextMeshProUGUI topicText;
    [SerializeField]
    TextMeshProUGUI subtopicText;
    [SerializeField]
    TextMeshProUGUI bodyText;

    ScItemData subtopicData;

    // PUBLIC FUNCTIONS

    public void UpdateSubtopicDetails(
        ScItemData subtopicDataToSet, string mainTopicText)
    {
        subtopicData = subtopicDataToSet;

        // Set Details
        subtopicImage.sprite = subtopicData.bookData.GetLibraryImage();
        topicText.text = mainTopicText;
        subtopicText.text =
            subtopicData.bookData.GetLibrarySubtopicText();
        bodyText.text = 
            subtopicData.bookData.GetLibraryText();
        // Regenerates the TextMeshPro mesh at once so the new body text's size and layout are
        // current in this frame.
        bodyText.ForceMeshUpdate();
    }

    // WINDOW / OVERLAY CONTROL

    public override void SetFirstSelectionOverlay()
    {
        ScInputManager.Instance.SetSelectable(defaultFirstSelect);
        base.SetFirstSelectionOverlay();
    }

    public override void GoBackOrClose()
    {
        base.GoBackOrClose();
    }
}
