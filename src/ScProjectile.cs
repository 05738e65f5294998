/*
 * A projectile that flies until its lifetime runs out or it touches a solid collider. It then
 * plays an impact effect and is destroyed only when VFXSpriteImpactComplete is called.
 * SetUpProjectile must run first: it subscribes to the time manager's pause event, sets velocity
 * and damage, and applies the current pause state. While paused, the projectile's velocity,
 * lifetime count and spin all halt, and on resume the saved velocity is restored. Every impact
 * path goes through DestructionSequence, guarded by projectileActive so it runs at most once.
 */
using UnityEngine;

public class ScProjectile : MonoBehaviour
{
    [SerializeField] private bool chargedProj;
    [SerializeField] private float lifeTime;
    [SerializeField] protected UnityEngine.Rendering.SortingGroup sortGroup;
    [SerializeField] GameObject projectileLights;
    [SerializeField] private GameObject vfxLaserImapctSmall;
    [SerializeField] private GameObject vfxLaserImpactLarge;
    [SerializeField] private ScSoundData sfxHit;
    [SerializeField] protected SpriteRenderer spriteRenderer;
    [SerializeField] protected Rigidbody2D rb;
    [SerializeField] protected CircleCollider2D damageRadius;
    [SerializeField] protected float knockbackForce;
    [SerializeField] private bool spinProjectile;
    [SerializeField] private Transform bodyTransform;
    [SerializeField] private float rotationsPerSecond;

    protected Transform thisTransform;
    protected float damageAmount;
    protected float timePast;
    protected bool projectileActive;
    protected GameObject vfxSpriteImpact;
    public Vector3 savedVelocity;

    protected bool stopProjectile;
    ScTime timeManager; 
    /// <summary>
    /// Prevents double subscription to the pause event. The handler is added in SetUpProjectile and
    /// removed in OnDisable.
    /// </summary>
    bool subscribeTime=false;

    public float GetProjectileDamageAmount()
    {
        return damageAmount;
    }

    public float GetProjectileKnockbackForce()
    {
        return knockbackForce;
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (stopProjectile)
        {
            return;
        }

        timePast += Time.deltaTime;
        if (spinProjectile)
        {
            // rotationsPerSecond × 360 gives degrees per second; for example, 0.5 turns the body
            // 180 degrees each second.
            bodyTransform.Rotate(new Vector3(0, 0, rotationsPerSecond * 360) * Time.deltaTime);
        }
        if (timePast > lifeTime)
        {
            TimeOut();
        }
    }

    public bool IsCharged()
    {
        return chargedProj;
    }

    private void OnDisable()
    {
        if(subscribeTime)
        {
            timeManager.TimePausedListeners -= TimePaused;
            subscribeTime = false;
        }
    }

    public void TimePaused(bool isPaused)
    {
        // The projectile stops only when time is paused and the game state is Normal; in any other
        // state it keeps moving.
        stopProjectile = isPaused && ScGameManager.Instance.GetGameState() == GameState.Normal;
        if (stopProjectile)
        {
            rb.velocity = Vector3.zero;
        } else
        {
            // savedVelocity is written only in SetUpProjectile, so resuming restores the launch
            // velocity.
            rb.velocity = savedVelocity;
        }
    }

    public virtual void SetUpProjectile(Vector3 velocityInDirection, float damageAmt)
    {
        if(!subscribeTime)
        {
            timeManager = ScGameManager.Instance.GetTimeManager();
            timeManager.TimePausedListeners += TimePaused;
            subscribeTime = true;
        }

        projectileActive = true;
        thisTransform = transform;
        // Lower objects draw in front. For example, y = 1.234 gives round(123.4) = 123 and a
        // sorting order of -123.
        sortGroup.sortingOrder = Mathf.RoundToInt(transform.position.y * 100) * -1;
        savedVelocity = velocityInDirection;
        rb.velocity = velocityInDirection;
        damageAmount = damageAmt;
        // Hits use the large impact effect by default; TimeOut switches to the small one.
        vfxSpriteImpact = vfxLaserImpactLarge;

        TimePaused(timeManager.IsTimePaused());
    }

    public virtual void OnTriggerEnter2D(Collider2D collision)
    {
        //destroy the projectile on a wall impact
        if (!collision.GetComponent<ScDetectorProjectile>() && !collision.isTrigger)
        {
            DestroyProjectile();
        }
    }

    public void TimeOut()
    {
        if (projectileActive)
        {
            // Expiry uses the small impact and plays no hit sound.
            vfxSpriteImpact = vfxLaserImapctSmall;
            DestructionSequence();
        }
    }

    //function for child projectiles that can pierce
    public void PierceProjectile(float objHealth)
    {
        // Damage is reduced by the object's health. For example, 10 damage through an object with
        // 4 health leaves 6; at 0 or below the projectile is destroyed.
        damageAmount = damageAmount- objHealth;
        if(damageAmount <=0)
        {
            DestroyProjectile();
        }
    }

    //destroy wth impact sequence
    public void DestroyProjectile()
    {
        if(projectileActive)
        {
            sfxHit.PlaySound();
            DestructionSequence();
        }
    }

    //Call for stuff like lights going off and animation playing or radius collider stopping
    public virtual void DestructionSequence()
    {
        projectileActive = false;
        damageRadius.enabled = false;
        rb.velocity = new Vector3(0, 0, 0);
        projectileLights.SetActive(false);
        // The impact object is shown here, but the GameObject is not destroyed yet.
        vfxSpriteImpact.SetActive(true);
        spriteRenderer.enabled = false;
    }

    public virtual void VFXSpriteImpactComplete()
    {
        ProjectileDead();
    }

    //Destroy game object of the projectile in question
    public virtual void ProjectileDead()
    {
        // Destroying the object also runs OnDisable, which unsubscribes from the pause event.
        Destroy(gameObject);
    }
}
