/*
 * Shows one quest as a selectable box in the quest list. UpdateQuestUIDetails binds the quest
 * save, the owning window and the list tab, and fills the fixed text. CheckForCompleted later
 * refreshes goal counts, expiry and the completion or event warning line each time the list is
 * refreshed. A click records the box as the list's last selection, opens the detail tab and clears
 * the new-quest marker.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScWndQuestBox : ScSelectableUI
{
    [SerializeField] private TextMeshProUGUI questName;
    [SerializeField] private TextMeshProUGUI questDescription;
    [SerializeField] private Image questGiverSprite;
    [SerializeField] private TextMeshProUGUI completeText;
    [SerializeField] private TextMeshProUGUI eventWarningText;
    [SerializeField] private GameObject newQuestIcon;
    [SerializeField] private TextMeshProUGUI goalsCompleted;
    [SerializeField] private TextMeshProUGUI goalsRequired;
    [SerializeField] private GameObject expiresTab;
    [SerializeField] private TextMeshProUGUI expiresDay;

    private ScQuestSave questSave;
    private ScWndQuest questWnd;
    private ScWndQuestTabList questTabList;
    private string completeTextIntro;

    public void UpdateQuestUIDetails(ScQuestSave quest, ScWndQuest questWindowScript, ScWndQuestTabList quTabList)
    {
        questSave = quest;
        questName.text = questSave.questData.GetQuestName();
        questDescription.text = questSave.questData.GetQuestDescription();
        questGiverSprite.sprite = questSave.questData.GetNPCOwner().GetPortrait(NPCPortrait.Neutral);
        completeText.gameObject.SetActive(false);
        questWnd = questWindowScript;
        questTabList = quTabList;
        // The expiry tab shows only for a positive day count; zero or a negative count hides it.
        expiresTab.SetActive(questSave.GetDaysUntilExpire() > 0);

        newQuestIcon.SetActive(questSave.IsNewQuest());
        // Only boxes showing the new icon are added to the window's notify-when-seen list.
        if (newQuestIcon.activeSelf)
        {
            questWnd.AddToNotifyWhenSeenList(this);
        }
    }

    public ScQuestSave GetQuestSave()
    {
        return questSave;
    }

    public void CheckForCompleted()
    {
        goalsCompleted.text = questSave.GetNumberGoalsComplete().ToString();
        goalsRequired.text = questSave.GetNumberOfActiveGoals().ToString();
        // An active event overrides completion: the warning is shown and the completion line
        // hidden, even for a completed quest.
        if(questWnd.IsInEvent())
        {
            eventWarningText.gameObject.SetActive(true);
            completeText.gameObject.SetActive(false);
        }
        else
        {
            eventWarningText.gameObject.SetActive(false);
            if (questSave.GetQuestState() == QuestState.Completed)
            {
                completeText.gameObject.SetActive(true);
                // Built from the window's localized intro, followed by the quest owner's name and
                // a period.
                completeText.text = questWnd.completeTextIntro +
                    questSave.questData.GetNPCOwner().GetName() + ".";
            }
            else
            {
                completeText.gameObject.SetActive(false);
            }
        }
        expiresDay.text = questSave.GetDaysUntilExpire().ToString();
    }

    public override void ClickAction()
    {
        questTabList.SetLastSelection(this);
        questWnd.OpenQuestTabDetail(questSave);
        MarkAsSeen();
    }

    public void MarkAsSeen()
    {
        // Guarded by the icon's state, so the save is marked seen only once per box.
        if (newQuestIcon.activeSelf)
        {
            newQuestIcon.SetActive(false);
            questSave.SetUserSeen();
        }
    }
}
