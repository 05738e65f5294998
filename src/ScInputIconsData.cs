using UnityEngine;

/// <summary>
/// base class of SO scriptable objects - stores references for control device group sprite icons
/// </summary>
public abstract class ScInputIconsData : ScriptableObject
{
    /// <summary>
    /// Each subclass maps a control path to the icon string for one device group.
    /// </summary>
    public abstract string GetSpriteIcon(string controlPath);
}
