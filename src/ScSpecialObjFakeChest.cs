/*
 * A special object that looks like a chest and plays a short caught sequence. Interacting opens it
 * once: time and controls are locked under MiniSequence and the open animation is triggered.
 * PlaySFXChest is called from an animation event, and FakeChestOpen shows a text box, turns the
 * player after a short delay and listens for the text to finish. FinishMiniSequence then releases
 * the controls and adds the pirate cinematic to the save list. Showing the object again closes the
 * chest and resets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScSpecialObjFakeChest : ScSpecialObj
{
    [SerializeField] GameObject openChest;
    [SerializeField] Animator fakeChestAnim;
    [SerializeField] string caughtKey;
    [SerializeField] ScCinematicData pirateStickUpCine;
    [SerializeField] ScSoundData sfxChestOpening;

    ScPlayerController playerController;
    /// <summary>
    /// Prevents reopening until SetUpSpecialObject resets it.
    /// </summary>
    private bool isOpen;
    /// <summary>
    /// True while subscribed to text completion, so the handler is removed only once.
    /// </summary>
    private bool subscribeText;

    private void OnDisable()
    {
        if (subscribeText)
        {
            ScUIManager.Instance.TextCompletedListeners -= FinishMiniSequence;
            subscribeText = false;
        }
    }

    protected override void SetUpSpecialObject()
    {
        openChest.SetActive(false);
        isOpen = false;
    }

    public override void InteractPrimary()
    {
        if (isOpen == false)
        {
            OpenFakeChest();
        }
    }

    private void OpenFakeChest()
    {
        isOpen = true;
        ScGameManager.Instance.TimeAndControls(true, GameControllers.MiniSequence);
        fakeChestAnim.SetTrigger("openTreasure");
    }

    // play sfx on anim event
    public void PlaySFXChest()
    {
        sfxChestOpening.PlaySound();
    }

    public void FakeChestOpen()
    {
        ScUIManager.Instance.CreateTextBox(caughtKey);
        ScUIManager.Instance.TextCompletedListeners += FinishMiniSequence;
        subscribeText = true;
        // playerController is fetched only here, so FinishMiniSequence depends on FakeChestOpen
        // having run first.
        playerController = ScGameManager.Instance.GetPlayerController();
        StartCoroutine(PlayerReactionDelay());
    }

    IEnumerator PlayerReactionDelay()
    {
        yield return new WaitForSeconds(.8f);
        // we know the pirates are coming from the top
        playerController.SetAnimFocusToDirection(0, -1);
        playerController.ExpressionAlert(ExpressionIcons.Alert);
    }

    public void FinishMiniSequence()
    {
        ScUIManager.Instance.TextCompletedListeners -= FinishMiniSequence;
        subscribeText = false;
        playerController.ExpressionAlert(ExpressionIcons.None);
        ScGameManager.Instance.TimeAndControls(false, GameControllers.MiniSequence);
        ScGameManager.Instance.GetCinematicManager().AddCinematicToSaveList(pirateStickUpCine);

    }
}
