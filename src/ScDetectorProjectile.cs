/*
 * Turns a projectile entering this trigger into a hit on whichever single target behavior is
 * assigned. It copies damage, knockback force and position from the projectile into fields. It
 * then decides whether the projectile pierces or is destroyed, and only after that passes the hit
 * to the target. Piercing needs both allowPierce and a charged projectile, and the projectile
 * receives the target's current health.
 */
using UnityEngine;

public class ScDetectorProjectile : MonoBehaviour
{
    [Header("ONLY REQUIRES ONE")]
    [SerializeField]
    private bool allowPierce;
    [SerializeField]
    private ScEnvironObjBhvr environObjBhvr;
    [SerializeField]
    private ScFloorBhvr floorObjBhvr;
    [SerializeField]
    private ScBuilding buildingBhvr;
    [SerializeField]
    private ScEnemyBhvr enemyBhvr;
    [SerializeField]
    private ScNPCController npcControl;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private ScSpecialObj specialObj;

    private float projectileDamage;
    private Transform projectilePos;
    private float projectileForce;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Projectile")
        {
            ScProjectile projectile = collision.gameObject.GetComponent<ScProjectile>();
            projectileDamage = projectile.GetProjectileDamageAmount();
            projectileForce = projectile.GetProjectileKnockbackForce();
            projectilePos = projectile.transform;
            ProjectileHit(projectile);
        }
    }

    private void ProjectileHit(ScProjectile projectile)
    {
        if (allowPierce && projectile.IsCharged())
        {
            projectile.PierceProjectile(GetHealthOfBhvr());
        }
        else
        {
            projectile.DestroyProjectile();
        }

        // Only the first assigned target, in field order, receives the hit.
        if (environObjBhvr)
        {
            environObjBhvr.ProjectileHitEnvironmentObj(projectileDamage);
        }
        else if (floorObjBhvr)
        {
            floorObjBhvr.ProjectileHitFloor();
            // Removes only this detector component, so this object stops reacting to later
            // projectiles through it.
            Destroy(this);
        }
        else if (buildingBhvr)
        {
            if (buildingBhvr.ProjectileDestroyBuilding())
            {
                // The detector is removed only when the building reports that it was destroyed.
                Destroy(this);
            }
        }
        else if (enemyBhvr)
        {
            enemyBhvr.HitEnemy(projectileDamage, projectilePos, projectile.savedVelocity, projectileForce);
        }
        else if (npcControl)
        {
            npcControl.TriggerReaction();
        }
        else if (anim)
        {
            anim.SetTrigger("isHit");
        }
        else if (specialObj)
        {
            specialObj.ProjectileHit();
        }
    }

    /// <summary>
    /// Supplies the health figure used for piercing. Buildings, NPCs, animators and special objects
    /// have none, so a warning is logged and 1 is returned.
    /// </summary>
    public float GetHealthOfBhvr()
    {
        if (environObjBhvr)
        {
            return environObjBhvr.GetMapObjData().GetHealth();
        }
        else if (floorObjBhvr)
        {
            return floorObjBhvr.GetMapObjData().GetHealth();
        }
        else if (enemyBhvr)
        {
            return enemyBhvr.GetEnemyCurrentHealth();
        }
        Debug.LogWarning("K: You are trying to pierce through an object with no health meter");
        return 1f;
    }
}
