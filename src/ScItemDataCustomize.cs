/*
 * A customization part the player can pick. It holds its part type, color palette swaps, sprites
 * for each facing, a tile texture index, and a paired hair color item. Attachments tied to another
 * part's color look up their sprites by that color's save id. All four match-color getters share
 * one private search for this. The lock state and list index are runtime fields: SetIndexAndLock
 * sets them first, and other code can change them later.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Items/New Item Customize")]
public class ScItemDataCustomize : ScItemData
{
    [Header("CUSTOMIZE ONLY")]
    [SerializeField] CustomParts customPartType;
    [SerializeField] bool lockedAtStart;

    [Header("COLOR PALETTES")]
    [SerializeField] ScColorReplace[] replaceColors;

    [Tooltip("HAIR AND FACIAL HAIR COLORS COME IN PAIRS, UNLOCKING ONE UNLOCKS THE OTHER")]
    [SerializeField] ScItemDataCustomize pairedHairColorItem;

    [Header("ATTACHMENTS")]
    [SerializeField] Sprite downSprite;
    [SerializeField] Sprite sideSprite;
    [SerializeField] Sprite upSprite;
    [Tooltip("ATTACHMENTS THAT CHANGE WITH THE COLOR OF ANOTHER PART (HELMET/SPACESUIT, ACCESSORY/SKIN)")]
    [SerializeField] ScCustomMatchColorSprites[] matchColorSprites;

    [Header("TILE TEXTURES")]
    [SerializeField] int tileIndex;

    // Set by the customization directory and the customization save.
    [HideInInspector] public int indexInList;
    [HideInInspector] public bool locked;

    protected override void SetUpItemDataClass()
    {
        customData = this;
        base.SetUpItemDataClass();
    }

    /// <summary>
    /// Resets locked to the inspector value lockedAtStart every time it is called. Calling it again
    /// therefore overwrites any lock state set since the last call.
    /// </summary>
    public void SetIndexAndLock(int index)
    {
        indexInList = index;
        locked = lockedAtStart;
    }

    public CustomParts GetCustomPartType()
    {
        return customPartType;
    }

    public ScColorReplace[] GetReplaceColors()
    {
        return replaceColors;
    }

    public ScItemDataCustomize GetPairedHairColorItem()
    {
        return pairedHairColorItem;
    }

    public int GetTileIndex()
    {
        return tileIndex;
    }

    public Sprite GetDownSprite()
    {
        return downSprite;
    }

    public Sprite GetSideSprite()
    {
        return sideSprite;
    }

    public Sprite GetUpSprite()
    {
        return upSprite;
    }

    public Sprite GetDownSpriteMatchColor(string colorSaveID)
    {
        // If no entry matches the color, this returns null rather than falling back to the plain
        // down sprite. The other three match getters behave the same way.
        ScCustomMatchColorSprites match = GetMatchColorSprites(colorSaveID);
        return match == null ? null : match.downSprite;
    }

    public Sprite GetSideSpriteMatchColor(string colorSaveID)
    {
        ScCustomMatchColorSprites match = GetMatchColorSprites(colorSaveID);
        return match == null ? null : match.sideSprite;
    }

    public Sprite GetUpSpriteMatchColor(string colorSaveID)
    {
        ScCustomMatchColorSprites match = GetMatchColorSprites(colorSaveID);
        return match == null ? null : match.upSprite;
    }

    public Sprite GetDisplaySpriteMatchColor(string colorSaveID)
    {
        ScCustomMatchColorSprites match = GetMatchColorSprites(colorSaveID);
        return match == null ? null : match.displaySprite;
    }

    private ScCustomMatchColorSprites GetMatchColorSprites(string colorSaveID)
    {
        // Compares save ids as strings and returns the first entry whose color matches. A later
        // entry with the same color is never reached. If nothing matches, it returns null.
        for (int i = 0; i < matchColorSprites.Length; i++)
        {
            if (matchColorSprites[i].colorToMatch.saveID == colorSaveID)
            {
                return matchColorSprites[i];
            }
        }
        return null;
    }
}
