/// <summary>
/// Five track actions; Found is zero and so the default value.
/// </summary>
public enum TrackAction
{
    Found,
    Produced,
    Purchased,
    Reward,
    Retrieve
}
