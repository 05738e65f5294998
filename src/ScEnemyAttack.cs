using UnityEngine;
using static Cinemachine.DocumentationSortingAttribute;

/// <summary>
/// Attack cycle: the attack is ready, AttackStart plays the animation, AttackAnimationComplete
/// starts the cooldown, Update counts it down, and AttackReset makes the attack ready again.
/// </summary>
public class ScEnemyAttack : MonoBehaviour 
{ 
    [SerializeField] protected ScEnemyBhvr enemyBhvr;
    [SerializeField] private ScFloatRange attackCooldown;
    [SerializeField] private EnemyState stateAfterAttack;
    [Header("SFX")]
    [SerializeField] private ScSoundData sfxAttackStart;
    [SerializeField] private AudioSource localAttackStart;
    [SerializeField] private ScSoundData sfxImmunityOn;
    [SerializeField] private AudioSource localImmunityOn;
    [SerializeField] private ScSoundData sfxImmunityOff;
    [SerializeField] private AudioSource localImmunityOff;
    [SerializeField] private bool immuneUnlessInAttack;


    protected ScEnemyMotion enemyMotion;
    protected bool playerInRadius;
    bool attackReady = true;
    /// <summary>
    /// This stays false between AttackStart and AttackAnimationComplete, so no cooldown time runs
    /// while the attack animation plays.
    /// </summary>
    bool cooldownActive; //used to check if the damage canceling it should attack.
    float activeCooldown;
    float cooldownTimer;
    private bool forceAttack;
    protected ScPlayerController playerTarget;
    private AudioSource sfxAttackStartSrc;
    private bool hasImmunity; //status on if the enemy can currently take damage.

    public bool IsPlayerInAttackRadius() { return playerInRadius; }
    public bool IsImmune() {  return hasImmunity; }
    public virtual void Start()
    {
        enemyMotion = enemyBhvr.GetEnemyMotion();
        playerTarget = ScGameManager.Instance.GetPlayerController();
        // This is the starting value. After this, animation events switch immunity through
        // SetAttackImmunity.
        hasImmunity = immuneUnlessInAttack;
        if (sfxAttackStart)
        {
            sfxAttackStart.SetUpLocalSound(localAttackStart);
        }
        if (sfxImmunityOn)
        {
            sfxImmunityOn.SetUpLocalSound(localImmunityOn);
        }
        if (sfxImmunityOff)
        {
            sfxImmunityOff.SetUpLocalSound(localImmunityOff);
        }
    }
    public virtual void Update()
    {
        // The cooldown timer only advances while the enemy is active. In any other status it
        // pauses.
        if (enemyBhvr.GetEnemyStatus() == EnemyStatus.active)
        {
            if (!attackReady)
            {
                if (cooldownActive) //wont execute first update while the player is inside the sphere.
                {
                    cooldownTimer += Time.deltaTime;
                    if (cooldownTimer >= activeCooldown)
                    {
                        cooldownActive = false;
                        cooldownTimer = 0;
                        AttackReset();
                    }
                }
            }
            else if (attackReady)
            {
                // AttackStart clears forceAttack. A subclass that skips base.AttackStart during
                // its start delay leaves both flags set, so the attack is retried every frame.
                if (playerInRadius || forceAttack)  //forceAttack is used when avoiding an explosion to drop the bomb before avoiding and removing the player from the radius.
                {
                    AttackStart();
                }
            }
        }
    }
    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            playerInRadius = true;

        }
    }
    protected virtual void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            playerInRadius = false;
        }
    }

    /// <summary>
    /// Used to start the attack regardless if the player is in the radius
    /// </summary>
    public void ForceAttackStart()
    {
        if (attackReady)
        {
            forceAttack = true;
        }
    }


    public virtual void AttackStart() //called from animator by calling the attack Handler.
    {
        attackReady = false;
        forceAttack = false;
        enemyBhvr.AttackPlayerWithAnimation();
    }
    public virtual void AttackAnimationComplete() //animation event - enemy animator.
    {
        StartCooldown(); //start the cooldown phase, this leads to more two functions.
    }
    public void StartCooldown()
    {
        cooldownActive = true;
        // One random duration is picked per cooldown and held until that cooldown ends.
        activeCooldown = attackCooldown.RandomFloat;
    }
    public void AttackReset()
    {
        // If the player is still in range, the state is left as is and the next attack starts on
        // the following active frame.
        if (!playerInRadius) //if the player fell outside their sphere of influence, stop attacking.
        {
            enemyBhvr.SetEnemyState(stateAfterAttack);
        }
        cooldownTimer = 0;
        attackReady = true;
    }

    #region ENEMY ATTACK SCHEDULE
    /// <summary>
    /// Red projectile version of attack - enemy animator.
    /// </summary>
    public virtual void AttackProjectile()
    {
        //do nothing, overriden by enemy type
    }
    /// <summary>
    /// Melee attack - enemy anim script.
    /// </summary>
    public virtual void AttackMelee()
    {
        //do nothing, overriden by enemy type
    }
    public virtual void AttackInComplete()
    {
        //overridden by sub class if any logic should the player be damaged.
    }
    public void SetAttackImmunity(bool isImmune)
    {
        hasImmunity = isImmune;
        // The flag is updated before the damage box is refreshed.
        enemyBhvr.SetEnemyDamageBox();
        if (hasImmunity)
        {
            if (sfxImmunityOn)
            {
                localImmunityOn.Play();
            }
        }
        else
        {
            if (sfxImmunityOff)
            {
                localImmunityOff.Play();
            }
            // Only a looping immunity sound is stopped when immunity ends. A one-shot sound is
            // left to finish.
            if (sfxImmunityOn && localImmunityOn.loop)
            {
                localImmunityOn.Stop();
            }
        }
    }
    public void SFXAttackStart()
    {
        if (sfxAttackStart)
        {
            localAttackStart.Play();
        }
    }
    public virtual void SFXAttackImpact()
    {
        //implemented by sub class if any SFX play with the attack.
    }
    #endregion
    #region SPIN ATTACK SCHEDULE
    public virtual void AttackOutStart()
    {
        //implemented by sub class 
    }
    #endregion

}
