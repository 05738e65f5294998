/*
 * Booth where paying credits makes a chosen NPC play a kiss animation. Interaction opens a confirm
 * dialogue and subscribes ConfirmKiss to the answer. On option 2, it checks credits, deducts
 * creditCost and runs a timed sequence. The sequence locks time and controls, points the player's
 * animation focus along (0, 1), moves the kiss effect above the player, overrides the NPC's action
 * animation, plays the sound and effect, and then releases the lock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScKissingBooth : ScInteractable
{
    [SerializeField] private ScNPCData npcKisser;
    [SerializeField] private GameObject vfxKiss;

    [SerializeField] private ScSoundData sfxKiss;

    [SerializeField] private ScEventDirector eventDirector;
    
    [SerializeField] private int actionAnimKiss;
    
    [SerializeField] private string kissConfirmKey;
    [SerializeField] private string kissFailKey;
    
    [SerializeField] private int creditCost;
    
    [SerializeField] private float delayAnim;
    [SerializeField] private float delayVFX;
    [SerializeField] private float delayEnd;

    private ScNPCEventController eventController;

    private ScPlayerController playerController;
    
    /// <summary>
    /// Tracks the pending ConfirmKiss subscription so that OnDisable can remove it.
    /// </summary>
    private bool subscribeOptions;
    
    private void OnDisable()
    {
        if (subscribeOptions)
        {
            ScUIManager.Instance.OptionSelectedListeners -= ConfirmKiss;
            subscribeOptions = false;
        }
    }

    public override void InteractPrimary()
    {
        InteractWithBooth();
    }

    public override void InteractSecondary()
    {
        InteractWithBooth();
    }

    public void InteractWithBooth()
    {
        ScUIManager.Instance.OptionSelectedListeners += ConfirmKiss;
        subscribeOptions = true;
            
        ScGeneralText _confirmText = npcKisser.GetDialogue(kissConfirmKey);
            
        ScUIManager.Instance.CreateTextBox(_confirmText, npcKisser);
    }

    public void ConfirmKiss(int optionSelected)
    {
        // Removed before acting so that one dialogue answer triggers at most one kiss.
        ScUIManager.Instance.OptionSelectedListeners -= ConfirmKiss;
        subscribeOptions = false;
        
        if (optionSelected == 2)
        {
            StartKiss();
        }
    }
    
    private void StartKiss()
    {
        // Example: with 30 credits and creditCost 25 the kiss runs and leaves 5; with 20 the fail
        // dialogue shows and nothing is charged.
        if (ScPlayerStats.Instance.GetStatValue(PlayerStat.Credits) >= creditCost)
        {
            // The NPC's event controller and the player controller are looked up on the first paid
            // kiss and reused after that.
            if (eventController == null)
            {
                SetEventController();
            }
            
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Credits, -creditCost);
            
            StartCoroutine(KissSequence());
        }
        else
        {
            ScGeneralText _failText = npcKisser.GetDialogue(kissFailKey);
            
            ScUIManager.Instance.CreateTextBox(_failText, npcKisser);
        }
    }

    private void SetEventController()
    {
        eventController = eventDirector.GetEventControllerForNPC(npcKisser);

        playerController = ScGameManager.Instance.GetPlayerController();
    }

    private IEnumerator KissSequence()
    {
        playerController.SetAnimFocusToDirection(0, 1);
        
        // Puts the effect one unit above the player and keeps the player's z.
        Vector3 vfxKissPosition = new Vector3(playerController.transform.position.x,
            playerController.transform.position.y + 1f,
            playerController.transform.position.z);
            
        vfxKiss.transform.position = vfxKissPosition;

        ScGameManager.Instance.TimeAndControls(true, GameControllers.MiniSequence);

        // The three waits run back to back, so controls stay locked for delayAnim + delayVFX +
        // delayEnd seconds.
        yield return new WaitForSeconds(delayAnim);

        eventController.OverrideActionAnim(actionAnimKiss);

        yield return new WaitForSeconds(delayVFX);

        sfxKiss.PlaySound();
        vfxKiss.gameObject.SetActive(true); 

        yield return new WaitForSeconds(delayEnd);

        ScGameManager.Instance.TimeAndControls(false, GameControllers.MiniSequence);
    }
}
