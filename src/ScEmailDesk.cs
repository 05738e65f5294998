/*
 * Email desk that registers with the email manager on Start. It shows a notification icon and its
 * click zone while active emails exist, and opens the email window on interaction. Turning the
 * notification on falls back to turning both off during a cinematic.
 */
using UnityEngine;

public class ScEmailDesk : ScInteractable
{
    [SerializeField] private GameObject emailNotificationObj;
    /// <summary>
    /// Enabled and disabled together with the icon, so the click zone only works while the icon
    /// shows.
    /// </summary>
    [SerializeField] private CircleCollider2D notificationClickZone;
        
    private ScEmailManager emailManager;

    private void Start()
    {
        emailManager = ScGameManager.Instance.GetEmailManager();
        emailManager.SetEmailDeskRef(this);
            
        if (emailManager.GetActiveEmails().Count > 0)
        {
            EmailNotificationOn();
        }    
        else
        {
            EmailNotificationOff();
        }
    }

    public void EmailNotificationOn()
    {
        if (!ScGameManager.Instance.GetGameControllerStat(GameControllers.CinematicPlaying))
        {
            emailNotificationObj.SetActive(true);
            notificationClickZone.enabled = true;
        }
        else
        {
            EmailNotificationOff();
        }
    }

    public void EmailNotificationOff()
    {
        emailNotificationObj.SetActive(false);
        notificationClickZone.enabled = false;
    }

    public override void InteractPrimary()
    {
        ScUIManager.Instance.OpenWindow(Window.email);
    }
}
