/*
 * Finishes player actions on cue from outside callers: each entry point tells
 * ScPlayerEquippedManager the action's outcome, plays the matching sound and spends tool energy.
 * AdjustEnergy stores the cost of the current tool, and UseEnergy later applies it from ActionHit,
 * FireLaser and the restoring timer in Update. ActionWillSucceed raises a flag that the next
 * PlaySFXAction call reads to pick success or fail sounds, then clears. SwitchSurfaceTexture picks
 * the footstep sound that PlaySFXFootstep plays and swaps the shadow for a water overlay while on
 * water, so it needs to run before the first footstep.
 */
using UnityEngine;

public class ScPlayerAnimReceiver : MonoBehaviour
{
    [SerializeField] GameObject shadowObj;
    [SerializeField] GameObject surfaceWaterObj;

    [SerializeField] ScSoundData sfxFootstepMetal;
    [SerializeField] ScSoundData sfxFootstepHard;
    [SerializeField] ScSoundData sfxFootstepGrass;
    [SerializeField] ScSoundData sfxFootstepWater;
    [SerializeField] ScSoundData sfxFootstepSand;
    [SerializeField] ScSoundData sfxFootstepSnow;
    [SerializeField] ScSoundData sfxFootstepIce;

    [SerializeField] ScSoundData sfxPickUp;
    [SerializeField] ScSoundData sfxPutInto;
    [SerializeField] ScSoundData sfxLaser;
    [SerializeField] ScSoundData sfxMicrobeDetector;

    [SerializeField] ScSoundData sfxShovelSuccess;
    [SerializeField] ScSoundData sfxShovelFail;

    [SerializeField] ScSoundData sfxRestorationSuccess;
    [SerializeField] ScSoundData sfxRestorationFail;
    [SerializeField] ScSoundData sfxRestorationFailLoop;

    [SerializeField] ScSoundData sfxWaterSuccess;
    [SerializeField] ScSoundData sfxWaterFail;
    [SerializeField] ScSoundData sfxWaterRefill;

    [SerializeField] ScSoundData sfxEat;
    [SerializeField] ScSoundData sfxPassOut;
    [SerializeField] ScSoundData sfxPassOutWarning;


    /// <summary>
    /// Remembers which restoration loop is playing so StopSFXAction can stop that same sound.
    /// </summary>
    private ScSoundData sfxRestorationLoop;
    private ScSoundData sfxShovel;

    private ScSoundData sfxFootstep;

    /// <summary>
    /// Cost set by AdjustEnergy; only a negative value is spent, see UseEnergy.
    /// </summary>
    private int energyCostTool;
    private bool actionSuccess;

    /// <summary>
    /// While true, Update charges energy repeatedly; toggled by the UseRestoration action.
    /// </summary>
    private bool restoring;
    private float restoreCounter;
    private const float RESTORE_ENERGY_TIMER = 1.2f;

    private void Update()
    {
        // repetitively uses tool
        if (restoring)
        {
            // The counter is reset to zero rather than reduced by the timer, so time past 1.2
            // seconds is dropped; at a steady 60 frames per second energy is charged about every
            // 72 frames.
            restoreCounter += Time.deltaTime;
            if (restoreCounter >= RESTORE_ENERGY_TIMER)
            {
                UseEnergy();
                restoreCounter = 0;
            }
        }
    }

