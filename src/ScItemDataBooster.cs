/*
 * A booster item asset that sets how it is consumed and an optional raise to a stat maximum. It
 * also sets how many days the effect lasts, where -1 means the effect is permanent.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Items/New Item Booster")]
public class ScItemDataBooster : ScItemData
{
    [Header("BOOSTER ONLY")]
    [SerializeField] ItemConsumeType consumeType;
    [Tooltip("RAISES THE MAX OF A STAT, LEAVE EMPTY IF THE BOOSTER DOES NOT")] [SerializeField] ScStatRewardMaxData statRewardMax;
    [Tooltip("DAYS, -1 FOR PERMANENT")] [SerializeField] int boosterDuration = -1;

    public ItemConsumeType GetItemConsumeType()
    {
        return consumeType;
    }

    public ScStatRewardMaxData GetStatRewardMax()
    {
        return statRewardMax;
    }

    public bool AdjustMaxStat()
    {
        // True only when a stat maximum asset is assigned in the inspector. An empty slot means
        // the booster leaves every stat maximum alone.
        return statRewardMax != null;
    }

    public int BoosterDuration()
    {
        return boosterDuration;
    }

    protected override void SetUpItemDataClass()
    {
        boosterData = this;
        base.SetUpItemDataClass();
    }
}
