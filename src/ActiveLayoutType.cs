/// <summary>
/// Two layout kinds, keyboard-and-mouse or gamepad, numbered zero and one.
/// </summary>
public enum ActiveLayoutType
{
    keyboardAndMouse,
    gamepad
}
