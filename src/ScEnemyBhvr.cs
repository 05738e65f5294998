/*
 * Drives one enemy's state machine. A spawner sets it up through SetUpEnemy, or Start does so when
 * the enemy is placed in the scene. It then moves between passive, alert, idle, chase, attack and
 * dead states in response to detection, hits and the player's death. Every state change goes
 * through SetEnemyState, which runs that state's motion setup and refreshes the damage collider. A
 * separate active or inactive status is recomputed from time pause, player death and state. While
 * a scene is loading, reactions are held back until the curtain-up event fires and a configured
 * delay elapses.
 */
using Cinemachine;
using UnityEngine;

public class ScEnemyBhvr : MonoBehaviour
{
    [SerializeField] private ScEnemyData enemyData;
    [SerializeField] private ScEnemyMotion enemyMotion;
    [SerializeField] private ScEnemyAlert enemyAlert;
    [SerializeField] private ScEnemyDamageHandler damageHandler;
    [SerializeField] private ScEnemyAttack enemyAttack;
    /// <summary>
    /// When set, a hit the enemy survives also forces the attack component to start attacking
    /// immediately.
    /// </summary>
    [SerializeField] private bool startAttackOnHit;
    [SerializeField] private ScEnemyDeath enemyDeath;
    [SerializeField] private BoxCollider2D damageBoxRadius;
    [SerializeField] private ScNPCNotificationIcons notificationIcon;
    [SerializeField] private ScSoundData sfxAlert;
    [SerializeField] private AudioSource localAlert;
    /// <summary>
    /// Seconds to wait after curtain-up before the enemy may react to the player; Update reads it.
    /// </summary>
    [SerializeField] private ScFloatVariable delayStartTime;
    private float delayTime;
    private const string ATTACK_STRING = "isAttacking";

    private float currentHealth;
    private EnemyState currentState;
    private EnemyStatus currentStatus;
    /// <summary>
    /// State to enter once the alert sequence finishes; AlertComplete applies it.
    /// </summary>
    private EnemyState pendingState;
    private ScPlayerController playerTarget;
    private ScObjectSpawner objSpawner;
    /// <summary>
    /// Starts true, so CanAttackPlayer refuses until Start or the delay timer in Update clears it.
    /// </summary>
    private bool delayStart = true;
    private ScTime time;
    private bool timeIsPaused;
    private bool targetKilled;
    private ScSceneManager sceneManager;
    /// <summary>
    /// True while subscribed to the scene manager's curtain-up event; while true, Update does not
    /// advance the delay timer.
    /// </summary>
    private bool subscribeCurtainUp;

    public EnemyStatus GetEnemyStatus() { return currentStatus; }
    public EnemyState GetEnemyState() { return currentState; }
    public ScPlayerController GetPlayerTarget() { return playerTarget; }
    public ScEnemyMotion GetEnemyMotion() { return enemyMotion; }
    public bool IsEnemyInStartDelay() {  return delayStart; }
    public float GetEnemyCurrentHealth() { return currentHealth; }

    /// <summary>
    /// Removes the handlers added in SetUpEnemy and Start, so the player, time manager and scene
    /// manager stop calling into this enemy.
    /// </summary>
    private void OnDisable()
    {
        playerTarget.PlayerIsDeadListeners -= PlayerHasBeenKilled;
        time.TimePausedListeners -= StartStopTime;
        if (subscribeCurtainUp)
        {
            sceneManager.BeforeCurtainUpListeners -= CurtainUpStartTimer;
            subscribeCurtainUp = false;
        }
    }

    void Start()
    {
        // A spawner has already set objSpawner; an enemy placed directly in the scene is set up
        // here with the first spawner found.
        if (objSpawner == null)
        {
            Debug.Log("Setting up enemy on start not through instantiate");
            SetUpEnemy(Vector3.zero, FindObjectOfType<ScObjectSpawner>());
        }

        sceneManager = ScGameManager.Instance.GetSceneManager();

        // If the scene is still loading, the start delay waits for curtain-up; otherwise the enemy
        // can react at once.
        if (ScGameManager.Instance.GetGameControllerStat(GameControllers.SceneIsLoading))
        {
            sceneManager.BeforeCurtainUpListeners += CurtainUpStartTimer;
            subscribeCurtainUp = true;
            delayStart = true;
        }
        else
        {
            delayStart = false;
        }
    }

