using UnityEngine;

/// <summary>
/// This script is here for the friendship points table
/// </summary>
[System.Serializable]
public class ScGiftToFriendValue {

    /// <summary>
    /// Both ends of this range are inclusive. For a range of 50..100, both 50 and 100 match.
    /// </summary>
    [SerializeField]
    private ScIntRange creditValueRange = null;
    [SerializeField]
    private int friendshipPtBase = 0;

    /// <summary>
    /// Check if the credit value is in between the range provided.
    /// </summary>
    /// <param name="creditValue"></param>
    /// <returns></returns>
    public bool CheckCreditRange(int creditValue) {
        // Returns false when the minimum is set above the maximum, so a row set that way never
        // matches.
        return (creditValue >= creditValueRange.minimumNum && creditValue <= creditValueRange.maxiumNum);
    }

    /// <summary>
    /// Returns the friendship base for this range.
    /// </summary>
    /// <returns></returns>
    public int GetFriendshipValueForRange() {
        return friendshipPtBase;
    }

}
