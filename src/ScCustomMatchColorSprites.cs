/*
 * Links a customize item to a display sprite and three directional sprites.
 */
using UnityEngine;

[System.Serializable]
public class ScCustomMatchColorSprites
{
    public ScItemDataCustomize colorToMatch;
    public Sprite displaySprite;
    public Sprite downSprite;
    public Sprite sideSprite;
    public Sprite upSprite;
}
