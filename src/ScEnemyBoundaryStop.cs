/*
 * Stops the enemy's motion attack whenever this object collides with anything, provided stopAttack
 * is set.
 */
using UnityEngine;

public class ScEnemyBoundaryStop : MonoBehaviour
{
    [SerializeField] private ScEnemyMotion enemyMotion;
    [SerializeField] private bool stopAttack;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (stopAttack)
        {
            enemyMotion.StopMotionAttack();
        }
    }
}
