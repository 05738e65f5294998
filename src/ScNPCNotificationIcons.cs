/*
 * Controls an NPC's overhead icons and their sounds. The gift response, blocked and new quest
 * icons each have a flag, and every flag change goes through SetActiveIconsByPriority, which shows
 * at most one icon. Gift reactions run as two coroutines: TurnOnGiftResponse waits until
 * GiftResponseRevealed plays the matching sound, and GiftIconFinished waits until TurnOffGifIcon
 * clears the gift flag.
 */
using UnityEngine;
using System.Collections;

public class ScNPCNotificationIcons : MonoBehaviour
{

    [SerializeField]
    private Animator expressionAnim;

    [SerializeField]
    private GameObject blockedIcon;

    [SerializeField]
    private GameObject newQuest;

    [SerializeField]
    private GameObject giftResponse;

    [SerializeField]
    private Animator giftResponseAnimator;

    [SerializeField]
    private ScSoundData sfxBubble;

    [SerializeField]
    private AudioSource sfxLocalBubble;

    [SerializeField]
    private ScSoundData sfxGiftDislike;

    [SerializeField]
    private ScSoundData sfxGiftNeutral;

    [SerializeField]
    private ScSoundData sfxGiftLike;

    [SerializeField]
    private ScSoundData sfxGiftLove;

    /// <summary>
    /// Cleared only by GiftResponseRevealed, which ends the wait loop in TurnOnGiftResponse.
    /// </summary>
    private bool waitForResponse = false;
    /// <summary>
    /// Icon request flags; several can be true at once, and SetActiveIconsByPriority decides which
    /// one is visible.
    /// </summary>
    private bool newQuestActive = false;
    private bool giftResponseActive = false;
    private bool blockingActive = false;

    public void ExpressionNPCAlert(ExpressionIcons expression)
    {
        expressionAnim.SetInteger("expressionInt", (int)expression);
    }

    public void PlayBubbleSFX()
    {
        // The clip is set up on the first play only, so later calls reuse the prepared local
        // source.
        if (sfxLocalBubble.clip == null)
        {
            sfxBubble.SetUpLocalSound(sfxLocalBubble);
        }

        sfxLocalBubble.Play();
    }

    public IEnumerator TurnOnGiftResponse(GiftLevel giftLevelToSet)
    {
        giftResponseActive = true;
        SetActiveIconsByPriority();

        // The level is stored on the animator and read back in GiftResponseRevealed to pick the
        // sound.
        giftResponseAnimator.SetInteger("giftLevel", (int)giftLevelToSet);

        waitForResponse = true;

        // Yields one frame at a time until GiftResponseRevealed runs; if it never runs, this
        // coroutine never finishes.
        while (waitForResponse)
        {
            yield return null;
        }
    }

    public IEnumerator GiftIconFinished()
    {
        // Ends on the first frame after TurnOffGifIcon clears the flag, and returns at once if no
        // gift response is active.
        while (giftResponseActive)
        {
            yield return null;
        }
    }

    public void GiftResponseRevealed()
    {
        waitForResponse = false;

        switch ((GiftLevel)giftResponseAnimator.GetInteger("giftLevel"))
        {
            case GiftLevel.GiftDislike:
                sfxGiftDislike.PlaySound();
                break;

            case GiftLevel.GiftNeutral:
                sfxGiftNeutral.PlaySound();
                break;

            case GiftLevel.GiftLike:
                sfxGiftLike.PlaySound();
                break;

            default:
                // The default branch covers GiftLove and any other stored value.
                sfxGiftLove.PlaySound();
                break;
        }
    }


    public bool IsBlockedIconOn()
    {
        // Reports actual visibility, so it is false while blocking is requested but the gift icon
        // outranks it.
        return blockedIcon.activeSelf;
    }

    public void TurnOnBlockedIcon()
    {
        blockingActive = true;
        SetActiveIconsByPriority();
    }

    public void TurnOnNewQuestIcon()
    {
        newQuestActive = true;
        SetActiveIconsByPriority();
    }

    public void TurnOffGifIcon()
    {
        giftResponseActive = false;
        SetActiveIconsByPriority();
    }

    public void TurnOffBlockingIcon()
    {
        blockingActive = false;
        SetActiveIconsByPriority();
    }

    public void TurnOffQuestIcon()
    {
        newQuestActive = false;
        SetActiveIconsByPriority();
    }

    public void SetActiveIconsByPriority()
    {
        // Gift response outranks blocked, which outranks new quest; each branch hides the other
        // two icons, and with no flag set all three are hidden.
        if (giftResponseActive)
        {
            giftResponse.SetActive(true);
            newQuest.SetActive(false);
            blockedIcon.SetActive(false);
        }
        else if (blockingActive)
        {
            blockedIcon.SetActive(true);
            giftResponse.SetActive(false);
            newQuest.SetActive(false);
        }
        else if (newQuestActive)
        {
            newQuest.SetActive(true);
            giftResponse.SetActive(false);
            blockedIcon.SetActive(false);
        }
        else
        {
            newQuest.SetActive(false);
            giftResponse.SetActive(false);
            blockedIcon.SetActive(false);
        }
    }

    // Priority Order for Active Icons (Visible numbered 0 ... Least Visible numbered *)
    private enum NPCNotifyIcons
    {
        GiftResponse,
        Blocking,
        NewQuest
    }
}
