using UnityEngine;

/// <summary>
/// The panel sprites of a selectable button, one per state.
/// </summary>
[CreateAssetMenu(menuName = "STA/UI/New Button Sprites")]
public class ScBtnSpriteData : ScriptableObject
{
    /// <summary>
    /// One sprite per button state. The select variants are the selected forms of normal, focus and
    /// disable.
    /// </summary>
    public Sprite normal;
    public Sprite select;
    public Sprite focus;
    public Sprite focusSelect;
    public Sprite disable;
    public Sprite disableSelect;
}
