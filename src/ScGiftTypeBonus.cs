using UnityEngine;

/// <summary>
/// This script is used for the components of the friendship points table. 
/// </summary>
[System.Serializable]
public class ScGiftTypeBonus {

    [SerializeField]
    private GiftLevel giftLevel;
    [SerializeField]
    private int giftLevelBonus = 0;

    /// <summary>
    /// Returns the gift level for this bonus 
    /// </summary>
    /// <returns></returns>
    public GiftLevel GetGiftLevelForBonus() {
        return giftLevel;
    }

    /// <summary>
    /// Retunrs the bonus pts for this gift level. 
    /// </summary>
    /// <returns></returns>
    public int GetGiftLevelBonus() {
        return giftLevelBonus;
    }

}
