/*
 * Shows either a buried or a fixed shellship depending on the state of one quest, decided once at
 * Start. Interaction shows the text key for whichever ship is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScShellshipPlanet : ScInteractable
{
    [SerializeField] private GameObject buriedShellship = null;
    [SerializeField] private GameObject fixedShellship = null;
    [SerializeField] private ScQuestData hermysQuest = null;

    [SerializeField] private string buriedShellshipKey = null;
    [SerializeField] private string fixedShellshipKey = null;

    void Start()
    {
        Dictionary<string, ScQuestSave> questDictionary = ScGameManager.Instance.GetQuestManager().GetQuestSaveDict();
        // Scans the keys for the quest's saveID. The fixed ship shows only if that quest is Active
        // or Completed; every other case, including a quest with no save, shows the buried ship.
        foreach (string id in questDictionary.Keys)
        {
            if (id == hermysQuest.saveID)
            {
                QuestState qState = questDictionary[id].GetQuestState();
                if (qState == QuestState.Active || qState == QuestState.Completed)
                {
                    buriedShellship.SetActive(false);
                    fixedShellship.SetActive(true);
                    return;
                }
            }
        }

        buriedShellship.SetActive(true);
        fixedShellship.SetActive(false);
    }

    public override void InteractPrimary()
    {
        // Uses the active flag set at Start rather than rechecking the quest.
        if (buriedShellship.activeSelf)
        {
            ScUIManager.Instance.CreateTextBox(buriedShellshipKey);
        }
        else
        {
            ScUIManager.Instance.CreateTextBox(fixedShellshipKey);
        }
    }
}
