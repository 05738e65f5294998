/*
 * Pairs an enemy data asset with the transform that marks where that enemy spawns when its parent
 * dies.
 */
using System;
using UnityEngine;

[Serializable]
public class ScEnemyDeathSpawnDetails
{
    [SerializeField] private ScEnemyData enemyData;
    [SerializeField] private Transform spawnPosition;

    public ScEnemyData GetEnemyToSpawn()
    {
        return enemyData;
    }
    public Transform GetEnemySpawnPosition()
    {
        return spawnPosition;
    }
}
