/*
 * Asset holding the list of enemy data for one planet.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Enemy/Planet Table")]
public class ScEnemyPlanetData : ScriptableObject {
    [SerializeField] private ScEnemyData[] enemiesList;

    public ScEnemyData[] GetEnemyArray() {
        return enemiesList;
    }

    public ScEnemyData[] GetShuffledEnemyList() {
        // No copy is made, so the Fisher–Yates loop shuffles the serialized array itself and
        // GetEnemyArray afterwards returns the new order. Each i swaps with a random index from 0
        // to i inclusive; a null list returns null.
        ScEnemyData[] shuffledList = enemiesList;
        
        if (shuffledList != null) {
            for (int i = shuffledList.Length - 1; i > 0; i--) {
                int rndIndex = Random.Range(0, i + 1);
                ScEnemyData temp = shuffledList[i];
                shuffledList[i] = shuffledList[rndIndex];
                shuffledList[rndIndex] = temp;
            }
            return shuffledList;
        }
        return null;

    }
}
