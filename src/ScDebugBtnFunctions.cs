/*
 * Debug button bound to one quest, cinematic, email or craft recipe, which it grants through the
 * matching manager when clicked. Each setup method stores the data and shows its name on the
 * label, reading that name directly, so a null argument throws.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class ScDebugBtnFunctions : ScSelectableUI
{
    private ScQuestData questData;
    private ScCinematicData cineData;
    private ScEmailData emailData;
    private ScItemData craftItemData;

    [SerializeField] Text text;

    public void SetUpDebugQuestBtn(ScQuestData quest)
    {
        questData = quest;
        text.text = quest.name;
    }

    public void SetUpDebugCineBtn(ScCinematicData cinematicData)
    {
        cineData = cinematicData;
        text.text = cinematicData.name;
    }

    public void SetUpDebugEmailBtn(ScEmailData emailToSetData)
    {
        emailData = emailToSetData;
        text.text = emailData.name;
    }

    public void SetUpCraftBtn(ScItemData craftDataToSet)
    {
        craftItemData = craftDataToSet;
        text.text = craftItemData.name;
    }

    public override void ClickAction()
    {
        // Unity objects convert to false when null or destroyed, so if several fields were set,
        // the first one in this order wins.
        if (questData)
        {
            Debug.Log("K: add quest: " + questData.name);
            ScGameManager.Instance.GetQuestManager().AddQuest(questData);
        }
        else if (cineData)
        {
            Debug.Log("K: add cine: " + cineData.name);
            ScGameManager.Instance.GetCinematicManager().AddCinematicToSaveList(cineData);
        }
        else if (emailData)
        {
            Debug.Log("K: add email: " + emailData.name);
            ScGameManager.Instance.GetEmailManager().AddEmail(emailData);
        }
        else if (craftItemData)
        {
            Debug.Log("K: add craft recipe: " + craftItemData.name);
            ScGameManager.Instance.GetCraftManager().UnlockCraft(craftItemData, true);
            // Only the craft button destroys itself after use; quest, cinematic and email buttons
            // stay and can be clicked again.
            Destroy(gameObject);
        }
    }
}
