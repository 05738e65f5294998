/*
 * Builds the achievements tab with one box per achievement from the achievement manager,
 * instantiating a prefab under the content object. Later updates only refresh those boxes. The
 * first selectable is the first box, taken after a forced layout rebuild, or the default when
 * there are no boxes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScWndCaptainTabAchieve : ScWindowBhvrTab
{
    [SerializeField] GameObject achieveBoxPrefab;
    [SerializeField] GameObject achieveContent;

    ScAchievementManager achieveManager;

    private List<ScWndCaptainAchievementBox> achieveBoxes = new List<ScWndCaptainAchievementBox>();

    /// <summary>
    /// Each call instantiates a full new set of boxes; RefreshAchievements is the call that updates
    /// existing ones.
    /// </summary>
    public void SetUpAchievementWindow()
    {
        achieveManager = ScGameManager.Instance.GetAchievementManager();
        SetUpAchievementBoxes();
    }

    private void SetUpAchievementBoxes()
    {
        Dictionary<string, ScAchievementData> achieveList = achieveManager.GetAllAchievements();
        // Boxes follow the dictionary's enumeration order, which is not a sorted order.
        foreach (ScAchievementData achievement in achieveList.Values)
        {
            GameObject achieveObj = Instantiate(achieveBoxPrefab, achieveContent.transform);
            ScWndCaptainAchievementBox achieveBox = achieveObj.GetComponent<ScWndCaptainAchievementBox>();
            achieveBoxes.Add(achieveBox);
            achieveBox.SetUpAchievementBox(achievement);
        }
    }

    public void RefreshAchievements()
    {
        for (int i = 0; i < achieveBoxes.Count; i++)
        {
            achieveBoxes[i].RefreshAchievement();
        }
    }

    public override ScSelectableUI GetFirstSelectionTab()
    {
        // refresh content size
        LayoutRebuilder.ForceRebuildLayoutImmediate(achieveContent.transform as RectTransform);

        // With no achievements, selection falls back to defaultFirstSelect.
        if (achieveBoxes.Count > 0)
        {
            return achieveBoxes[0];
        }

        return defaultFirstSelect;
    }
}
