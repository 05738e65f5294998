/*
 * Shows one tracked item group as a tally tile. The count summed over the given track actions
 * decides what appears: the real sprite, name, count and sell value, or the undiscovered
 * placeholders. SetUpTallyBoxItem must run before RefreshTallyBox, since RefreshTallyBox reads the
 * actions, group save and sample item that setup stores.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScWndCaptainTallyBox : ScSelectableUI
{
    [SerializeField] private Image itemImage;
    [SerializeField] private TextMeshProUGUI itemNameText;
    [SerializeField] private TextMeshProUGUI itemCountText;
    [SerializeField] private TextMeshProUGUI itemCreditText;

    [SerializeField] private Sprite undiscoveredIcon;

    /// <summary>
    /// Any one item from the group; its item data supplies the sprite, name and sell value, and is
    /// the key for reloading the group save.
    /// </summary>
    private ScTrackerSingleSave itemToRef;
    private ScTrackerGroupSave itemGroupSave;

    private TrackAction[] trackActions;

    public void SetUpTallyBoxItem(ScTrackerGroupSave itemGroupSaveToSet, TrackAction[] actionsToTrack)
    {
        trackActions = actionsToTrack;
        itemGroupSave = itemGroupSaveToSet;
        itemToRef = itemGroupSave.GetAnyItemInGroup();
        RefreshTallyBox();
    }

    public void ReloadTallySaveReference()
    {
        itemGroupSave = ScTrackerManager.Instance.GetTrackerItemGroupSave(itemToRef.itemDataRef);
        RefreshTallyBox();
    }

    public void RefreshTallyBox()
    {
        float itemCount = 0f;
        for (int i = 0; i < trackActions.Length; i++)
        {
            itemCount += itemGroupSave.GetTrackerGroupCount(trackActions[i]);
        }

        // Only a total of exactly zero hides the item; for example, counts of 3 and 2 across two
        // actions give 5, shown as "5".
        if (itemCount == 0)
        {
            itemImage.sprite = undiscoveredIcon;
            itemNameText.text = "????";
            itemCountText.text = "0";
            itemCreditText.text = "?";
        }
        else
        {
            itemImage.sprite = itemToRef.itemDataRef.itemSprite;
            itemNameText.text = itemToRef.itemDataRef.itemName;
            itemCountText.text = itemCount.ToString();
            itemCreditText.text = itemToRef.itemDataRef.sellValue.ToString();
        }
    }
}
