/*
 * ScPlanetEnemyLevel gives, for one level number, random counts of easy, hard and specialty
 * enemies. ScPlanetEnemyGuideData is an asset holding those entries, indexed by array position
 * from level 0.
 */
using UnityEngine;

[System.Serializable]
public class ScPlanetEnemyLevel {
    [SerializeField] private int levelInt;
    [SerializeField] private ScIntRange easyEnemies;
    [SerializeField] private ScIntRange hardEnemies;
    [SerializeField] private ScIntRange specialtyEnemies;

    public int GetEnemyLevel(){
        return levelInt;
    }

    /// <summary>
    /// Each call rolls a new value from the range.
    /// </summary>
    public int GetNumEasyEnemies() {
        return easyEnemies.RandomInt;
    }
    public int GetNumHardEnemies() {
        return hardEnemies.RandomInt;
    }
    public int GetNumSpecialEnemies() {
        return specialtyEnemies.RandomInt;
    }
}

[CreateAssetMenu(menuName = "STA/Location/New Enemy Guide")]
public class ScPlanetEnemyGuideData : ScriptableObject {
    [SerializeField] private ScPlanetEnemyLevel[] enemyLevelGuide;
    

    /// <summary>
    /// The level is used as a zero-based index, not matched against levelInt. A request past the
    /// end logs a warning and falls back to the last entry: with 3 entries, a request for 5 returns
    /// index 2.
    /// </summary>
    public ScPlanetEnemyLevel GetEnemyGuideForLevel(int levelToGet) {
        if(enemyLevelGuide.Length > levelToGet) {
            return enemyLevelGuide[levelToGet];
        }
        Debug.LogWarning("K: Enemy Level Guide missing! You are requesting level: "+levelToGet+" Remember the enemy level guide starts at 0 so make sure the array is large enough for this level.");
        return enemyLevelGuide[enemyLevelGuide.Length - 1];
    }

}
