/*
 * Pooled enemy projectile. SetUpPooledProjectile parks it inactive with the player reference, and
 * SetUpEnemyProjectile activates and resets it for each shot. A hit on the player deals damage.
 * Destruction stops the trail and may play the impact burst, and Update then polls until every
 * effect has ended before ProjectileDead deactivates the projectile for reuse.
 */
using UnityEngine;

public class ScEnemyProjectile : ScProjectile {

    [SerializeField] ParticleSystem vfxParticlesTrail;
    [SerializeField] ParticleSystem vfxParticlesImpact;
    [SerializeField] private float forcedSortOffset;
    private ScPlayerController playerTarget;
    private bool playerHit;
    private bool waitForVFXs;
    private bool vfxParticlesTrailAlive;
    private bool vfxParticlesImpactAlive;
    private bool vfxSpriteImpactAlive;
    private bool startSorting;
    private float sortingTimer;
    public void SetUpPooledProjectile(ScPlayerController player) {
        this.gameObject.SetActive(false);
        projectileActive = false;
        playerTarget = player;
        thisTransform = this.transform;
    }
    public void SetUpEnemyProjectile(Vector3 velocityInDirection, float damageAmt, int enemySortPos) {
        this.gameObject.SetActive(true);
        base.SetUpProjectile(velocityInDirection, damageAmt);
        startSorting = false;
        sortingTimer = 0;
        // The projectile is drawn just above the shooting enemy at first; after 0.1 s, Update
        // switches to position-based sorting.
        sortGroup.sortingOrder = enemySortPos + 1;
        damageRadius.enabled = true;
        spriteRenderer.enabled = true;
        // Particle systems that are not assigned count as already finished.
        vfxParticlesTrailAlive = vfxParticlesTrail != null;
        vfxParticlesImpactAlive = vfxParticlesImpact != null;
        vfxSpriteImpactAlive = true;
        waitForVFXs = false;
        playerHit = false;

        timePast = 0;
        projectileActive = true;
    }
    public override void Update() {
        base.Update();
        // Nothing below runs while stopProjectile is set, including the wait for the effects.
        if (stopProjectile) {
            return;
        }
        if (!startSorting) {
            sortingTimer += Time.deltaTime;
            if (sortingTimer > .1f) {
                startSorting = true;
            }
        } else {
            // Objects lower on screen draw in front: y 2.35 with an offset of 0 gives order -235,
            // while y 1.0 gives -100.
            sortGroup.sortingOrder = Mathf.RoundToInt((thisTransform.position.y + forcedSortOffset) * 100) * -1;
        }
        if (waitForVFXs) {
            CheckIfVFXFinished();
        }
    }

    public override void OnTriggerEnter2D(Collider2D collision) {
        // Hitting the player deals damage and destroys the projectile; other solid colliders only
        // destroy it; other triggers are ignored.
        if (collision.tag == "Player") {
            DamagePlayer();
            DestroyProjectile();
        } else if (!collision.isTrigger) {
            DestroyProjectile();
        }
    }

    public void DamagePlayer() {
        playerHit = true;
        playerTarget.DamageCharacterWithProjectile(damageAmount, savedVelocity, knockbackForce);
    }

    public override void DestructionSequence() {
        base.DestructionSequence();
        WrapUpVFXs();
    }
    /// <summary>
    /// Wraps up all stray vfxs so they can finish before the projectile is pooled.
    /// </summary>
    private void WrapUpVFXs() {
        waitForVFXs = true;
        // Stops new emission only, so trail particles already out fade on their own.
        if (vfxParticlesTrail != null) {
            vfxParticlesTrail.Stop(false, ParticleSystemStopBehavior.StopEmitting);
        }
        // The impact burst plays only when the player was hit.
        if (playerHit) {
            if (vfxParticlesImpactAlive) {
                vfxParticlesImpact.Play();
            }
        } 
    }

    public override void VFXSpriteImpactComplete() {
        // One of the three conditions CheckIfVFXFinished waits on; it is set back to true for each
        // shot.
        vfxSpriteImpactAlive = false;
        vfxSpriteImpact.SetActive(false);
    }

    public void CheckIfVFXFinished() {
        // The alive flags are cleared only in this method and VFXSpriteImpactComplete, and once
        // all three are false the projectile is deactivated.
        if (vfxParticlesTrailAlive) {
            vfxParticlesTrailAlive = vfxParticlesTrail.IsAlive();
        }
        if (vfxParticlesImpactAlive) {
            vfxParticlesImpactAlive = vfxParticlesImpact.IsAlive();
        }
        if (!vfxParticlesTrailAlive && !vfxParticlesImpactAlive && !vfxSpriteImpactAlive) {
            waitForVFXs = false;
            ProjectileDead();
        }
    }

    public override void ProjectileDead() {
        rb.velocity = Vector3.zero;
        // Die and return.
        this.gameObject.SetActive(false);
    }
}
