/*
 * Builds a friendship points table by reflection and checks what GetGiftFriendPts returns for each
 * gift level, with and without the birthday flag. SetField writes fields by name, and Bonus and
 * Table use it to assemble the table's parts. The single test reads all four levels at a credit
 * value of 100, which falls inside the only credit range (0 to 1000, base 10).
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace GameTests
{
// Gift levels: ScFriendshipPointsTable gives nothing for a disliked gift and adds the bonus of the gift's level.
public class GiftLevelTests
{
    static void SetField(object target, string name, object value)
    {
        // GetField returns null for a name the type does not have, so a renamed field makes
        // SetValue throw a NullReferenceException instead of leaving the field unset.
        FieldInfo f = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        f.SetValue(target, value);
    }

    static ScGiftTypeBonus Bonus(GiftLevel level, int points)
    {
        var bonus = new ScGiftTypeBonus();
        SetField(bonus, "giftLevel", level);
        SetField(bonus, "giftLevelBonus", points);
        return bonus;
    }

    static ScFriendshipPointsTable Table()
    {
        var range = new ScGiftToFriendValue();
        SetField(range, "creditValueRange", new ScIntRange(0, 1000));
        SetField(range, "friendshipPtBase", 10);

        var table = ScriptableObject.CreateInstance<ScFriendshipPointsTable>();
        SetField(table, "birthdayBonus", 5);
        // No gift item has a bonus of its own here, so the expected sums below hold only base and
        // level bonuses.
        SetField(table, "giftsThatHaveBonus", new ScGiftItemBonus[0]);
        SetField(table, "giftValueToFriendPtsTable", new[] { range });
        SetField(table, "giftTypeBonus", new[]
        {
            Bonus(GiftLevel.GiftNeutral, 0),
            Bonus(GiftLevel.GiftLike, 5),
            Bonus(GiftLevel.GiftLove, 20),
        });
        return table;
    }

    [Fact]
    public void FriendshipPointsRiseWithTheGiftLevel()
    {
        ScFriendshipPointsTable table = Table();

        int dislike = table.GetGiftFriendPts(100, GiftLevel.GiftDislike, false);
        int neutral = table.GetGiftFriendPts(100, GiftLevel.GiftNeutral, false);
        int like = table.GetGiftFriendPts(100, GiftLevel.GiftLike, false);
        int love = table.GetGiftFriendPts(100, GiftLevel.GiftLove, false);

        Assert.Equal(0, dislike);     // a disliked gift gives nothing, birthday or not
        Assert.Equal(10, neutral);    // base points of the credit range
        Assert.Equal(15, like);       // base + the like bonus
        Assert.Equal(30, love);       // base + the love bonus
        Assert.True(dislike < neutral && neutral < like && like < love);
        // The birthday flag adds the table's birthdayBonus of 5 to a loved gift (10 + 20 + 5 =
        // 35), while a disliked gift still gives 0.
        Assert.Equal(0, table.GetGiftFriendPts(100, GiftLevel.GiftDislike, true));
        Assert.Equal(35, table.GetGiftFriendPts(100, GiftLevel.GiftLove, true));
    }
}
}
