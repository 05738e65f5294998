/*
 * Pairs a color-base asset, which marks the color to find, with its replacement color. The getters
 * expose the asset's red and green values as X and Y.
 */
using UnityEngine;

[System.Serializable]
public class ScColorReplace
{
    //INFORMATION HOLDER
    [SerializeField] public ScColorBaseData colorToReplace;
    [SerializeField] private Color newColor;

    //COLOR READ METHODS
    public int GetColorToReplaceX()
    {
        return colorToReplace.redValue;
    }

    public int GetColorToReplaceY()
    {
        return colorToReplace.greenValue;
    }
    
    public Color GetNewColor()
    {
        return newColor;
    }
}
