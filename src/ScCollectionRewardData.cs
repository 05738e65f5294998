/*
 * ScriptableObject asset for a collection reward. It holds the donated-item count at which the
 * reward is awarded, which the collection manager compares with >=, and a save ID that also serves
 * as its text key.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Collection/New Collection Reward")]
public class ScCollectionRewardData : ScSaveIDData
{
    [Header("SET THE AWARD IN THE COLLECTION REWARD TEXT, USE SAVEID AS TEXT KEY")]
    [SerializeField]
    private int awardWhenCollectAmt;

    #region Save & Load Data
    public override string GetSaveIDPrefix()
    {
        saveIDPrefix = "collectionReward_";
        return saveIDPrefix;
    }
    #endregion

    public int GetAmtNeededToCollect()
    {
        return awardWhenCollectAmt;
    }
}
