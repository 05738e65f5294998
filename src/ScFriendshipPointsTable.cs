using UnityEngine;

/// <summary>
/// This script is used to calculate how many friendship points the player receives per dialogue gift.
/// </summary>
[CreateAssetMenu(menuName = "STA/Variables/Friendship Points Table")]
public class ScFriendshipPointsTable : ScriptableObject {

    //PICK UP THE BASIC HOW MANY FRIENDSHIPS ARE REWARDED...
    [SerializeField]
    private int causualDialoguePoints = 0;
    [SerializeField]
    private int courtshipPoints = 0;
    [SerializeField]
    private int missionPoints = 0; 

    //GIFTING
    [SerializeField]
    private int birthdayBonus = 0;
    [SerializeField]
    private ScGiftItemBonus [] giftsThatHaveBonus = null;
    [SerializeField]
    private ScGiftToFriendValue [] giftValueToFriendPtsTable = null;
    [SerializeField]
    private ScGiftTypeBonus [] giftTypeBonus = null;

    /// <summary>
    /// Will return points for normal dialogue.
    /// </summary>
    /// <returns></returns>
    public int GetCausalDialogueFriendPts() {
        return causualDialoguePoints;
    }

    /// <summary>
    /// Will return points for Courtship dialogue. 
    /// </summary>
    /// <returns></returns>
    public int GetCourtshipFriendPts() {
        return courtshipPoints;
    }

    public int GetMissionFriendPts() {
        return missionPoints;
    }

    /// <summary>
    /// This will get the points for the gift. 
    /// </summary>
    /// <param name="creditValue"></param>
    /// <param name="giftLevel"></param>
    /// <param name="isBirthday"></param>
    /// <returns></returns>
    public int GetGiftFriendPts(int creditValue, GiftLevel giftLevel, bool isBirthday) {
        int totalFriendPts = 0;

        //don't waste time if the gift is disliked.
        if(giftLevel == GiftLevel.GiftDislike) {
            return totalFriendPts;
        }

        //get the base points for the value of the gift 
        for (int a = 0; a < giftValueToFriendPtsTable.Length; a++) {
            if (giftValueToFriendPtsTable[a].CheckCreditRange(creditValue)) {
                totalFriendPts += giftValueToFriendPtsTable[a].GetFriendshipValueForRange();
                break;
            }
        }

        //get the bonus pts per gift type
        for (int a = 0; a < giftTypeBonus.Length; a++) {
            if(giftTypeBonus[a].GetGiftLevelForBonus() == giftLevel) {
                totalFriendPts += giftTypeBonus[a].GetGiftLevelBonus();
                break;
            }
        }

        //get bonus for birthday 
        if (isBirthday) {
            totalFriendPts += birthdayBonus;
        }
        
        return totalFriendPts;
    }

    /// <summary>
    /// This will return bonus pts for the item bonus 
    /// </summary>
    /// <param name="itemGiven"></param>
    /// <returns></returns>
    public int GetItemBonusFriendPts(ScItemData itemGiven) {
        //get the bonus pts per item 
        for(int a = 0; a < giftsThatHaveBonus.Length; a++) {
            if(giftsThatHaveBonus[a].GetItemThatHasBonus().saveID == itemGiven.saveID) {
                return giftsThatHaveBonus[a].GetGiftItemBonus();
            }
        }

        //no bonus return zero...
        return 0;
    }
}
