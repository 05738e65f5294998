/// <summary>
/// Five input device families, with keyboardAndMouse first as zero.
/// </summary>
public enum ActiveInputType
{
    keyboardAndMouse,
    xbox,
    playstation,
    nintendo,
    touch
}
