/*
 * Asset that names one player stat and the float amount to change it by, created from the editor's
 * asset menu and read only through getters.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Stats/New Stat Reward")]
public class ScStatReward : ScriptableObject
{
    // DATA
    [SerializeField] PlayerStat statToAdjust;
    [SerializeField] float amountToAdjust;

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
