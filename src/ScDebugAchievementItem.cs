/*
 * One clickable row in the debug achievement list, holding either an enemy or a quest, and
 * forwarding a click to the controller that created it. Setting null data hides the row, which is
 * how the controller retires unused pooled boxes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class ScDebugAchievementItem : ScSelectableUI
{
    [SerializeField] private Image itemImage;
    [SerializeField] private TextMeshProUGUI itemName;

    ScDebugAchievementController achievementController;

    ScEnemyData enemyData;
    ScQuestData questData;

    public void NewAchievementBox(ScDebugAchievementController debugController)
    {
        achievementController = debugController;
    }

    public void SetUpEnemyData(ScEnemyData enemyDataToSet)
    {
        // Clearing first means a box reused from an enemy list for a quest list drops the old
        // enemy, so ClickAction cannot fire the wrong kind.
        ClearAllData();

        enemyData = enemyDataToSet;

        if (enemyData == null)
        {
            this.gameObject.SetActive(false);
            return;
        }

        itemImage.sprite = enemyData.GetEnemyPortrait();
        itemName.text = enemyData.GetEnemyName();

        this.gameObject.SetActive(true);
    }

    public void SetUpQuestData(ScQuestData questDataToSet)
    {
        ClearAllData();

        questData = questDataToSet;

        if (questData == null)
        {
            this.gameObject.SetActive(false);
            return;
        }

        // Quest rows show the owning NPC's neutral portrait.
        itemImage.sprite = questData.GetNPCOwner().GetPortrait(NPCPortrait.Neutral);
        itemName.text = questData.name;

        this.gameObject.SetActive(true);
    }

    public void ClearAllData()
    {
        enemyData = null;
        questData = null;
    }

    public override void ClickAction()
    {
        // Enemy is checked first, but since each setup clears both fields, at most one is set.
        if (enemyData != null)
        {
            achievementController.TrackAchievementForEnemy(enemyData);
        }
        else if (questData != null)
        {
            achievementController.TrackAchievementForQuest(questData);
        }
    }
}
