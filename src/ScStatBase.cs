/*
 * Holds one player stat: its current base value, its current maximum, the tuned base maximum, and
 * the save IDs of the max-raising rewards applied to it. Adding or removing a reward changes
 * maxValue by that reward's amount. ReconcileMaxValueOnLoad recomputes maxValue as the base
 * maximum plus every reward it can still resolve, and asks ScPlayerStats to adjust Energy or
 * Health when the maximum has changed.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ScStatBase
{
    // SAVE DATA
    public string statName;
    public PlayerStat statEnum;
    public float baseValue;
    public float maxValue;
    public float baseMaxValue;

    public List<string> statRewardMaxList = new List<string>();

    #region Setup
    [JsonConstructor]
    public ScStatBase()
    {
        // Empty constructor for Json library use only
    }
    #endregion

    public ScStatBase(string name, int baseValueStart, int maxValueTotal, int startMaxValueToSet)
    {
        statName = name;
        // Integer arguments are stored as floats.
        baseValue = baseValueStart;
        maxValue = maxValueTotal;
        baseMaxValue = startMaxValueToSet;

        statRewardMaxList = new List<string>();
    }

    public void SetUpStatBase()         
    {
        // Resets the maximum to the base, which drops any reward bonuses already added into
        // maxValue.
        maxValue = baseMaxValue;
    }

    #region Stat Adjustments
    public void AddStatRewardMax(ScStatRewardMaxData statMax)
    {
        if (statRewardMaxList == null)
        {
            statRewardMaxList = new List<string>();
        }

        // There is no duplicate check: adding the same reward twice lists it twice and raises the
        // maximum twice.
        statRewardMaxList.Add(statMax.saveID);
        AdjustMaxLevel(statMax.GetAmountToAdjust());
    }
    public void RemoveStatRewardMax(ScStatRewardMaxData statMax)
    {
        if (statRewardMaxList == null)
        {
            statRewardMaxList = new List<string>();
        }

        // Rewards not in the list are ignored. Remove takes out one occurrence, so a reward listed
        // twice still leaves one entry and one bonus.
        if (statRewardMaxList.Contains(statMax.saveID))
        {
            statRewardMaxList.Remove(statMax.saveID);
            AdjustMaxLevel(-statMax.GetAmountToAdjust());
        }
    }

    private void AdjustMaxLevel(float amountToAdjust)
    {
        maxValue += amountToAdjust;
    }
    #endregion

    #region Data Reconcilliation
    public void ReconcileMaxValueOnLoad(ScPlayerStats playerStats, float baseMaxValueToSet)
    {
        baseMaxValue = baseMaxValueToSet;

        float bonusAmount = 0.0f;

        // get all of the bonuses
        if (statRewardMaxList == null)
        {
            statRewardMaxList = new List<string>();
        }

        for (int i = 0; i < statRewardMaxList.Count; i++)
        {
            // IDs that no longer resolve add no bonus but stay in the list.
            ScStatRewardMaxData statMaxData = playerStats.GetStatRewardMaxData(statRewardMaxList[i]);
            if (statMaxData != null)
            {
                bonusAmount += statMaxData.GetAmountToAdjust();
            }
        }

        // reconcile the max value with any changes to the base value.
        float currentValue = baseMaxValue + bonusAmount;
        // For example, base 100 with two rewards of 10 gives 120. A stored maxValue of 115 is then
        // corrected to 120.
        if (currentValue != maxValue)
        {
            Debug.Log("K: Stat max value change from tuning: " + statEnum.ToString() + ": old value: " + maxValue.ToString() + " new value: " + currentValue.ToString());

            maxValue = currentValue;

            // we may want to update the actual stat amounts as well since they could be over their max
            if (statEnum == PlayerStat.Energy || statEnum == PlayerStat.Health)
            {
                playerStats.AdjustStatMax(statEnum);
            }
        }
    }

    public void ReconcileMissingStatReward(ScStatRewardMaxData missingMaxData)
    {
        Debug.Log("K: Reconcile missing stat reward: " + missingMaxData);
        // Only the ID is recorded. maxValue is not changed here, and ReconcileMaxValueOnLoad
        // recomputes it from the list.
        statRewardMaxList.Add(missingMaxData.saveID);
    }
    #endregion
}
