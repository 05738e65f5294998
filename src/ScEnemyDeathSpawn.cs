/*
 * Death that replaces the enemy with new enemies created through the object spawner. Each
 * configured entry is placed on the walkable tilemap cell under its spawn transform, or on the
 * first free walkable neighbour. Cells used in this death are tracked, so two spawns never share a
 * cell. An entry with no free cell is skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class ScEnemyDeathSpawn : ScEnemyDeath
{
    [SerializeField] private ScEnemyDeathSpawnDetails[] enemiesToSpawn;
    [SerializeField] private ScSoundData sfxMorph;
    [SerializeField] private AudioSource localMorph;

    private Vector3Int spawnPosition;
    Tilemap walkTileMap;
    List<Vector3Int> takenPositions = new List<Vector3Int>();

    /// <summary>
    /// Adds the morph sound to the base death steps.
    /// </summary>
    public override void EnemyDeathSequence(ScEnemyData enemyDataToSet, ScObjectSpawner objSpawner, ScEnemyMotion enemyMotion)
    {
        base.EnemyDeathSequence(enemyDataToSet, objSpawner, enemyMotion);
 
        if(sfxMorph)
        {
            sfxMorph.SetUpLocalSound(localMorph);
            localMorph.Play();
        }
    }
    public override void EnemyDeathComplete()
    {
        base.EnemyDeathComplete();
        SpawnNewEnemies();
        DestroyEnemy();
    }
    public void SpawnNewEnemies()
    {
        // IsTileSafe reads the walkable tilemap, so it is fetched before any position is tested.
        walkTileMap = objectSpawner.GetMapGeneratorRef().GetWalkableTilemap();
        for (int i = 0; i < enemiesToSpawn.Length; i++)
        {
            Transform newSpawnPos = enemiesToSpawn[i].GetEnemySpawnPosition();
            if(SetWalkableSpawnPosition(newSpawnPos.position))
            {
                takenPositions.Add(spawnPosition);
                objectSpawner.CreateEnemyFromData(enemiesToSpawn[i].GetEnemyToSpawn(), spawnPosition);
            }
        }
    }
    /// <summary>
    /// Tries the cell under startingPos, then left, right, below and above, and leaves the first
    /// match in spawnPosition. Example: if cell (4, 7) is taken, (3, 7) is tried next.
    /// </summary>
    public bool SetWalkableSpawnPosition(Vector3 startingPos)
    {
        spawnPosition = walkTileMap.WorldToCell(startingPos);
        if (IsTileSafe(spawnPosition))
        {
            return true;
        }

        Vector3Int posLeft = new Vector3Int(spawnPosition.x-1, spawnPosition.y, spawnPosition.z);
        if (IsTileSafe(posLeft))
        {
            spawnPosition = posLeft;
            return true;
        }
        Vector3Int posRight= new Vector3Int(spawnPosition.x+1, spawnPosition.y, spawnPosition.z);
        if (IsTileSafe(posRight))
        {
            spawnPosition = posRight;
            return true;
        }
        Vector3Int posDown = new Vector3Int(spawnPosition.x, spawnPosition.y - 1, spawnPosition.z);
        if (IsTileSafe(posDown))
        {
            spawnPosition = posDown;
            return true;
        }
        Vector3Int posUp = new Vector3Int(spawnPosition.x, spawnPosition.y + 1, spawnPosition.z);
        if (IsTileSafe(posUp))
        {
            spawnPosition = posUp;
            return true;
        }

        return false;
    }

    /// <summary>
    /// A cell qualifies only if it has a tile, no earlier spawn has taken it, and the tile's name
    /// matches the walkable tile name exactly.
    /// </summary>
    public bool IsTileSafe(Vector3Int spawnPos)
    {
        TileBase tileCheck = walkTileMap.GetTile(spawnPos);

        if(tileCheck != null && !takenPositions.Contains(spawnPos) && tileCheck.name == "CollisionTile_Walkable02")
        {
            return true;
        }

        return false;
    }
}
