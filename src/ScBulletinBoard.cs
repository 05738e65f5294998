/*
 * Quest bulletin board. On Start it registers itself with the quest generator, opens the bulletin
 * window on interaction, and shows a notify icon when the generator reports an available tertiary
 * quest.
 */
using UnityEngine;

public class ScBulletinBoard : ScInteractable
{
    [SerializeField] private GameObject bulletinNotifyIcon;
    
    private ScQuestManager questManager;
    private ScQuestGenerator questGenerator;

    private void Start()
    {
        questManager = ScGameManager.Instance.GetQuestManager();
        questGenerator = questManager.GetQuestGenerator();
        
        questGenerator.SetBulletinBoardObj(this);
        SetIconForBulletin(questGenerator.GetAvailableTertiaryQuest() != null);
    }

    public override void InteractPrimary()
    {
        ScUIManager.Instance.OpenWindow(Window.bulletin);
    }

    public void SetIconForBulletin(bool activateBoard)
    {
        // While an event is running, the icon stays hidden whatever activateBoard says.
        if (ScGameManager.Instance.GetGameControllerStat(GameControllers.InEvent))
        {
            bulletinNotifyIcon.SetActive(false);
            return;            
        }
        
        bulletinNotifyIcon.SetActive(activateBoard);
    }
}
