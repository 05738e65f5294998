/*
 * Fills the quest detail tab from a quest save and keeps a pool of goal rows matched to the
 * quest's goal array. Rows left from an earlier quest are trimmed from the end, reused in order
 * and topped up from the prefab, so row i always shows goal i. The completion line follows the
 * same event-first rule as the list boxes, using the intro text localized by the quest window.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndQuestTabDetail : ScWindowBhvrTab
{
    [SerializeField] private ScWndQuest wndQuest;
    [SerializeField] private Image npcImage;
    [SerializeField] private TextMeshProUGUI questName;
    [SerializeField] private TextMeshProUGUI questDescription;
    [SerializeField] private TextMeshProUGUI goalsComplete;
    [SerializeField] private TextMeshProUGUI goalsRequired;
    [SerializeField] private GameObject goalBoxPrefab;
    [SerializeField] private GameObject goalsContent;
    [SerializeField] private TextMeshProUGUI completedDetailsText;
    [SerializeField] private TextMeshProUGUI eventWarningText;
    [SerializeField] private GameObject expirationTab;
    [SerializeField] private TextMeshProUGUI expireDays;

    /// <summary>
    /// Pool of rows, kept in the same order as goalsList.
    /// </summary>
    private List<ScWndQuestGoalBox> goalBoxes = new List<ScWndQuestGoalBox>();
    private ScGoalData[] goalsList;

    public void UpdateDetailsWithQuest(ScQuestSave questSave)
    {
        npcImage.sprite = questSave.questData.GetNPCOwner().GetPortrait(NPCPortrait.Neutral);
        questName.text = questSave.questData.GetQuestName();
        questDescription.text = questSave.questData.GetQuestDescription();

        int daysUntilExpire = questSave.GetDaysUntilExpire();
        expirationTab.SetActive(daysUntilExpire > 0);
        expireDays.text = daysUntilExpire.ToString();

        goalsComplete.text = questSave.GetNumberGoalsComplete().ToString();
        goalsRequired.text = questSave.GetNumberOfActiveGoals().ToString();

        goalsList = questSave.questData.GetGoalsArray();

        //check if existing boxes are more than required
        while (goalBoxes.Count > goalsList.Length)
        {
            ScWndQuestGoalBox lastBox = goalBoxes[goalBoxes.Count - 1];
            goalBoxes.Remove(lastBox);
            // The list entry is removed now while the GameObject is destroyed at the end of the
            // frame, so the loop condition sees the trimmed count immediately.
            Destroy(lastBox.gameObject);
        }

        for (int i = 0; i < goalsList.Length; i++)
        {
            //if goal exists, modify
            if (goalBoxes.Count > i)
            {
                goalBoxes[i].SetGoalData(goalsList[i], i, questSave);
            }
            else
            {
                //if goal doesnt exist, create
                GameObject obj = Instantiate(goalBoxPrefab, goalsContent.transform);
                ScWndQuestGoalBox goalBox = obj.GetComponent<ScWndQuestGoalBox>();
                goalBox.SetGoalData(goalsList[i], i, questSave);
                goalBoxes.Add(goalBox);
            }
        }

        // An active event hides the completion line even for a completed quest.
        if(wndQuest.IsInEvent())
        {
            eventWarningText.gameObject.SetActive(true);
            completedDetailsText.gameObject.SetActive(false);
        }
        else
        {
            eventWarningText.gameObject.SetActive(false);
            if (questSave.GetQuestState() == QuestState.Completed)
            {
                completedDetailsText.text = wndQuest.completeTextIntro +
                    questSave.questData.GetNPCOwner().GetName();
                completedDetailsText.gameObject.SetActive(true);
            }
            else
            {
                completedDetailsText.gameObject.SetActive(false);
            }
        }
        
    }

    public override ScSelectableUI GetFirstSelectionTab()
    {
        return defaultFirstSelect;
    }
}
