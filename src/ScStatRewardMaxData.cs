/*
 * Saved-ID asset that names a player stat and the amount a reward raises its maximum by.
 * ScStatBase stores its save ID and adds or subtracts the amount.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Stats/New Stat Reward Max")]
public class ScStatRewardMaxData : ScSaveIDData
{
    // DATA
    [SerializeField] PlayerStat statToAdjust;
    [SerializeField] float amountToAdjust;

    // SETUP
    public override string GetSaveIDPrefix()
    {
        // Sets the inherited prefix field as well as returning it, so the prefix is "statMax_"
        // after the first call.
        saveIDPrefix = "statMax_";
        return saveIDPrefix;
    }

    // GETTERS
    public PlayerStat GetStatToAdjust()
    {
        return statToAdjust;
    }
    public float GetAmountToAdjust()
    {
        return amountToAdjust;
    }
}
