/*
 * Forwards explosion damage to the enemy's HitEnemy, so explosions use the same immunity,
 * knockback and death rules as other hits.
 */
using UnityEngine;

public class ScEnemyDetectorExplosion : MonoBehaviour
{
    [SerializeField]private ScEnemyBhvr enemyBhvr;

    public void DectectExplosion(float damage, Transform explosionAttacker, Vector3 explosionVelocity, float explosionForce)
    {
        enemyBhvr.HitEnemy(damage, explosionAttacker, explosionVelocity, explosionForce);
    }
}
