/*
 * Passes PlayBubbleSFX calls through to the linked notification icons component.
 */
using UnityEngine;

public class ScPlayerNotificationIconsReceiver : MonoBehaviour
{
    [SerializeField] private ScPlayerNotificationIcons notificationIconsMainScript;
    public void PlayBubbleSFX()
    {
        notificationIconsMainScript.PlayBubbleSFX();
    }
    
}
