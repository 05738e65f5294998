using UnityEngine;

/// <summary>
/// Though similar to dart and dasher, the spinner tracks the player, doesnt have cardinal directions, and the spin itself is timed - instead of just moving the extent of unit.
/// </summary>
public class ScEnemyAttackSpinner : ScEnemyAttack
{
    [SerializeField] private float damageAmt;
    [SerializeField] private float knockbackAmt;
    [SerializeField] private float spinDuration;
    [SerializeField] private ParticleSystem vfxParticlesTrail;
    [Header("SFX")]
    [SerializeField] private ScSoundData sfxSwish;
    [SerializeField] private AudioSource localSwish;
    [SerializeField] private ScSoundData sfxAttackImpact;
    [SerializeField] private AudioSource localAttackImpact;



    float spinTimer;
    bool spinActive;


    public override void Start()
    {
        base.Start();
        if (sfxSwish)
        {
            sfxSwish.SetUpLocalSound(localSwish);
        }
        if (sfxAttackImpact)
        {
            sfxAttackImpact.SetUpLocalSound(localAttackImpact);
        }
    }

    public override void Update()
    {
        // The base cooldown logic runs first, then spin tracking.
        base.Update();
        if (spinActive)
        {
            //continously track player
            enemyMotion.SetNewTarget(playerTarget.transform.position.x, playerTarget.transform.position.y);
            //track spin time to know when it its over.
            spinTimer += Time.deltaTime;
            // The spin ends on whichever comes first: reaching spinDuration, or a hit in
            // AttackMelee.
            if (spinTimer >= spinDuration)
            {
                EndSpin();
            }
        }
    }
    public override void AttackStart()
    {
        if (!enemyBhvr.IsEnemyInStartDelay())
        {
            enemyMotion.SetLoopAttack(true);
            base.AttackStart();
        }
    }
    public override void AttackInComplete() //called from animator at attack intro-attack border
    {
        spinActive = true;
        enemyMotion.StartMotionAttack();
        if (vfxParticlesTrail != null)
        {
            vfxParticlesTrail.Play();
            vfxParticlesTrail.gameObject.SetActive(true);
        }
        if (sfxSwish)
        {
            localSwish.Play();
        }

    }
    public override void AttackMelee()
    {
        // Motion is stopped before damage is applied, so the spinner halts at the point of
        // contact.
        EndSpin();
        playerTarget.DamageCharacter(damageAmt, transform, knockbackAmt);
    }
    public override void SFXAttackImpact()
    {
        if (sfxAttackImpact)
        {
            localAttackImpact.Play();
        }
    }
    public void EndSpin()
    {
        spinActive = false;
        spinTimer = 0;
        enemyMotion.StopMotionAttack();
      
    }

    //added when enemy state: atacking
    public override void AttackOutStart() //called from animator at attack border outro
    {
        // The outro only stops the trail particles. Movement is already stopped by EndSpin.
        if (vfxParticlesTrail != null)
        {
            vfxParticlesTrail.Stop(false, ParticleSystemStopBehavior.StopEmitting);
        }
    }
}
