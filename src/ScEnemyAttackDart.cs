using UnityEngine;

public class ScEnemyAttackDart : ScEnemyAttack
{
    [SerializeField] private float damageAmt;
    [SerializeField] private float knockbackAmt;
    /// <summary>
    /// This is a distance in world units along the direction to the target, not a multiplier.
    /// </summary>
    [SerializeField] private float unitsToMove; //Determines how far the enemy should move from its origin.
    [SerializeField] private Transform bodyForRotation; //Used to rotate the enemy. By including this and Motion.motionspeed, the enemy will have the effect of piercing through the player.
    [SerializeField] private ParticleSystem vfxParticlesTrail;
    [Header("SFX")]
    [SerializeField] private ScSoundData sfxSwish;
    [SerializeField] private AudioSource localSwish;
    [SerializeField] private ScSoundData sfxAttackImpact;
    [SerializeField] private AudioSource localAttackImpact;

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
    public override void AttackStart()
    {
        if (!enemyBhvr.IsEnemyInStartDelay())
        {
            // This is skipped during the start delay, which leaves attackReady true so the attack
            // is retried on the next frame.
            enemyMotion.SetLoopAttack(true); //Since we're now using out range value as a unit (and not a multiplier), it must be forced.
            base.AttackStart(); //enemyMotion not called for target placement, need to control the speed
        }
    }
    public override void AttackInComplete() //called from animator at attack intro-attack border  
    {
        //Measure the direction the target is compared to the enemy position itself.
        Vector3 directionNormalized = enemyMotion.GetTargetDirectionNormalized();
        // Example: at (2,3), with direction (0.6,0.8) and unitsToMove 5, the new target is (5,7).
        float xPosNew = transform.position.x + (unitsToMove * directionNormalized.x);
        float yPosNew = transform.position.y + (unitsToMove * directionNormalized.y);
        enemyMotion.SetNewTarget(xPosNew, yPosNew);
        enemyMotion.StartMotionAttack();
        if (bodyForRotation != null)
        {
            Vector2 rotation = new Vector2(xPosNew - transform.position.x, yPosNew - transform.position.y);
            // Atan2 returns 0° for a rightward direction, so moving straight right gives a body
            // angle of 90°.
            float angle = Mathf.Atan2(rotation.y, rotation.x) * Mathf.Rad2Deg + 90;
            bodyForRotation.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
        }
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
        playerTarget.DamageCharacter(damageAmt, transform, knockbackAmt);
    }
    public override void SFXAttackImpact()
    {
        if (sfxAttackImpact)
        {
            localAttackImpact.Play();
        }
    }
    //added when enemy state: atacking
    public override void AttackOutStart() //called from animator at attack border outro
    {
        if (bodyForRotation != null)
        {
            // The body rotation is reset at the outro, so the idle pose is drawn unrotated.
            bodyForRotation.rotation = Quaternion.Euler(Vector3.zero);
        }
        if (vfxParticlesTrail != null)
        {
            // StopEmitting stops new particles but lets the trail already emitted fade out.
            vfxParticlesTrail.Stop(false, ParticleSystemStopBehavior.StopEmitting);
        }
    }
}
