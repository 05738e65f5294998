/// <summary>
/// Two machine states, idle at zero and running at one.
/// </summary>
public enum MachineState
{
    MachineIdle,
    MachineRunning
}