    /// <summary>
    /// Dispatches on the action that just landed; success is reported as true except for PutInto,
    /// whose result comes from RemoveEquipItem.
    /// </summary>
    public void ActionHit(PlayerActions playerAction)
    {
        switch (playerAction)
        {
            case PlayerActions.Eat:
                ScPlayerEquippedManager.Instance.EatItem();
                PlaySFXAction(playerAction);
                ScPlayerEquippedManager.Instance.InteractionComplete(true);
                break;
            case PlayerActions.PickUp:
                ScPlayerEquippedManager.Instance.SnapItemToHands();
                PlaySFXAction(playerAction);
                break;
            case PlayerActions.PutInto:
                bool success = ScPlayerEquippedManager.Instance.RemoveEquipItem();
                PlaySFXAction(playerAction);
                ScPlayerEquippedManager.Instance.InteractionComplete(success);
                break;
            case PlayerActions.PassOut:
                ScPlayerEquippedManager.Instance.InteractionPassOutComplete();
                ScPlayerEquippedManager.Instance.InteractionComplete(true);
                break;
            // Only ends the warning; no InteractionComplete call is made for this action.
            case PlayerActions.PassOutWarning:
                ScPlayerEquippedManager.Instance.LowEnergyWarningComplete();
                
                break;
            // Laser creation, its sound and its energy cost happen in FireLaser, so this case only
            // completes the interaction.
            case PlayerActions.UseLaser:
                ScPlayerEquippedManager.Instance.InteractionComplete(true);
                break;
            // The microbe and shovel cases spend energy here but play no sound; PlaySFXAction has
            // separate cases for them.
            case PlayerActions.UseMicrobe:
                ScPlayerEquippedManager.Instance.MicrobeDetectorComplete(true);
                UseEnergy();
                break;
            case PlayerActions.UseRestoration:
                // toggle restoring
                restoring = !restoring;
                // The first UseRestoration hit starts restoring and the next one stops it;
                // resetting the counter on both makes the next timed charge fall a full 1.2
                // seconds after the immediate one.
                restoreCounter = 0;
                if (restoring)
                {
                    // don't wait for animator
                    UseEnergy();
                }
                break;
            case PlayerActions.UseShovel:
                ScPlayerEquippedManager.Instance.ShovelComplete(true);
                UseEnergy();
                break;
            case PlayerActions.UseWater:
                PlaySFXAction(playerAction);

                // this action marks that the plant is watered
                ScPlayerEquippedManager.Instance.WateringComplete(true);
                UseEnergy();
                break;
            // Refill sets water to its maximum via AdjustStatMax and spends no energy.
            case PlayerActions.UseWaterRefill:
                ScPlayerStats.Instance.AdjustStatMax(PlayerStat.Water);
                ScPlayerEquippedManager.Instance.InteractionComplete(true);
                break;
            default:
                ScPlayerEquippedManager.Instance.InteractionComplete(true);
                break;
        }
    }

    public void DropExtrasOnPickup()
    {
        ScPlayerEquippedManager.Instance.DropExtrasOnPickup();
    }

    public void StartDetectingMicrobes()
    {
        ScPlayerEquippedManager.Instance.StartDetectingIcon();
    }

    /// <summary>
    /// Passes on whether the picked-up items made it into the inventory.
    /// </summary>
    public void AddToInventory()
    {
        bool success = ScPlayerEquippedManager.Instance.AddPickUpItemsToInventory();
        ScPlayerEquippedManager.Instance.InteractionComplete(success);
    }

    public void FireLaser(WalkDirection direction)
    {
        ScPlayerEquippedManager.Instance.CreateLaser(direction);
        PlaySFXAction(PlayerActions.UseLaser);
        UseEnergy();
    }
    /// <summary>
    /// A cost of zero or above is ignored; a cost of -3 is passed to AdjustStat as -3.
    /// </summary>
    public void UseEnergy()
    {
        if (energyCostTool < 0)
        {
            ScPlayerStats.Instance.AdjustStat(PlayerStat.Energy, energyCostTool);
        }
    }

    public void RestoringComplete()
    {
        ScPlayerEquippedManager.Instance.RestoringComplete(true);
    }

