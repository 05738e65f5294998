/*
 * Builds the tally tab, which lists tracker groups in several categories, one guide per category.
 * Setup creates one box per tracker group for each item type a guide covers, under that guide's
 * content parent, then sets the guide's first selection. After setup, boxes are only reloaded or
 * refreshed. tallyIndex picks the visible guide: the arrows cycle it with wraparound, SetCategory
 * updates the headers and shows only that guide, and opening resets to the first category.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScWndCaptainTabTally : ScWindowBhvrTab
{
    [SerializeField] ScItemTallyGuide[] tallyGuides;
    [SerializeField] TMPro.TextMeshProUGUI tallyCategoryHeader;
    [SerializeField] TMPro.TextMeshProUGUI actionCategoryHeader;
    [SerializeField] GameObject tallyBoxPrefab;

    private List<ScSelectableUI> firstSelectPerGuide = new List<ScSelectableUI>();
    private List<ScWndCaptainTallyBox> tallyBoxes = new List<ScWndCaptainTallyBox>();
    /// <summary>
    /// Kept within 0 to tallyGuides.Length - 1 by the category controls.
    /// </summary>
    private int tallyIndex = 0;

    #region Setup
    public void SetUpTallyWindow()
    {
        for (int i = 0; i < tallyGuides.Length; i++)
        {
            tallyGuides[i].SetUpTallyGuide();
            ItemType[] trackerTypes = tallyGuides[i].GetItemTypesForTallySection();
            for (int u = 0; u < trackerTypes.Length; u++)
            {
                // Every group key of the item type's tracker save becomes one box.
                Dictionary<string, ScTrackerGroupSave> tallySave = ScTrackerManager.Instance.GetTrackerItemTypeSave(trackerTypes[u]).GetTrackerGroupList();
                SetUpTallyBoxes(tallySave, tallyGuides[i]);
            }

            tallyGuides[i].SetFirstSelectContent();
        }
    }

    public void SetUpTallyBoxes(Dictionary<string, ScTrackerGroupSave> itemsByGroup, ScItemTallyGuide tallyGuide)
    {
        int i = 0;
        foreach (string n in itemsByGroup.Keys)
        {
            GameObject tallyObj = Instantiate(tallyBoxPrefab, tallyGuide.GetContentParent());
            // The suffix counter restarts on each call, so two item types with 2 groups each give
            // suffixes 0, 1, 0, 1.
            tallyObj.name = tallyObj.name + i;
            i++;
            ScWndCaptainTallyBox tallyBoxItem = tallyObj.GetComponent<ScWndCaptainTallyBox>();
            tallyBoxes.Add(tallyBoxItem);
            // Each box gets the guide's tracked actions along with its group save.
            tallyBoxItem.SetUpTallyBoxItem(itemsByGroup[n], tallyGuide.GetActionsToTrack());
        }
    }

    /// <summary>
    /// Makes each box fetch its tracker save reference again.
    /// </summary>
    public void ReloadTallySaves()
    {
        for (int i = 0; i < tallyBoxes.Count; i++)
        {
            tallyBoxes[i].ReloadTallySaveReference();
        }
    }

    public void RefreshTallyIndex()
    {
        // Opening always returns to the first category before every box refreshes.
        tallyIndex = 0;
        SetCategory();

        for (int i = 0; i < tallyBoxes.Count; i++)
        {
            tallyBoxes[i].RefreshTallyBox();
        }
    }
    #endregion

    #region CategoryControls
    public void IncreaseCategory()
    {
        tallyIndex++;
        // With 3 guides, index 2 steps to 3 and wraps to 0.
        if (tallyIndex > tallyGuides.Length-1)
        {
            tallyIndex = 0;
        }

        SetCategory();
    }

    public void DecreaseCategory()
    {
        tallyIndex--;
        // With 3 guides, index 0 steps to -1 and wraps to 2.
        if (tallyIndex < 0)
        {
            tallyIndex = tallyGuides.Length-1;
        }

        SetCategory();
    }

    public void SetCategory()
    {
        tallyCategoryHeader.text = tallyGuides[tallyIndex].GetTallyHeaderName();
        actionCategoryHeader.text = tallyGuides[tallyIndex].GetActionHeaderName();

        // swap categories
        for (int i = 0; i < tallyGuides.Length; i++)
        {
            // Only the guide at tallyIndex shows its scroll view.
            tallyGuides[i].SetScrollViewObj(i == tallyIndex);
        }        
    }

    public override ScSelectableUI GetFirstSelectionTab()
    {
        // The layout is rebuilt before the guide's first selectable is read; a guide without one
        // falls back to the default.
        LayoutRebuilder.ForceRebuildLayoutImmediate(tallyGuides[tallyIndex].GetContentParent() as RectTransform);
        if (tallyGuides[tallyIndex].GetTallyFirstSelect() != null)
        {
            return tallyGuides[tallyIndex].GetTallyFirstSelect();
        }

        return defaultFirstSelect;
    }
    #endregion
}
