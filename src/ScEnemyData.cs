/*
 * Serialized enemy definition whose fields are set in the inspector and exposed through getters.
 * The display name is looked up through the localization manager, keyed by the save ID, and the
 * loot amount is read from an integer range. PassLocationCheck decides whether the enemy is
 * allowed at a given location.
 */
using UnityEngine;

public class ScEnemyData : ScSaveIDData
{
    [SerializeField] private EnemyDifficulty enemyDifficulty;
    [SerializeField] private GameObject enemyPrefab;
    [SerializeField] private Sprite enemyPortrait;
    [SerializeField] private bool alertAtStart;
    [SerializeField] private float enemyHealth;
    [SerializeField] private ScLocationData[] accessibleAtLocations;
    [SerializeField] private ScLoot enemyLoot;
    [SerializeField] private ScIntRange amountOfLoot;
    [SerializeField] private int enemyWidth;
    [SerializeField] private int enemyHeight;

    public EnemyDifficulty GetEnemyDifficulty()
    {
        return enemyDifficulty;
    }
    public GameObject GetEnemyPrefab()
    {
        return enemyPrefab;
    }
    public Sprite GetEnemyPortrait()
    {
        return enemyPortrait;
    }
    public string GetEnemyName()
    {
        // The name is not stored here; it is fetched from localization on each call, using saveID
        // as the key.
        return ScLocalizationManager.Instance.GetUIText(saveID).InterfaceText;
    }
    public bool IsEnemyAlertAtStart()
    {
        return alertAtStart;
    }
    public float GetEnemyHealth()
    {
        return enemyHealth;
    }
    public ScLoot GetEnemyLoot()
    {
        return enemyLoot;
    }
    public int GetAmountOfLoot()
    {
        // Reads amountOfLoot.RandomInt on every call rather than storing a value.
        return amountOfLoot.RandomInt;
    }
    public Vector3 GetEnemyDimensions()
    {
        // Width maps to x and height to y, with z fixed at 0.
        return new Vector3(enemyWidth, enemyHeight, 0f);
    }
    public override string GetSaveIDPrefix()
    {
        // Sets the field before returning it, so saveIDPrefix is only filled once this has been
        // called.
        saveIDPrefix = "enemy_";
        return saveIDPrefix;
    }

    public bool PassLocationCheck(ScLocationData currentLocation)
    {
        // A missing or empty list means no restriction, so every location passes.
        if(accessibleAtLocations == null || accessibleAtLocations.Length == 0)
        {
            return true;
        }

        for(int i=0; i < accessibleAtLocations.Length; i++)
        {
            // With the list [A, B], location B returns true and location C falls through to false.
            if(accessibleAtLocations[i] == currentLocation)
            {
                return true;
            }
        }

        return false;
    }
}
