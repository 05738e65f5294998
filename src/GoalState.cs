/// <summary>
/// Four goal states in order, with Incomplete as zero and the default.
/// </summary>
public enum GoalState
{
    Incomplete,
    InProgress,
    Complete,
    Closed
}
