/*
 * Drives the player's overhead notification visuals: an expression animator, an award sprite, a
 * credits popup and a microbe-detector animator with a detected label and a count, plus a bubble
 * sound. Callers switch each piece on and off; the detected label is localized once in Start.
 */
using TMPro;
using UnityEngine;

public class ScPlayerNotificationIcons : MonoBehaviour
{
    [SerializeField] private Animator expressionAnim;
    [SerializeField] private SpriteRenderer awardIcon;
    [SerializeField] private TextMeshPro creditsText;
    [SerializeField] private GameObject creditsIcon;

    [SerializeField] private Animator microbeDetectorAnim;
    [SerializeField] private TextMeshPro microbeDectectedText;
    [SerializeField] private TextMeshPro microbeCountText;

    [SerializeField] private ScSoundData sfxBubble;

    private const string KEY_DETECTED = "action_anim_detected";

    private enum PlayerNotifyIcons
    {
        Alert,
        AwardItem,
    }

    private void Start()
    {
        microbeDectectedText.text = ScLocalizationManager.Instance.GetUIText(KEY_DETECTED).InterfaceText;
    }

    public void ExpressionAlert(ExpressionIcons expression)
    {
        // The enum's integer value drives the animator parameter.
        expressionAnim.SetInteger("expressionInt", (int)expression);
    }

    public void PlayBubbleSFX()
    {
        sfxBubble.PlaySound();
    }

    public void TurnOnCreditsIcon(int amountCredits)
    {
        // Prefixes a TextMeshPro inline sprite tag; e.g. 25 gives "<sprite=1> +25".
        creditsText.text = "<sprite=1> +" + amountCredits.ToString();
        creditsIcon.SetActive(true);
    }

    public void TurnOffCreditsIcon()
    {
        creditsIcon.SetActive(false);
    }

    public void TurnOnAwardIcon(Sprite spriteToUse)
    {
        awardIcon.sprite = spriteToUse;
        awardIcon.gameObject.SetActive(true);
    }

    public void TurnOffAwardIcon()
    {
        awardIcon.gameObject.SetActive(false);
    }

    public void TurnOnMicrobeDetector(MicrobeResults microbeDetectorState, int displayCount )
    {
        // The count shows only above 1; 0 or 1 leaves the text empty.
        if (displayCount > 1)
        {
            microbeCountText.text = displayCount.ToString();
        }
        else
        {
            microbeCountText.text = string.Empty;
        }
        microbeDetectorAnim.SetInteger("microbeDetectedInt", (int)microbeDetectorState);
        microbeDetectorAnim.SetBool("runDetector", true);
    }

    public void TurnOffMicrobeDetector()
    {
        microbeDetectorAnim.SetBool("runDetector", false);
    }
}
