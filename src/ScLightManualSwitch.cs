using UnityEngine;

/// <summary>
/// A light the player switches by interacting with it (decorations with options, tabletop objects).
/// State 0 is off, each state after it is one of the light colors in order.
/// </summary>
public class ScLightManualSwitch : MonoBehaviour
{
    [SerializeField] private GameObject lightObj;
    [SerializeField] private SpriteRenderer lightRenderer;
    [SerializeField] private Color[] lightColors;

    /// <summary>
    /// Valid states run from 0 to this count. For example, 3 colours give states 0 to 3.
    /// </summary>
    public int NumberOfLightColors()
    {
        return lightColors.Length;
    }

    public void ManualLightChange(int lightState)
    {
        if (lightState == 0)
        {
            lightObj.SetActive(false);
            return;
        }

        // State n uses colour n-1. A state above the colour count throws.
        lightRenderer.color = lightColors[lightState - 1];
        lightObj.SetActive(true);
    }
}
