/*
 * Chooses the sprite guide for a smart ground tile from its neighbors. It counts how many of the
 * four primary directions are active, picks the rule group for that count, and returns the guide
 * of the first rule in that group that matches all eight slots.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Level/New Smart Ground Rule Set")]
public class ScSmartGroundRuleSet : ScriptableObject
{
    [Header("SECTIONS SPLIT BY ACTIVE PRIMARY DIRECTIONS (U,D,R,L)")]
    [SerializeField] ScSmartGroundRule[] zeroDirGroundRules;
    [SerializeField] ScSmartGroundRule[] oneDirGroundRules;
    [SerializeField] ScSmartGroundRule[] twoDirGroundRules;
    [SerializeField] ScSmartGroundRule[] threeDirGroundRules;
    [SerializeField] ScSmartGroundRule[] fourDirGroundRules;

    public ScSmartGroundGuide GetSmartGroundRule(SmartTileSlot[] activeNeighbors)
    {
        // For example, with Left and Up active and Down and Right not active, the count is 2 and
        // the two-direction group is searched. Diagonals never change the count.
        int directionCount = 0;

        if (activeNeighbors[(int)WalkDirectionDiag.Left] == SmartTileSlot.ACTIVE)
        {
            directionCount += 1;
        }

        if (activeNeighbors[(int)WalkDirectionDiag.Down] == SmartTileSlot.ACTIVE)
        {
            directionCount += 1;
        }

        if (activeNeighbors[(int)WalkDirectionDiag.Right] == SmartTileSlot.ACTIVE)
        {
            directionCount += 1;
        }

        if (activeNeighbors[(int)WalkDirectionDiag.Up] == SmartTileSlot.ACTIVE)
        {
            directionCount += 1;
        }

        ScSmartGroundRule[] usingRules;
        switch (directionCount)
        {
            case 4:
                usingRules = new ScSmartGroundRule[fourDirGroundRules.Length];
                usingRules = fourDirGroundRules;
                break;
            case 3:
                usingRules = new ScSmartGroundRule[threeDirGroundRules.Length];
                usingRules = threeDirGroundRules;
                break;
            case 2:
                usingRules = new ScSmartGroundRule[twoDirGroundRules.Length];
                usingRules = twoDirGroundRules;
                break;
            case 1:
                usingRules = new ScSmartGroundRule[oneDirGroundRules.Length];
                usingRules = oneDirGroundRules;
                break;
            default:
                usingRules = new ScSmartGroundRule[zeroDirGroundRules.Length];
                usingRules = zeroDirGroundRules;
                break;
        }

        // The first match wins, so within each group the more specific rules must be listed before
        // broader ones that use EITHER.
        for(int i = 0; i < usingRules.Length; ++i)
        {
            if(usingRules[i].RuleMatch(activeNeighbors) == true)
            {
                return usingRules[i].GetSmartTileGuide();
            }
        }

        // When nothing matches, all eight slots are logged and the first rule of the chosen group
        // is used.
        Debug.LogWarning("K: A smart ground rule is missing for this arrangement: "
            + activeNeighbors[(int)WalkDirectionDiag.DownLeft].ToString() + " "
            + activeNeighbors[(int)WalkDirectionDiag.Left].ToString() + " "
            + activeNeighbors[(int)WalkDirectionDiag.UpLeft].ToString() + " "
            + activeNeighbors[(int)WalkDirectionDiag.Down].ToString() + " "
            + activeNeighbors[(int)WalkDirectionDiag.Up].ToString() + " "
            + activeNeighbors[(int)WalkDirectionDiag.DownRight].ToString() + " "
            + activeNeighbors[(int)WalkDirectionDiag.Right].ToString() + " "
            + activeNeighbors[(int)WalkDirectionDiag.UpRight].ToString());
        return usingRules[0].GetSmartTileGuide();
    }
}
