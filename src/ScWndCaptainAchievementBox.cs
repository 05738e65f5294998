/*
 * Shows one achievement's image, name and description in a selectable box. SetUpAchievementBox
 * stores the data and fills the box. RefreshAchievement re-reads the same data, so changes appear
 * without rebuilding the box.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndCaptainAchievementBox : ScSelectableUI
{
    [SerializeField] Image achieveImage;
    [SerializeField] TextMeshProUGUI achieveNameText;
    [SerializeField] TextMeshProUGUI achieveDescriptionText;

    private ScAchievementData achievementData;

    public void SetUpAchievementBox(ScAchievementData achievement)
    {
        achievementData = achievement;
        RefreshAchievement();
    }

    /// <summary>
    /// Requires SetUpAchievementBox first, because it reads the stored data.
    /// </summary>
    public void RefreshAchievement()
    {
        achieveImage.sprite = achievementData.GetAchievementImage();
        achieveNameText.text = achievementData.GetAchievementName();
        achieveDescriptionText.text = achievementData.GetAchievementDescription();
    }
}
