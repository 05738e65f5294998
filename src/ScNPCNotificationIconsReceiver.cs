/*
 * Relays calls to the linked notification icons script: revealing the gift response, ending the
 * gift icon and playing the bubble sound.
 */
using UnityEngine;

public class ScNPCNotificationIconsReceiver : MonoBehaviour 
{
    [SerializeField]
    private ScNPCNotificationIcons notificationIconsMainScript;

    public void StartGiftDialogue()
    {
        notificationIconsMainScript.GiftResponseRevealed();
    }

    public void EndOfGiftIcon()
    {
        notificationIconsMainScript.TurnOffGifIcon();
    }

    public void PlayBubbleSFX()
    {
        notificationIconsMainScript.PlayBubbleSFX();
    }
}
