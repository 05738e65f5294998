/// <summary>
/// Three submit inputs; Primary is zero and so the default value.
/// </summary>
public enum SubmitInput
{
    Primary,
    Secondary,
    tabPrimary
}
