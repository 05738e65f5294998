/// <summary>
/// Two stores; Robuy is zero and so the default value.
/// </summary>
public enum Store
{
    Robuy,
    Machine
}
