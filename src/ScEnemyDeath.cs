/*
 * Base death behaviour. EnemyDeathSequence stores the spawner and data, reports the kill and
 * starts the death animation; the later stages play effects, drop loot and destroy the object.
 * EnemyDeathComplete and DropEnemyLoot use the stored fields, so the sequence must be called
 * first.
 */
using UnityEngine;

public class ScEnemyDeath : MonoBehaviour
{
    [SerializeField] private GameObject vfxDeath;
    [SerializeField] private Vector3 vfxOffset;
    [SerializeField] private ScSoundData sfxDeath;

    protected ScObjectSpawner objectSpawner;
    private ScEnemyData enemyData;

    public virtual void EnemyDeathSequence(ScEnemyData enemyDataToSet, ScObjectSpawner objSpawner, ScEnemyMotion enemyMotion)
    {
        objectSpawner = objSpawner;
        enemyData = enemyDataToSet;

        ScTrackerManager.Instance.EnemyKilled(enemyData);
        enemyMotion.SetEnemyAnimTrigger("isDead");
    }
    /// <summary>
    /// The base version only plays effects; subclasses decide when to drop loot and destroy the
    /// object.
    /// </summary>
    public virtual void EnemyDeathComplete()
    {
        Instantiate(vfxDeath, transform.position + vfxOffset, Quaternion.identity);
        if(sfxDeath != null)
        {
            sfxDeath.PlaySound();
        }
    }
    public virtual void DropEnemyLoot()
    {
        objectSpawner.DropLoot(enemyData.GetAmountOfLoot(), enemyData.GetEnemyLoot(), transform.position, true);
    }
    public void DestroyEnemy()
    {
        Destroy(gameObject);
    }
}
