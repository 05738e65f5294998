/*
 * Shows the bulletin board window with one available tertiary quest, or an empty notice.
 * BeforeOpening asks the quest generator for an available quest and displays it only when one
 * exists and the game is not in an event; otherwise the empty post is shown. Focus then goes to
 * the submit button for a posted quest, and accepting tells the generator and closes the window.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ScWndBulletin : ScWindowBhvr
{
    [SerializeField] private ScSelectableUI submitBtn;
    [SerializeField] private GameObject postObject;
    [SerializeField] private GameObject emptyPostObject;
    [SerializeField] private Image npcImage;
    [SerializeField] private TextMeshProUGUI npcName;
    [SerializeField] private TextMeshProUGUI questTitle;
    [SerializeField] private TextMeshProUGUI questDescription;
    [SerializeField] private TextMeshProUGUI goalDescription;
    [SerializeField] private TextMeshProUGUI expireDays;
    [SerializeField] private Image enemyImage;
    [SerializeField] private GameObject customPicture;
    [SerializeField] private GameObject defaultPicture;

    private ScQuestGenerator questGenerator;
    private ScQuestSaveTertiary questSaveTertiary;

    public override void SetUpWindow()
    {
        base.SetUpWindow();
        questGenerator = ScGameManager.Instance.GetQuestManager().GetQuestGenerator();
    }

    public override void BeforeOpening()
    {
        questSaveTertiary = questGenerator.GetAvailableTertiaryQuest();
        if (questSaveTertiary != null && !ScGameManager.Instance.GetGameControllerStat(GameControllers.InEvent))
        {
            SetUpAvailableTertiaryQuest();
            emptyPostObject.SetActive(false);
            postObject.SetActive(true);
        }
        else
        {
            postObject.SetActive(false);
            emptyPostObject.SetActive(true);
        }
        base.BeforeOpening();
    }

    public override void SetFirstSelection()
    {
        // Decided by the empty post's visibility as set in BeforeOpening.
        if (!emptyPostObject.activeSelf)
        {
            ScInputManager.Instance.SetSelectable(submitBtn);
        }
        else
        {
            ScInputManager.Instance.SetSelectable(defaultFirstSelect);
        }
        base.SetFirstSelection();
    }

    public void SetUpAvailableTertiaryQuest()
    {
        ScQuestData questData = questSaveTertiary.questData;
        npcName.text = questData.GetNPCOwner().GetName();
        questTitle.text = questData.GetQuestName();
        // Only the first entry of the bulletin dialogue is shown, and its expression picks the NPC
        // portrait.
        ScGeneralText description = questData.GetQuestDialogue("Bulletin");
        questDescription.text = description.TextSet[0].Text;
        npcImage.sprite = questData.GetNPCOwner().GetPortrait(description.TextSet[0].Expression);
        expireDays.text = questSaveTertiary.GetDaysUntilExpire().ToString();
        goalDescription.text = questData.GetGoalDescription(0);
        // Enemy quests show the target enemy's portrait in the custom picture; other quests show
        // the default picture.
        if (questSaveTertiary.IsEnemyQuest())
        {
            enemyImage.sprite = questSaveTertiary.GetEnemyToKill().GetEnemyPortrait();
            SetPictureIcon(false);
        }
        else
        {
            SetPictureIcon(true);
        }
    }

    private void SetPictureIcon(bool useDefault)
    {
        defaultPicture.gameObject.SetActive(useDefault);
        customPicture.gameObject.SetActive(!useDefault);
    }

    public void AcceptTertiaryQuest()
    {
        questGenerator.TertiaryQuestAccepted();
        CloseSelf();
    }
}
