/*
 * Selectable image-and-text panel for one board entry. RefreshMicrobeStats reads the found count
 * from the tracker save. If none have been found, it shows the type's hidden icon, "????" and
 * "0u". Otherwise it shows the real sprite, the name and the sample record with "u". A reward
 * shows a found-versus-required tally; null shows the complete text instead.
 */
using UnityEngine;
using UI;

public class ScWndMicrobeBoardBoxDetails : ScSelectableUI
{
    [SerializeField] private UnityEngine.UI.Image microbeImage;
    [SerializeField] private TMPro.TextMeshProUGUI microbeName;
    [SerializeField] private TMPro.TextMeshProUGUI microbeRecord;
    [SerializeField] private GameObject tallyTextObj;
    [SerializeField] private TMPro.TextMeshProUGUI microbesFound;
    [SerializeField] private TMPro.TextMeshProUGUI microbesGoal;
    [SerializeField] private GameObject completeText;

    /// <summary>
    /// Found count from the tracker, stored as a float.
    /// </summary>
    float microbesCaught;

    ScMicrobeGroupSave microbeSingleSave;

    ScWndMicrobeBoard wndMicrobe;

    public void SetUpMicrobeBoxDetails(ScMicrobeGroupSave microbeSinSave, ScWndMicrobeBoard wndMicrobeBoard)
    {
        microbeSingleSave = microbeSinSave;
        wndMicrobe = wndMicrobeBoard;
    }

    public void RefreshMicrobeStats(ScMicrobeCounterData microbeReward)
    {
        ScTrackerSave trackSave = ScTrackerManager.Instance.GetTrackerSave();

        microbesCaught = trackSave.GetItemGroupCount(microbeSingleSave.itemData, TrackAction.Found);
        // Below 1 means the microbe has not been found yet.
        if(microbesCaught < 1)
        {
            microbeImage.sprite = wndMicrobe.GetHiddenMicrobeIcon(microbeSingleSave.itemData.microbeData.microbeType);
            microbeName.text = "????";
            microbeRecord.text = "0u";
        }
        else
        {
            microbeImage.sprite = microbeSingleSave.itemData.itemSprite;
            microbeName.text = microbeSingleSave.itemData.itemName;

            microbeRecord.text = trackSave.GetMicrobeSampleRecord(microbeSingleSave.itemData) + "u";
        }

        if(microbeReward == null)
        {
            tallyTextObj.SetActive(false);
            completeText.SetActive(true);
            // The early return leaves the tally texts as they were.
            return;
        }
        microbesGoal.text = microbeReward.GetMicrobeCountRequired().ToString();
        // E.g. 3 found toward a goal of 5 shows "3" and "5".
        microbesFound.text = microbesCaught.ToString();
        tallyTextObj.SetActive(true);
        completeText.SetActive(false);
    }


}
