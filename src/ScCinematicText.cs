/*
 * Json-bound text for one cinematic, holding a key and its dialogue lines, which are filled
 * through the constructor when deserialized.
 */
using Newtonsoft.Json;

[System.Serializable]
public class ScCinematicText
{
    public string CineKey { get; set; }
    public ScGeneralText[] CineDialogue { get; set; }

    [JsonConstructor]
    public ScCinematicText(string cinematicKey, ScGeneralText[] cinematicDialogue)
    {
        CineKey = cinematicKey;
        CineDialogue = cinematicDialogue;
    }
}