    /// <summary>
    /// Resets health from the data asset, hooks player-death and pause events, and applies the
    /// current pause state. It then picks the initial state and hands the player target to motion
    /// setup. Alert-at-start enemies play the alert first and then drop to idle through
    /// pendingState.
    /// </summary>
    public void SetUpEnemy(Vector3 coord, ScObjectSpawner objectSpawner)
    {
        playerTarget = ScGameManager.Instance.GetPlayerController();
        objSpawner = objectSpawner;
        currentHealth = enemyData.GetEnemyHealth();

        playerTarget.PlayerIsDeadListeners += PlayerHasBeenKilled;
        time = ScGameManager.Instance.GetTimeManager();
        time.TimePausedListeners += StartStopTime;
        StartStopTime(time.IsTimePaused());

        if (enemyData.IsEnemyAlertAtStart())
        {
            SetEnemyState(EnemyState.alert);
            pendingState = EnemyState.idle;
        }
        else
        {
            SetEnemyState(EnemyState.idlePassive);
        }

        notificationIcon.ExpressionNPCAlert(ExpressionIcons.None);
        enemyMotion.SetUpEnemyMotion(this, enemyData, playerTarget);
    }
    /// <summary>
    /// Called by the scene manager at curtain-up; clearing subscribeCurtainUp lets Update begin
    /// counting the start delay.
    /// </summary>
    public void CurtainUpStartTimer()
    {
        sceneManager.BeforeCurtainUpListeners -= CurtainUpStartTimer;
        subscribeCurtainUp = false;
    }
    /// <summary>
    /// Counts the start delay only after curtain-up. With a delay of 1.5 s at 60 fps this takes
    /// about 90 frames. When it expires, a player already inside the alert radius is handled
    /// through PlayerFound.
    /// </summary>
    void Update()
    {     
        if (delayStart)
        {
            if (!subscribeCurtainUp)
            {
                delayTime += Time.deltaTime;
                if (delayTime >= delayStartTime.floatValue)
                {
                    delayStart = false;
                    delayTime = 0f;

                    if (enemyAlert.IsPlayerInRadius())
                    {
                        PlayerFound();
                    }
                }
            }
        }
    }
    public void StartStopTime(bool isPaused)
    {
        timeIsPaused = isPaused;

        UpdateEnemyStatus();
    }
    /// <summary>
    /// Inactive while time is paused, after the player dies, or while the state sits before idle in
    /// the enum's ordering; active otherwise. It is recomputed on pause changes, at alert
    /// completion, on death and on player death, not on every state change.
    /// </summary>
    public void UpdateEnemyStatus()
    {
        if (timeIsPaused || targetKilled || currentState < EnemyState.idle)
        {
            currentStatus = EnemyStatus.inactive;
        }
        else
        {
            currentStatus = EnemyStatus.active;
        }
    }
    /// <summary>
    /// Setting the current state again does nothing, so a state's setup runs once per change. The
    /// damage collider is re-evaluated after every real change; attack has no case of its own.
    /// </summary>
    public void SetEnemyState(EnemyState stateChange)
    {
        if (currentState != stateChange)
        {
            currentState = stateChange;
            switch (stateChange)
            {
                case EnemyState.idlePassive:
                    IdlePassiveEnemy();
                    break;
                case EnemyState.alert:
                    AlertEnemy();
                    break;
                case EnemyState.idle:             
                    IdleEnemy();
                    break;
                case EnemyState.chase:
                    ChasePlayer();
                    break;
                case EnemyState.dead:
                    UpdateEnemyStatus();
                    break;
            }

            SetEnemyDamageBox();
        }
    }
    public void IdlePassiveEnemy()
    {
        enemyMotion.SetEnemyMotionSpeed(EnemyMotionSpeed.walk);
    }
    public void AlertEnemy()
    {
        enemyMotion.SetEnemyAlert();
        if (sfxAlert)
        {
            sfxAlert.SetUpLocalSound(localAlert);
            localAlert.Play();
        }
    }
    /// <summary>
    /// Moves to the queued pendingState, which is idle for alert-at-start enemies or chase if the
    /// player was found. It then refreshes status, which SetEnemyState does not do for these
    /// states.
    /// </summary>
    public void AlertComplete()
    {
        SetEnemyState(pendingState);
        UpdateEnemyStatus();
    }
    public void IdleEnemy()
    {
        enemyMotion.SetEnemyMotionSpeed(EnemyMotionSpeed.walk);
        // A new wander destination is chosen only when motion is not in cooldown.
        if (!enemyMotion.IsCooldownActive())
        {
            enemyMotion.SetNewAIDestination();
        }
    }
    public void ChasePlayer()
    {
        enemyMotion.SetEnemyMotionSpeed(EnemyMotionSpeed.run);
    }
    /// <summary>
    /// Ignored during the start delay. A passive enemy plays the alert with chase queued, and an
    /// enemy already alerting just has chase queued. Idle and wandering enemies chase at once; any
    /// other state is left unchanged.
    /// </summary>
    public void PlayerFound()
    {
        if (!CanAttackPlayer())
        {
            return;
        }

        switch (currentState)
        {
            case EnemyState.idlePassive:
                SetEnemyState(EnemyState.alert);
                pendingState = EnemyState.chase;
                break;
            case EnemyState.alert:
                pendingState = EnemyState.chase;
                break;
            case EnemyState.idle:
                SetEnemyState(EnemyState.chase);
                break;
            case EnemyState.wander:
                SetEnemyState(EnemyState.chase);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Enters the attack state, aims motion at the player's current position and fires the attack
    /// animation trigger.
    /// </summary>
    public void AttackPlayerWithAnimation()
    {
        SetEnemyState(EnemyState.attack);
        enemyMotion.SetNewTarget(playerTarget.transform.position.x, playerTarget.transform.position.y);
        enemyMotion.SetEnemyAnimTrigger(ATTACK_STRING);
    }
    /// <summary>
    /// Damage lands only if the damage handler is not already immune, and each accepted hit starts
    /// a new immunity window. Death happens when health drops below 1: with 3 health, a 2.5 hit
    /// leaves 0.5 and kills. Knockback runs in both cases.
    /// </summary>
    public void HitEnemy(float damageAmt, Transform attackerTransform, Vector3 velocity, float force)
    {
        if (damageHandler.CanBeDamagedSetImmunity())
        {
            currentHealth -= damageAmt;

            bool withDeath = currentHealth < 1;

            // Only an idle enemy turns its animation toward the attacker.
            if (currentState == EnemyState.idle)
            {
                enemyMotion.SetAnimFocusToObjectPosition(attackerTransform.position);
            }
            damageHandler.Knockback(velocity, force, withDeath);
            enemyMotion.SetEnemyAnimTrigger("isReacting");
            if (withDeath)
            {
                SetEnemyState(EnemyState.dead);
            }
            else
            {
                // A surviving enemy that was not yet chasing or attacking reacts as if it had just
                // found the player; PlayerFound still honours the start delay.
                if (currentState == EnemyState.idlePassive || currentState == EnemyState.alert || currentState == EnemyState.idle || currentState == EnemyState.wander)
                {
                    PlayerFound();
                }

                if (startAttackOnHit)
                {
                    enemyAttack.ForceAttackStart();
                }
            }
        }
    }
    /// <summary>
    /// The damage collider is off when dead, alerting or after the player died; otherwise it is the
    /// inverse of the attack component's immunity. It is written only when the value changes.
    /// </summary>
    public void SetEnemyDamageBox()
    {
        bool enable = true;
        if (currentState == EnemyState.dead || currentState == EnemyState.alert || targetKilled)
        {
            enable = false;
        }
        else
        {
            enable = !enemyAttack.IsImmune();
        }

        if (enable != damageBoxRadius.enabled)
        {
            damageBoxRadius.enabled = enable;
        }
    }
    /// <summary>
    /// Called by the damage handler at the end of the death knockback; hands control to the death
    /// component.
    /// </summary>
    public void EnemyDead()
    {
        enemyDeath.EnemyDeathSequence(enemyData, objSpawner, enemyMotion);
    }
    public bool CanAttackPlayer()
    {
        return !delayStart;
    }
    /// <summary>
    /// Marks the player as dead, so status goes inactive and the damage box switches off, then
    /// returns the enemy to idle.
    /// </summary>
    public void PlayerHasBeenKilled()
    {
        targetKilled = true;
        UpdateEnemyStatus();
        SetEnemyState(EnemyState.idle);
    }
}
