using Newtonsoft.Json;

/// <summary>
/// The item a reward text box gives: item id, amount and how the gain is tracked.
/// </summary>
[System.Serializable]
public class ScRewardText
{
    public string ItemID { get; set; }
    public int Amount { get; set; }
    public TrackAction TrackAction { get; set; }

    /// <summary>
    /// Newtonsoft matches these parameter names to JSON property names without regard to case.
    /// </summary>
    [JsonConstructor]
    public ScRewardText(string itemID, int amount, TrackAction trackAction)
    {
        ItemID = itemID;
        Amount = amount;
        TrackAction = trackAction;
    }
}
