/*
 * Microbe board that registers itself with the microbe manager so the manager can toggle its
 * notify icon, and that opens the microbe board window on interaction.
 */
using UnityEngine;

public class ScBulletinBoardMicrobe : ScInteractable
{
    [SerializeField] private GameObject bulletinNotifyIcon;
    
    private ScMicrobeManager microbeManager;

    private void Start()
    {
        microbeManager = ScGameManager.Instance.GetMicrobeManager();
        
        microbeManager.SetMicrobeBoardObj(this);
    }

    public override void InteractPrimary()
    {
        ScUIManager.Instance.OpenWindow(Window.microbeBoard);
    }

    public void SetIconForBulletin(bool activateBoard)
    {
        bulletinNotifyIcon.SetActive(activateBoard);
    }
}
