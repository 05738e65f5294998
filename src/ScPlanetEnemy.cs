/*
 * Holds a planet's easy, hard and specialty enemy pools and its level guides. The tier getters
 * return shuffled lists from each pool. GetRandomEnemy draws one from all pools combined.
 * GetEnemyLevel prefers a per-planet override for the level and otherwise asks the default guide.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ScPlanetEnemy {
    [SerializeField] private ScEnemyPlanetData easyEnemyData;
    [SerializeField] private ScEnemyPlanetData hardEnemyData;
    [SerializeField] private ScEnemyPlanetData specialtyEnemyData;

    [SerializeField] private ScPlanetEnemyGuideData defaultEnemyGuide;
    [SerializeField] private ScPlanetEnemyLevel[] overrideEnemyLevels;

    public ScEnemyData[] GetEasyEnemies() {
        return easyEnemyData.GetShuffledEnemyList();
    }
    public ScEnemyData[] GetHardEnemies() {
        return hardEnemyData.GetShuffledEnemyList();
    }
    public ScEnemyData[] GetSpecialtyEnemies() {
        return specialtyEnemyData.GetShuffledEnemyList();
    }
    public ScEnemyData GetRandomEnemy() {
        // Tiers that are not assigned are skipped. Each enemy gets an equal chance, so a tier with
        // more entries is more likely to be chosen.
        List<ScEnemyData> allEnemies = new List<ScEnemyData>();

        if (easyEnemyData != null) {
            ScEnemyData[] easyEnemies = easyEnemyData.GetEnemyArray();
            for (int i = 0; i < easyEnemies.Length; i++) {
                allEnemies.Add(easyEnemies[i]);
            }
        }

        if (hardEnemyData != null) {
            ScEnemyData[] hardEnemies = hardEnemyData.GetEnemyArray();
            for (int i = 0; i < hardEnemies.Length; i++) {
                allEnemies.Add(hardEnemies[i]);
            }
        }

        if (specialtyEnemyData != null) {
            ScEnemyData[] specialEnemies = specialtyEnemyData.GetEnemyArray();
            for (int i = 0; i < specialEnemies.Length; i++) {
                allEnemies.Add(specialEnemies[i]);
            }
        }

        // Returns null when no tier supplies any enemy.
        if(allEnemies.Count == 0) {
            return null;
        }
        // The int Random.Range excludes its upper bound, so the index stays within the list.
        int randEnemy = Random.Range(0, allEnemies.Count);
        return allEnemies[randEnemy];
    }
    public ScPlanetEnemyLevel GetEnemyLevel(int levelToGet) {
        // An override is used only if its level number matches. Otherwise the default guide's
        // entry applies.
        if (overrideEnemyLevels != null && overrideEnemyLevels.Length > 0) {
            ScPlanetEnemyLevel overrideLevel = GetOverrideEnemyLevel(levelToGet);
            if (overrideLevel != null) {
                return overrideLevel;
            }
        }

        return defaultEnemyGuide.GetEnemyGuideForLevel(levelToGet);
    }

    public ScPlanetEnemyLevel GetOverrideEnemyLevel(int levelToGet) {
        // The first entry whose level matches wins, and null means no match.
        for (int index = 0; index < overrideEnemyLevels.Length; index++) {
            if (overrideEnemyLevels[index].GetEnemyLevel() == levelToGet) {
                return overrideEnemyLevels[index];
            }
        }

        return null;
    }
}
