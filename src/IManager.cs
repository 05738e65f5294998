/// <summary>
/// An interface with one parameterless method, SetUpManager, for implementers to define.
/// </summary>
public interface IManager
{
    void SetUpManager();
}
