using System.Collections.Generic;
using UnityEngine;


public class ScEnemyAttackExplode : ScEnemyAttack
{
    [SerializeField] private float damageAmtPlayer;
    [SerializeField] private float knockbackAmtPlayer;
    [SerializeField] private float damageAmtEnemy;
    [SerializeField] private float knockbackAmtEnemy;

    List<ScEnemyDetectorExplosion> enemiesInExplosionRadius = new List<ScEnemyDetectorExplosion>();
    bool attackUnderway;
  

    public override void AttackStart()
    {
        base.AttackStart();
        enemyBhvr.SetEnemyState(EnemyState.dead); //sets dead before the attack actually collides so this is ocassionality repeated.
    }
    public override void AttackAnimationComplete()
    {
        // While set, OnTriggerExit2D leaves the list alone, so the loop below sees a fixed list.
        attackUnderway = true;
        if (playerInRadius)
        {
            playerTarget.DamageCharacter(damageAmtPlayer, transform, knockbackAmtPlayer);
        }
        for(int i = 0; i < enemiesInExplosionRadius.Count; i++)
        {
            enemiesInExplosionRadius[i].DectectExplosion(damageAmtEnemy, transform, Vector3.zero, knockbackAmtEnemy);
        }
        attackUnderway = false;
        // The enemy is only marked dead after all damage has been dealt.
        enemyBhvr.EnemyDead(); //kills off enemt.
    }
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);

        //For enemies hit.
        if (collision.gameObject.layer == LayerMask.NameToLayer("NPC_NR"))
        {


            ScEnemyDetectorExplosion enemyHit = collision.gameObject.GetComponent<ScEnemyDetectorExplosion>();
            if (enemyHit != null) //will only trip if hit a npc_nr layered object that also has the detector bt default
            {
                // There is no duplicate check: each enter adds one entry and each exit removes
                // one, so an enemy listed twice is hit twice.
                enemiesInExplosionRadius.Add(enemyHit);
            }

            
        }

    }
    protected override void OnTriggerExit2D(Collider2D collision)
    {
       
        // Captured before the base call updates it, so ForceAttackStart only runs at the moment
        // the player leaves.
        bool playerWasInRadius = playerInRadius;
        base.OnTriggerExit2D(collision); //will remove the player from the list and alert the bomb it can stop attacking

        if (playerWasInRadius && !playerInRadius)
        {
            ForceAttackStart();
        }
        //For enemies hit.
        if (!attackUnderway)
        {
            if (collision.gameObject.layer == LayerMask.NameToLayer("NPC_NR"))
            {

                ScEnemyDetectorExplosion enemyHit = collision.gameObject.GetComponent<ScEnemyDetectorExplosion>();
                if (enemyHit != null && enemiesInExplosionRadius.Contains(enemyHit)) //will only trip if hit a npc_nr layered object that also has the detector bt default
                {
                    enemiesInExplosionRadius.Remove(enemyHit);
                } 
            }
        }
      
        
    }
}
