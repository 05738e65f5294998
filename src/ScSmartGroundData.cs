/*
 * Asset that pairs a ground rule set with the sprites it picks from, for tiles that change with
 * their neighbors.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Level/New Smart Ground Guide")]
public class ScSmartGroundData : ScriptableObject
{
    [SerializeField] ScSmartGroundRuleSet ruleSet = null;
    [SerializeField] Sprite[] smartGroundTileSet = null;

    public Sprite GetSmartGroundSprite(int spriteIndex)
    {
        return smartGroundTileSet[spriteIndex];
    }

    public ScSmartGroundGuide GetSmartGroundMatch(SmartTileSlot[] activeNeighbors)
    {
        return ruleSet.GetSmartGroundRule(activeNeighbors);
    }
}
