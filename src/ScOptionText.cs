using Newtonsoft.Json;

/// <summary>
/// An option the player can pick in a text box, with the response shown when it is picked.
/// </summary>
[System.Serializable]
public class ScOptionText
{
    public string OptionText { get; set; }
    public string Response { get; set; }
    public NPCPortrait ResponseExpression { get; set; }

    /// <summary>
    /// Newtonsoft builds this object through this constructor, matching each parameter name to the
    /// JSON property of the same name regardless of case.
    /// </summary>
    [JsonConstructor]
    public ScOptionText(string optionText, string response, NPCPortrait responseExpression)
    {
        OptionText = optionText;
        Response = response;
        ResponseExpression = responseExpression;
    }
}
