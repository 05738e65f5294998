/*
 * Builds a lookup from save ID to enemy data out of the enemy database when the manager is set up,
 * and answers queries from it.
 */
using System.Collections.Generic;
using UnityEngine;


public class ScEnemyManager : MonoBehaviour, IManager
{
    [SerializeField] private ScSaveIDDatabase enemyDatabase;
    private Dictionary<string, ScEnemyData> enemyDictionary = new Dictionary<string, ScEnemyData>();

    public Dictionary<string, ScEnemyData> GetAllEnemies()
    {
        return enemyDictionary;
    }
    public void SetUpManager()
    {
        BuildEnemyDatabase();
    }
    public void BuildEnemyDatabase()
    {
        List<ScSaveIDData> allData = enemyDatabase.GetAllData();

        for (int i = 0; i < allData.Count; i++)
        {
            // Every database entry is cast to ScEnemyData, and Dictionary.Add throws if two
            // entries share a save ID.
            ScEnemyData newData = (ScEnemyData)allData[i];

            enemyDictionary.Add(newData.saveID, newData);
        }
    }
    /// <summary>
    /// An unknown ID logs a warning and returns null, so callers must handle null.
    /// </summary>
    public ScEnemyData GetEnemyData(string enemyID)
    {
        if (enemyDictionary.ContainsKey(enemyID))
        {
            return enemyDictionary[enemyID];
        }
        else
        {
            Debug.LogWarning("K: Missing ScEnemyData for this: " + enemyID + " Add a matching enemy data file to the enemy database.");
            return null;
        }
    }
}
