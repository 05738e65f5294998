/*
 * Holds one localized UI string with its key; Newtonsoft fills it through the constructor.
 */
using Newtonsoft.Json;

public class ScUIText
{
    public string Key { get; set; }
    public string InterfaceText { get; set; }

    [JsonConstructor]
    public ScUIText(string uiKey, string uiText)
    {
        Key = uiKey;
        InterfaceText = uiText;
    }
}
