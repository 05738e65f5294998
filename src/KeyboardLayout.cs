/// <summary>
/// Two keyboard layouts, with the basic English one as zero.
/// </summary>
public enum KeyboardLayout
{
    English_Basic,
    Numbers
}
