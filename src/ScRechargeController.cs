/*
 * Lets the player rest at an interactable spot to regain energy and health. Interacting, touching
 * the linked trigger, or moving while locked opens a confirmation text box, and choosing option 2
 * switches between entering and leaving rest. While the player rests and the game clock is not
 * paused, Update accumulates time and tops up each stat below its maximum once per interval.
 * Entering and exiting each set a short cooldown, which the trigger checks so the state cannot
 * flip back and forth. OnDisable relies on Start having cached the time manager.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// this controller class allows players to enter a rest state where their health and stamina will recharge to max over a length of time
/// </summary>
public class ScRechargeController : ScInteractable
{
    [SerializeField] 
    private bool lockPlayer; 
    [SerializeField] 
    private PlayerMode playerMode;
    [SerializeField] 
    private PlayerState playerState;
    [Tooltip("X : -1 screen left, 1 screen right")]
    [Range(-1, 1)] 
    [SerializeField] 
    private int xFaceStart;
    [Tooltip("Y: -1 for screen down, 1 for screen up")]
    [Range(-1, 1)] 
    [SerializeField] 
    private int yFaceStart;
    [SerializeField] 
    private Transform playerEnterPoint; //where the player appears when resting starts
    [SerializeField] 
    private Transform playerExitPoint; //where the player appears when resting ends
    [SerializeField] 
    private string enterConfirmKey;
    [SerializeField] 
    private string exitConfirmKey;
    [SerializeField] 
    private string rechargeActiveKey;
    [SerializeField]
    private string rechargeCompleteKey;
    [SerializeField] 
    private Sprite rechargeSprite;
    /// <summary>
    /// Seconds between recharge ticks. Each tick adds the per-charge amounts to any stat not yet at
    /// its maximum.
    /// </summary>
    [SerializeField] 
    private float secondsUntilCharge;
    [SerializeField] 
    private float amtEnergyPerCharge;
    [SerializeField] 
    private float amtHealthPerCharge;
    [Header("OPTIONAL SFX WHEN TRANSITION IN")]
    [SerializeField]
    private ScSoundData sfxTransitionIn;
    [SerializeField]
    private AudioSource sfxLocalTransitionIn;

    //member
    private ScPlayerController playerController;
    private ScTime timeController;
    
    /// <summary>
    /// Records whether ConfirmTransition is currently registered with the UI option listener, so
    /// OnDisable removes it only when needed.
    /// </summary>
    private bool subscribedTransition;
    private bool playerIsResting;
    private bool rechargeComplete;
    private bool timeStopped;
    /// <summary>
    /// Time accumulated toward the next tick. It grows only while the player rests and the clock
    /// runs.
    /// </summary>
    private float timeFixed;
    private bool inTriggerCooldown;

    //***************************** PUBLIC FUNCTIONS

    public bool InTriggerCooldown()
    {
        return inTriggerCooldown;
    }

    #region MONOBEHAVIOUR
    void OnDisable()
    {
        timeController.TimePausedListeners -= StartOrStopTime;

        if(subscribedTransition)
        {
            ScUIManager.Instance.OptionSelectedListeners -= ConfirmTransition;
            subscribedTransition = false;
        }

        if(playerIsResting)
        {
            // If the component is disabled mid-rest, the player's mode and position are restored.
            // The cooldown is then cleared immediately instead of being run as a coroutine.
            ExitRestingState();
        }
    }

    void Start()
    {
        playerController = ScGameManager.Instance.GetPlayerController();
        timeController = ScGameManager.Instance.GetTimeManager();
        timeController.TimePausedListeners += StartOrStopTime;

        if(sfxTransitionIn != null)
        {
            sfxTransitionIn.SetUpLocalSound(sfxLocalTransitionIn);
        }

        inTriggerCooldown = false;
    }

    public void StartOrStopTime(bool timePaused)
    {
        timeStopped = timePaused;
    }

    void Update()
    {
        if(playerIsResting)
        {
            if(!timeStopped)
            {
                timeFixed += Time.deltaTime;

                // The comparison is strictly greater. With secondsUntilCharge at 2 and frames of
                // 0.5s, the tick fires on the fifth frame (2.5 > 2), and resetting to 0 discards
                // the extra 0.5s.
                if(timeFixed > secondsUntilCharge)
                {
                    UpdateEnergyAndHealth();
                    timeFixed = 0;
                }
            }

            // This check runs on every resting frame, including while time is paused.
            if (lockPlayer && playerController.isMotion)
            {
                TransitionConfirm();
            }
        }
    }

    public override void InteractPrimary()
    {
        TransitionConfirm();   
    }
    #endregion

    public void UpdateEnergyAndHealth()
    {
        bool energyMax = ScPlayerStats.Instance.IsStatAtMax(PlayerStat.Energy);
        bool healthMax = ScPlayerStats.Instance.IsStatAtMax(PlayerStat.Health);

        // The completion notice is posted once per rest, because EnterRestingState clears
        // rechargeComplete.
        if (energyMax && healthMax)
        {
            if (!rechargeComplete)
            {
                rechargeComplete = true;
                ScNotificationManager.Instance.AddNotification(rechargeCompleteKey, rechargeSprite, true);
            }
        }
        else
        {
            // Each stat is checked separately. With energy full and health low, only health gains
            // amtHealthPerCharge.
            if (!energyMax)
            {
                //update energy
                ScPlayerStats.Instance.AdjustStat(PlayerStat.Energy, amtEnergyPerCharge);
            }

            if (!healthMax)
            {
                //update health
                ScPlayerStats.Instance.AdjustStat(PlayerStat.Health, amtHealthPerCharge);
            }
        }
    }

    //*********************** TRANSITION

    public void TransitionConfirm()
    {
        // The listener is registered before the box opens so the reply reaches ConfirmTransition.
        ScUIManager.Instance.OptionSelectedListeners += ConfirmTransition;
        subscribedTransition = true;

        if(playerIsResting)
        {
            ScUIManager.Instance.CreateTextBox(exitConfirmKey);     
        }
        else
        {
            ScUIManager.Instance.CreateTextBox(enterConfirmKey);
        }
    }

    public void ConfirmTransition(int optionSelected)
    {
        // The listener is removed on any answer, so each prompt is handled once.
        ScUIManager.Instance.OptionSelectedListeners -= ConfirmTransition;
        subscribedTransition = false;

        // Only option 2 acts. Any other choice leaves the state unchanged.
        if (optionSelected == 2)
        {
            if (playerIsResting)
            {
                //out of enter state
                ExitRestingState();
            }
            else
            {
                //into enter state
                EnterRestingState();

                if(sfxTransitionIn != null)
                {
                    sfxLocalTransitionIn.Play();
                }
            }
        }
    }

    //********************* RESTING STATE
    public void EnterRestingState()
    {
        // The cooldown keeps the trigger from reopening the prompt while the player is moved onto
        // the enter point.
        inTriggerCooldown = true;
        playerIsResting = true;
        rechargeComplete = false;
        //move player controller to start position, facing the configured direction
        playerController.SetPosition(playerEnterPoint.position);
        playerController.SetAnimFocusToDirection(xFaceStart, yFaceStart);
        //save mode for when you exit
        playerController.SavePlayerMode();
        playerController.SetPlayerMode(playerMode);
        playerController.SetPlayerState(playerState);
        ScNotificationManager.Instance.AddNotification(rechargeActiveKey, rechargeSprite, true);
        StartCoroutine(RechargeTriggerCooldown());
    }

    public void ExitRestingState()
    {
        inTriggerCooldown = true;
        playerIsResting = false;

        //if the player never leaves, and they went to a different scene, the player controller will be null
        if (playerController != null)
        {
            //move player controller to exit position, saved mode, always facing down
            playerController.SetPosition(playerExitPoint.position);
            playerController.SetAnimFocusToDirection(0, -1);
            playerController.SetPlayerMode(playerController.GetSavedPlayerMode());
            playerController.SetPlayerState(PlayerState.General);
            // StartCoroutine cannot run on an inactive component, so when this is called from
            // OnDisable the cooldown is cleared immediately instead.
            if (isActiveAndEnabled)
            {
                StartCoroutine(RechargeTriggerCooldown());
            }
            else
            {
                inTriggerCooldown = false;
            }
        }
    }

    private IEnumerator RechargeTriggerCooldown()
    {
        // WaitForSeconds counts scaled game time, so this 0.1-second delay stretches if the time
        // scale is lowered.
        yield return new WaitForSeconds(0.1f);
        inTriggerCooldown = false;

        yield return null;
    }
}
