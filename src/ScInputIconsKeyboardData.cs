/*
 * Keyboard and mouse version of the input-icon lookup. It maps a control path name to an icon
 * string set in the inspector. Only the listed mouse buttons and keys are recognized, and any
 * other path returns an empty string.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Input/New Keyboard Icons")]
public class ScInputIconsKeyboardData : ScInputIconsData
{
    [SerializeField] 
    private string leftButton;
    [SerializeField] 
    private string rightButton;
    [SerializeField] 
    private string middleButton;
    [SerializeField]
    private string c;
    [SerializeField]
    private string e;
    [SerializeField]
    private string f;
    [SerializeField]
    private string l;
    [SerializeField]
    private string m;
    [SerializeField]
    private string q;
    [SerializeField]
    private string x;
    [SerializeField]
    private string shift;
    [SerializeField]
    private string escape;

    public override string GetSpriteIcon(string controlPath)
    {
        // Matching is exact and case-sensitive. "leftButton" matches, but "LeftButton" or a path
        // with a device prefix such as "<Mouse>/leftButton" falls through to the default.
        switch (controlPath)
        {
            case "leftButton":
                return leftButton;
            case "rightButton":
                return rightButton;
            case "middleButton":
                return middleButton;
            case "c":
                return c;
            case "e":
                return e;
            case "f":
                return f;
            case "l":
                return l;
            case "m":
                return m;
            case "q":
                return q;
            case "x":
                return x;
            case "shift":
                return shift;
            case "escape":
                return escape;
            default:
                return string.Empty;
        }
    }
}
