/*
 * Holds one inspector-set string for each common gamepad control and returns the string for a
 * given control path. The lookup is an exact, case-sensitive match on the control part of an Input
 * System path, such as "buttonSouth" or "dpad/up". A full path that still carries the device part,
 * such as "<Gamepad>/buttonSouth", matches no case. It then falls to the default and returns an
 * empty string, as does any control not listed here.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "STA/Input/New Gamepad Icons")]
public class ScInputIconsGamepadData : ScInputIconsData
{
    [SerializeField]
    private string buttonSouth;
    [SerializeField]
    private string buttonNorth;
    [SerializeField]
    private string buttonEast;
    [SerializeField]
    private string buttonWest;
    [SerializeField]
    private string leftShoulder;
    [SerializeField]
    private string rightShoulder;
    [SerializeField]
    private string leftTrigger;
    [SerializeField]
    private string rightTrigger;
    [SerializeField]
    private string leftStick;
    [SerializeField]
    private string rightStick;
    [SerializeField]
    private string leftStickPress;
    [SerializeField]
    private string rightStickPress;
    [SerializeField]
    private string start;
    [SerializeField]
    private string select;
    [SerializeField]
    private string dpadUp;
    [SerializeField]
    private string dpadDown;
    [SerializeField]
    private string dpadLeft;
    [SerializeField]
    private string dpadRight;

    /// <summary>
    /// For example, "leftShoulder" returns the leftShoulder field, and "LeftShoulder" returns an
    /// empty string because the match is case-sensitive.
    /// </summary>
    public override string GetSpriteIcon(string controlPath)
    {
        switch (controlPath)
        {
            case "buttonSouth":
                return buttonSouth;
            case "buttonNorth":
                return buttonNorth;
            case "buttonEast":
                return buttonEast;
            case "buttonWest":
                return buttonWest;
            case "leftShoulder":
                return leftShoulder;
            case "rightShoulder":
                return rightShoulder;
            case "leftTrigger":
                return leftTrigger;
            case "rightTrigger":
                return rightTrigger;
            case "leftStick":
                return leftStick;
            case "rightStick":
                return rightStick;
            case "leftStickPress":
                return leftStickPress;
            case "rightStickPress":
                return rightStickPress;
            case "start":
                return start;
            case "select":
                return select;
            // The d-pad directions are child controls of the d-pad, so their paths keep the
            // "dpad/" part.
            case "dpad/up":
                return dpadUp;
            case "dpad/down":
                return dpadDown;
            case "dpad/left":
                return dpadLeft;
            case "dpad/right":
                return dpadRight;
            // An unmapped control gives an empty string, not null, so callers can test the result
            // against string.Empty.
            default:
                return string.Empty;
        }
    }
}
