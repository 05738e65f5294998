/*
 * Relays animation events to the enemy's behaviour, attack and death components, so their code
 * runs on the frame the animator fires each event. Each method only forwards the call, and the
 * death relay is skipped when no death component is assigned.
 */
using UnityEngine;

/// <summary>
/// Allows enemy animator to call specific enemy functions that have to be timed with its animation.
/// </summary>
public class ScEnemyAnimReceiver : MonoBehaviour
{
    [SerializeField] private ScEnemyBhvr enemyBhvr;
    [SerializeField] private ScEnemyAttack animAttack;
    [SerializeField] private ScEnemyDeath enemyDeath;

    #region ENEMY CORE
    public void AlertComplete()
    {
        enemyBhvr.AlertComplete();
    }
    #endregion
    #region ENEMY ATTACK
    public void AttackInComplete()
    {
        animAttack.AttackInComplete();
    }
    public void AttackOutStart()
    {
        animAttack.AttackOutStart();
    }
    /// <summary>
    /// Changing immunity also refreshes the enemy damage box and plays the matching sound.
    /// </summary>
    public void ImmuninityOff()
    {
        animAttack.SetAttackImmunity(false);
    }
    public void ImmunityOn()
    {
        animAttack.SetAttackImmunity(true);
    }
    public void SFXAttackStart()
    {
        animAttack.SFXAttackStart();
    }
    public void SFXAttackImpact()
    {
        animAttack.SFXAttackImpact();
    }
    public void AttackProjectile()
    {
        animAttack.AttackProjectile();
    }
    /// <summary>
    /// Ends the attack animation, which makes the base attack start its random cooldown.
    /// </summary>
    public void AttackOver()
    {
        animAttack.AttackAnimationComplete();
    }
    #endregion
    #region ENEMY DEATH
    public void EnemyDeathComplete()
    {
        if (enemyDeath != null)
        {
            enemyDeath.EnemyDeathComplete();
        }
    }
    #endregion
}