    /// <summary>
    /// The water overlay is hidden and the shadow shown again only when leaving water; entering
    /// water does the reverse below.
    /// </summary>
    public void SwitchSurfaceTexture(SurfaceTexture surfaceTexture)
    {
        if (surfaceWaterObj.activeSelf)
        {
            if (surfaceTexture != SurfaceTexture.Water)
            {
                surfaceWaterObj.SetActive(false);
                shadowObj.SetActive(true);
            }
        }
        switch (surfaceTexture)
        {
            case SurfaceTexture.Hard:
                sfxFootstep = sfxFootstepHard;
                break;
            case SurfaceTexture.Water:
                sfxFootstep = sfxFootstepWater;
                surfaceWaterObj.SetActive(true);
                shadowObj.SetActive(false);
                break;
            case SurfaceTexture.Grass:
                sfxFootstep = sfxFootstepGrass;
                break;
            case SurfaceTexture.Sand:
                sfxFootstep = sfxFootstepSand;
                break;
            case SurfaceTexture.Snow:
                sfxFootstep = sfxFootstepSnow;
                break;
            case SurfaceTexture.Ice:
                sfxFootstep = sfxFootstepIce;
                break;
            // Metal is the fallback for any surface not listed, so an unlisted texture never
            // leaves the footstep unset.
            default:
                sfxFootstep = sfxFootstepMetal;
                break;
        }
    }

    public void PlaySFXFootstep()
    {
        // sfxFootstep stays null until SwitchSurfaceTexture has run once.
        sfxFootstep.PlaySound();
    }

    public void ActionWillSucceed()
    {
        // use an optional animation event during animation windup
        // to select the correct sfx
        actionSuccess = true;
    }

    /// <summary>
    /// Charged use takes energyCostCharged, otherwise energyCost; the value is read later by
    /// UseEnergy.
    /// </summary>
    public void AdjustEnergy(ScItemData toolItem, bool isCharged)
    {
        if (isCharged)
        {
            energyCostTool = toolItem.toolData.energyCostCharged;
        }
        else
        {
            energyCostTool = toolItem.toolData.energyCost;
        }
    }

    public void PlaySFXAction(PlayerActions action)
    {
        // switch to determine which sfx to use
        switch (action)
        {
            case PlayerActions.Eat:
                sfxEat.PlaySound();
                break;
            case PlayerActions.PickUp:
                sfxPickUp.PlaySound();
                break;
            case PlayerActions.PutInto:
                sfxPutInto.PlaySound();
                break;
            case PlayerActions.PassOut:
                sfxPassOut.PlaySound();
                break;
            case PlayerActions.PassOutWarning:
                sfxPassOutWarning.PlaySound();
                break;
            case PlayerActions.UseLaser:
                sfxLaser.PlaySound();
                break;
            case PlayerActions.UseMicrobe:
                sfxMicrobeDetector.PlaySound();
                break;
            case PlayerActions.UseRestoration:
                // On failure both a one-shot fail sound and the fail loop play; the chosen loop is
                // kept for StopSFXAction.
                if (actionSuccess)
                {
                    sfxRestorationLoop = sfxRestorationSuccess;
                }
                else
                {
                    sfxRestorationLoop = sfxRestorationFailLoop;
                    sfxRestorationFail.PlaySound();
                }
                sfxRestorationLoop.PlaySound();
                break;
            case PlayerActions.UseShovel:
                if (actionSuccess)
                {
                    sfxShovel = sfxShovelSuccess;
                }
                else
                {
                    sfxShovel = sfxShovelFail;
                }
                sfxShovel.PlaySound();
                break;
            case PlayerActions.UseWater:
                sfxWaterSuccess.PlaySound();
                break;
            case PlayerActions.UseWaterFail:
                sfxWaterFail.PlaySound();
                break;
            case PlayerActions.UseWaterRefill:
                sfxWaterRefill.PlaySound();
                break;
            default:
                Debug.Log("You are requesting a sfx for an action that is not set up.");
                break;
        }
        // The flag lasts for one call only, so without a fresh ActionWillSucceed the next
        // restoration or shovel sound is the fail one.
        actionSuccess = false;
    }
    
    public void StopSFXAction(PlayerActions action)
    {
        // switch to determine which sfx to stop
        switch (action)
        {
            case PlayerActions.UseRestoration:
                sfxRestorationLoop.StopSound();
                // Resetting to the fail loop makes a later stop target that sound unless
                // PlaySFXAction picks another loop first.
                sfxRestorationLoop = sfxRestorationFailLoop;
                break;
            default:
                Debug.Log("You are trying to stop a sfx for an action that is not set up.");
                break;
        }
    }
}
