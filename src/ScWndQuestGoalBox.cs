/*
 * Renders one goal row in the quest detail tab. SetGoalData fills both a basic and an enemy
 * variant of the row, then shows exactly one of them. The enemy variant is used only for timed
 * quests whose save reports an enemy target. Progress numbers appear only for incomplete goals
 * that ask for them, and a locked goal stays laid out but fully transparent.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScWndQuestGoalBox : MonoBehaviour
{
    [SerializeField] private CanvasGroup canvasGroup;
    [SerializeField] private GameObject basicDetails;
    [SerializeField] private TextMeshProUGUI basicGoalDescrip;
    [SerializeField] private GameObject checkbox;
    [SerializeField] private GameObject checkmark;
    [SerializeField] private GameObject enemyDetails;
    [SerializeField] private TextMeshProUGUI enemyGoalDescrip;
    [SerializeField] private GameObject enemyCheckbox;
    [SerializeField] private GameObject enemyCheckmark;
    [SerializeField] private Image enemyImage;
    [SerializeField] private GameObject goalNumbers;
    [SerializeField] private TextMeshProUGUI goalProgressText;
    [SerializeField] private TextMeshProUGUI goalsRequiredText;

    private ScGoalData goalData;
    private ScQuestSave questSave;

    public void SetGoalData(ScGoalData goalDataToSet, int goalIndex, ScQuestSave questSaveToSet)
    {
        goalData = goalDataToSet;
        questSave = questSaveToSet;
        SetUpGoalDescription(questSave.questData.GetGoalDescription(goalIndex));
        //set the goals if not completed and should be shown
        if (goalData.GetGoalState() != GoalState.Complete && goalData.ShowProgressWithNumbers())
        {
            SetUpNumbersBox();
        }
        else
        {
            // Hidden by zero scale rather than deactivation, so the object stays active while
            // taking up no visible size.
            goalNumbers.transform.localScale = Vector3.zero;
        }
        SetUpCheckBox();

        bool useEnemyBox = false;

        //check if enemy needs to be set
        if (questSave.questData.GetQuestType() == QuestType.Timed)
        {
            // Timed quests are expected to carry an ScQuestSaveTertiary save; any other save type
            // makes this cast throw.
            ScQuestSaveTertiary quest = (ScQuestSaveTertiary)questSave;
            if (quest.IsEnemyQuest())
            {
                enemyImage.sprite = quest.GetEnemyToKill().GetEnemyPortrait();
                useEnemyBox = true;
            }
        }

        SetUpGoalBoxType(useEnemyBox);
        // The row is activated even when its goal is locked; locking is handled only through the
        // canvas group alpha.
        this.gameObject.SetActive(true);

        //after everything is set, check if goal locked
        RevealGoal(goalData.IsGoalUnlocked());
    }

    private void SetUpGoalDescription(string description)
    {
        basicGoalDescrip.text = description;
        enemyGoalDescrip.text = description;
    }

    private void SetUpNumbersBox()
    {
        goalProgressText.text = goalData.GetCurrentAmount().ToString();
        goalsRequiredText.text = goalData.GetRequiredAmount().ToString();
        goalNumbers.transform.localScale = Vector3.one;
    }

    private void SetUpCheckBox()
    {
        // Both checkbox sets are updated, whichever variant is shown, so switching variants on a
        // reused row never leaves a stale checkmark.
        checkbox.SetActive(true);
        if (goalData.GetGoalState() == GoalState.Complete)
        {
            checkmark.SetActive(true);
        }
        else
        {
            checkmark.SetActive(false);
        }

        enemyCheckbox.SetActive(true);
        if (goalData.GetGoalState() == GoalState.Complete)
        {
            enemyCheckmark.SetActive(true);
        }
        else
        {
            enemyCheckmark.SetActive(false);
        }
    }

    private void SetUpGoalBoxType(bool useEnemyBox)
    {
        basicDetails.SetActive(!useEnemyBox);
        enemyDetails.SetActive(useEnemyBox);
    }

    public void RevealGoal(bool goalIsUnocked)
    {
        // Alpha 0 hides the row without removing it, so a locked goal still keeps its slot in the
        // goal list layout.
        canvasGroup.alpha = (goalIsUnocked ? 1f : 0f);
    }
}
