/*
 * Death that plays the base effects, drops loot and destroys the enemy immediately.
 */
using UnityEngine;

public class ScEnemyDeathBasic : ScEnemyDeath
{
    public override void EnemyDeathComplete()
    {
        base.EnemyDeathComplete();
        DropEnemyLoot();
        DestroyEnemy();
    }
}
