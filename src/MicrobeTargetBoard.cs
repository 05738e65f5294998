/// <summary>
/// An enum declared without any named members at all.
/// </summary>
public enum MicrobeTargetBoard
{
}
