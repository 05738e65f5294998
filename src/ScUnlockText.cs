/*
 * Plain data for an unlock message: a key, a header, a title, a subtitle, a subtitle image index
 * and a body.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class ScUnlockText
{
    public string UnlockKey { get; set; }
    public string UnlockHeader { get; set; }
    public string UnlockTitle { get; set; }
    public string UnlockSubTitle { get; set; }
    public int UnlockSubImage { get; set; }
    public string UnlockBody { get; set; }

    /// <summary>
    /// Json.NET uses this constructor when deserializing and passes the JSON values into its
    /// parameters.
    /// </summary>
    [JsonConstructor]
    public ScUnlockText(string unlockKeySet, string header, string title, string subTitle, int subTitleImageIndex, string body)
    {
        UnlockKey = unlockKeySet;
        UnlockHeader = header;
        UnlockTitle = title;
        UnlockSubTitle = subTitle;
        UnlockSubImage = subTitleImageIndex;
        UnlockBody = body;
    }
}
